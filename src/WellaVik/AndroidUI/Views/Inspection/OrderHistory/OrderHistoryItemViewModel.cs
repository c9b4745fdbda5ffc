/*
 * Wraps an order history record for display, exposing delivery date, vehicle brand and model,
 * plates and first and last name as strings. All but the plates go through a shared formatting
 * helper.
 */
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.AndroidUI.Views.Inspection.OrderHistory
{
	public class OrderHistoryItemViewModel : DataModelBase<OrderHistoryDto>
	{
		/// <summary>
		/// The record is held by the base class and read through DataContract, so each getter
		/// recomputes its string on every read.
		/// </summary>
		public OrderHistoryItemViewModel (OrderHistoryDto dataContract) : base (dataContract)
		{
        }

        public string Date
        {
            get
            {
                return PropertyFormattingHelper.GetDayShortMonthString(DataContract.DeliveryDate);
            }
        
        }

        public string VehicleDetails
        {
            get
            {
                return PropertyFormattingHelper.GetVehicleDetails(DataContract.Brand, DataContract.Model);
            }
        }

        public string Plates
        {
            get
            {
                // Returned unformatted, unlike the other properties.
                return DataContract.Plates;
            }

        }
        public string FullName
        {
            get
            {
                return PropertyFormattingHelper.GetFullNameString(DataContract.FirstName, DataContract.LastName);

            }
        }
    }
}
