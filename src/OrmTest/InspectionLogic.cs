using RepairLibrary.DataContract.API.Mobile.New;

namespace OrmTest
{
	public static class InspectionLogic
	{
		static SqliteRepository<Inspection> _InspectionRepository = new SqliteRepository<Inspection>();

		public static Inspection GetById(int id)
		{
			return _InspectionRepository.GetById(id);
		}

		public static void Save(Inspection inspection)
		{
			_InspectionRepository.Save(inspection);
		}

		/// <summary>
		/// Inspections with the order number; newestFirst puts the latest stored first.
		/// </summary>
		public static IList<Inspection> GetByRoNumber(string roNumber, bool newestFirst)
		{
			lock (DbContext.Locker)
			{
				var query = DbContext.DB.Table<Inspection>().Where(x => x.RoNumber == roNumber);
				return (newestFirst ? query.OrderByDescending(x => x.Id) : query.OrderBy(x => x.Id)).ToList();
			}
		}

		/// <summary>
		/// Other stored inspections that carry the same order number (none for an empty one).
		/// </summary>
		public static IList<Inspection> SearchExistingWithSameRoNumber(Inspection inspection)
		{
			if (string.IsNullOrEmpty(inspection.RoNumber))
				return new List<Inspection>();

			return GetByRoNumber(inspection.RoNumber, true).Where(x => x.Id != inspection.Id).ToList();
		}

		/// <summary>
		/// True for an inspection that came from the server (a shared one), whose original is there.
		/// </summary>
		public static bool IsOriginalOnServer(Inspection inspection)
		{
			return inspection?.OriginalInspectionId != null;
		}

		/// <summary>
		/// The appointment's draft (a Pending inspection), created if there is none, filled from the
		/// details and made the edited inspection.
		/// </summary>
		public static Inspection CreateDraftAppointmentInspection(string appointmentId, AppointmentDetailed appointmentDetails)
		{
			return DbContext.RunDbOperation(() =>
			{
				var inspection = GetDraftAppointmentInspection(appointmentId)
					?? new Inspection { CmosAppointmentId = appointmentId, Status = InspectionStatus.Pending };
				ApplyAppointment(inspection, appointmentDetails, false);
				InspectionEditLogic.EditInspection(inspection);
				return inspection;
			});
		}

		public static Inspection GetDraftAppointmentInspection(string appointmentId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<Inspection>().
					Where(x => x.CmosAppointmentId == appointmentId && x.Status == InspectionStatus.Pending).
					OrderByDescending(x => x.Id).
					FirstOrDefault();
			}
		}

		/// <summary>
		/// Fills the edited inspection from an appointment found for its VIN or plates.
		/// </summary>
		public static Inspection LoadFromAppointment(AppointmentDetailed appointmentDetails, bool isScannedVin)
		{
			return DbContext.RunDbOperation(() =>
			{
				var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
				ApplyAppointment(inspection, appointmentDetails, isScannedVin);
				return inspection;
			});
		}

		static void ApplyAppointment(Inspection inspection, AppointmentDetailed appointmentDetails, bool isScannedVin)
		{
			if (!string.IsNullOrEmpty(appointmentDetails?.VIN) && appointmentDetails.VIN != inspection.Vin)
			{
				inspection.SetVin(appointmentDetails.VIN, isScannedVin, SystemUtilities.UtcNow);
			}
			Save(inspection);
		}
	}
}
