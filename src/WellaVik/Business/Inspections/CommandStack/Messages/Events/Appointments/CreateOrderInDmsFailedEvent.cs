/*
 * Event describing a failed order creation. It names the source appointment id and carries an
 * optional MobileApiErrorCode, which defaults to null.
 */
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.Appointments
{
    public class CreateOrderInDmsFailedEvent : EventBase
    {
        public CreateOrderInDmsFailedEvent()
        {
        }

        public CreateOrderInDmsFailedEvent(string fromAppointmentId, MobileApiErrorCode? errorCode = null)
        {
            FromAppointmentId = fromAppointmentId;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Neither constructor sets InspectionId or Message, so InspectionId stays 0 and Message
        /// stays null unless assigned afterwards.
        /// </summary>
        public int InspectionId { get; set; }

        public string FromAppointmentId { get; set; }

        public MobileApiErrorCode? ErrorCode { get; set; }

        public string Message { get; set; }
    }
}
