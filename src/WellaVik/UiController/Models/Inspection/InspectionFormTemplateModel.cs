/*
 * Wraps an InspectionFormTemplate data contract as a selectable model. IsSelected is the only
 * local state and raises a change only when its value actually changes. Every other property reads
 * straight from the data contract.
 */
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.Models.Inspection
{
    public class InspectionFormTemplateModel : DataModelBase<InspectionFormTemplate>, ISelectable
    {
        public InspectionFormTemplateModel(InspectionFormTemplate dataContract) : base(dataContract)
        {
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                if (_IsSelected == value)
                    return;

                _IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Caption and InspectionFormTemplateName return the same field.
        /// </summary>
        public string Caption { get { return DataContract.InspectionFormTemplateName; } }
        public bool IsManufacturerApprovedTemplate { get { return DataContract.IsManufacturerApprovedTemplate; } }
        /// <summary>
        /// The null-conditional chain yields null when the details or their NameDetails are
        /// missing.
        /// </summary>
        public string ManufacturerApprovedTemplateDetailsName { get { return DataContract.ManufacturerApprovedTemplateDetails?.NameDetails?.Name; } }
        public string ManufacturerApprovedTemplateDetailsDescription { get { return DataContract.ManufacturerApprovedTemplateDetails?.NameDetails?.Description; } }
        public string InspectionFormTemplateName { get { return DataContract.InspectionFormTemplateName; } }
        public string EnterpriseName { get { return DataContract.EnterpriseName; } }
    }
}
