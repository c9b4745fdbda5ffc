using Android.Content;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.UiController.ViewModels.Appointments;

namespace WellaVik.AndroidUI.Views.Appointments
{
    /// <summary>
    /// The signed-in home page: the day sections of today's appointments.
    /// </summary>
    public class AppointmentsView : ItemsScreenBase<AppointmentsViewModel, Appointment, AppointmentsDayViewModel>
    {
        public AppointmentsView(Context context)
            : base(context, Resource.Layout.appointments_view)
        {
        }
    }
}
