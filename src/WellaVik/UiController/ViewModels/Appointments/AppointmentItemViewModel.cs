/*
 * Wraps one Appointment contract as a list row, showing its time of day and number, and builds the
 * argument that opens its reception screen from the appointment's id and number.
 */
using System.Globalization;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Inspection.Reception;

namespace WellaVik.UiController.ViewModels.Appointments
{
	/// <summary>
	/// One appointment row; receiving it opens AppointmentReceptionViewModel with ReceptionArg.
	/// </summary>
	public class AppointmentItemViewModel : DataModelBase<Appointment>
	{
		public AppointmentItemViewModel(Appointment dataContract) : base(dataContract)
		{
		}

		/// <summary>
		/// Invariant culture keeps the separator a colon, e.g. 14:05, since ":" in a format string
		/// takes the culture's time separator.
		/// </summary>
		public string Time => DataContract.Date.ToString("HH:mm", CultureInfo.InvariantCulture);

		public string Number => DataContract.Number;

		/// <summary>
		/// Each read builds a new argument object.
		/// </summary>
		public AppointmentReceptionViewModel.ConstructorArg ReceptionArg => new AppointmentReceptionViewModel.ConstructorArg
		{
			AppointmentId = DataContract.Id,
			AppointmentNumber = DataContract.Number
		};
	}
}
