/*
 * Appointment states, numbered from zero in order, so ARRIVED is 0 and the default, and NOSHOW is
 * 3.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    public enum AppointmentStatus
    {
        ARRIVED,
        CANCELLED,
        PENDING,
        NOSHOW
    }
}
