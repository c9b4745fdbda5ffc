/*
 * Wraps one warranty data contract as read-only display strings for a list row. Status and
 * description pass through unchanged, while the repair date and distance are formatted.
 */
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Warranties
{
    public class WarrantyItemViewModel : DataModelBase<WarrantyDto>
    {
        public WarrantyItemViewModel(WarrantyDto dataContract) : base(dataContract)
        {
        }

        public string Status => DataContract.Status;
        public string Description => DataContract.Description;
        public string DateCaption => PropertyFormattingHelper.GetUkFormatDateString(DataContract.RepairDate);
        /// <summary>
        /// A null distance becomes an empty string instead of null.
        /// </summary>
        public string Kilometrage => DataContract.Kilometers?.ToString() ?? string.Empty;
    }
}
