/*
 * Kinds of real-time notification; by default Appointment is 0 and Order is 1.
 */
namespace WellaVik.DataContract.WebApi.RealTimeNotifications.Enums
{
    public enum RealTimeNotificationType
    {
        Appointment,
        Order
    }
}
