/*
 * A numeric fill-in-blank comment tied to an inspection's mileage. OnLoad copies a stored mileage
 * into the blank with digit grouping, and OnApply writes the last parsed integer back, or null
 * when the blank is empty.
 */
using System;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.Comments
{
    public class MileageCommentModel : InspectionItemBlankableCommentModel, IAdditionalNotesComment
    {
        public MileageCommentModel(IFillInBlankCommentTemplate mileageBlankableComment, bool isPredefined, bool isSelected = false)
            :base(mileageBlankableComment, isPredefined, isSelected)
        {
            
        }

        public int IntValue { get; private set; }

        protected override void OnIntParameterParced(int intValue)
        {
            base.OnIntParameterParced(intValue);
            // IntValue changes only through FormatParameter, via this hook, or through OnLoad;
            // assigning Parameter directly leaves it as it was.
            IntValue = intValue;
        }

        public override bool IsNumeric
        {
            get { return true; }
        }

        public void OnApply(OrmTest.Inspection inspection)
        {
			if (inspection == null)
            {
                throw new System.ArgumentNullException("inspection");
            }
			
            if (!String.IsNullOrEmpty(Parameter))
            {
                // Uses IntValue, the last parsed number, rather than re-reading the Parameter
                // text.
                inspection.Mileage = IntValue;
            }
            else
            {
                inspection.Mileage = null;
            }
        }

        public void OnLoad(OrmTest.Inspection inspection)
        {
            if (inspection == null)
            {
                throw new System.ArgumentNullException("inspection");
            }
            // Without a stored mileage, the blank keeps its current value.
            if (inspection.Mileage.HasValue)
            {
                IntValue = inspection.Mileage.Value;
                Parameter = IntValue.ToString("N0");
            }
        }
    }
}
