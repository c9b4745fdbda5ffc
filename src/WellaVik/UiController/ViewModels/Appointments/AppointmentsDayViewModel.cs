using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Appointments
{
	/// <summary>
	/// One day section of the appointment list: its header, its appointments in time order and
	/// whether it is expanded (today's is).
	/// </summary>
	public class AppointmentsDayViewModel : ModelBase
	{
		private bool _IsExpanded;

		public AppointmentsDayViewModel(DateTime date, IEnumerable<Appointment> appointments)
		{
			Date = date.Date;
			Items = appointments.OrderBy(x => x.Date).Select(x => new AppointmentItemViewModel(x)).ToList();
			_IsExpanded = Date == DateTime.Today;
		}

		public DateTime Date { get; }

		public string DateHeader => PropertyFormattingHelper.GetDateHeader(Date, DateTime.Today);

		public IList<AppointmentItemViewModel> Items { get; }

		public bool IsExpanded
		{
			get { return _IsExpanded; }
			set
			{
				if (_IsExpanded == value)
					return;

				_IsExpanded = value;
				OnPropertyChanged(nameof(IsExpanded));
			}
		}

		public void ToggleExpanded()
		{
			IsExpanded = !IsExpanded;
		}

		/// <summary>
		/// The appointments (local dates) as day sections, earliest day first.
		/// </summary>
		public static IList<AppointmentsDayViewModel> GroupByDay(IEnumerable<Appointment> appointments)
		{
			return (appointments ?? Enumerable.Empty<Appointment>())
				.GroupBy(x => x.Date.Date)
				.OrderBy(x => x.Key)
				.Select(x => new AppointmentsDayViewModel(x.Key, x))
				.ToList();
		}
	}
}
