using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Inspections.QueryStack.Services;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Inspection.Reception;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Appointments
{
	/// <summary>
	/// The signed-in home page: today's appointments in day sections (none for a user who may not
	/// see appointments), loaded off the UI thread each time the page shows; receiving one opens its
	/// reception.
	/// </summary>
	public class AppointmentsViewModel : ItemsViewModelBase<Appointment, AppointmentsDayViewModel>
	{
		private readonly IAppointmentsQueryService _AppointmentsQueryService;

		public AppointmentsViewModel(IAppointmentsQueryService appointmentsQueryService)
		{
			_AppointmentsQueryService = appointmentsQueryService ?? throw new ArgumentNullException(nameof(appointmentsQueryService));
		}

		protected override bool AsyncLoad => true;

		protected override IList<Appointment> GetItems()
		{
			return AppStateLogic.Instance.AllowSeeAppointments ? _AppointmentsQueryService.GetAppointmentsToday()?.Appointments : null;
		}

		protected override IList<AppointmentsDayViewModel> CreateItemsCollection(IList<Appointment> items)
		{
			return AppointmentsDayViewModel.GroupByDay(items);
		}

		public void Receive(AppointmentItemViewModel item)
		{
			IocHelper.Get<IApp>().ShowView<AppointmentReceptionViewModel>(View, item.ReceptionArg);
		}
	}
}
