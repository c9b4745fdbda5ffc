/*
 * A fill-in-blank comment tied to an inspection's plates. OnLoad puts the stored plates into the
 * blank, which selects the comment when they are non-empty, and OnApply copies the blank back as
 * it is, including null.
 */
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.Comments
{
    public class PlatesCommentModel : InspectionItemBlankableCommentModel, IAdditionalNotesComment
    {
        public PlatesCommentModel(IFillInBlankCommentTemplate platesBlankCommentTemplate, bool isPredefined, bool isSelected = false)
            :base(platesBlankCommentTemplate, isPredefined, isSelected)
        {
            
        }

        public void OnApply(OrmTest.Inspection inspection)
        {
			if (inspection == null)
            {
                throw new System.ArgumentNullException("inspection");
            }

            // If the template has no blank, Parameter stays null and this assignment clears
            // Plates.
            inspection.Plates = Parameter;
        }

        public void OnLoad(OrmTest.Inspection inspection)
        {
            if (inspection == null)
            {
                throw new System.ArgumentNullException("inspection");
            }
            Parameter = inspection.Plates;
        }
    }
}
