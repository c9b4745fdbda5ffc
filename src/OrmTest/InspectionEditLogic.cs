using WellaVik.Business.DataAccess.Entities.Inspection;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Ioc;

namespace OrmTest
{
	/// <summary>
	/// The inspection being edited (reception, checklist and their sub-screens work on it).
	/// </summary>
	public static class InspectionEditLogic
	{
		/// <summary>
		/// 0 when none is edited.
		/// </summary>
		public static int EditedInspectionId { get; private set; }

		/// <summary>
		/// An inspection edited for the first time gets its InspectionEditStartInfo row; a change of the
		/// edited inspection goes to GoProLogic.
		/// </summary>
		public static void EditInspection(Inspection inspection)
		{
			int id = inspection?.Id ?? 0;
			bool changed = id != EditedInspectionId;
			EditedInspectionId = id;
			if (id != 0 && GetEditStartInfo(id) == null)
			{
				DbContext.Insert(new InspectionEditStartInfo { InspectionId = id, EditStartedDtm = DateTime.Now });
			}
			if (changed)
			{
				IocHelper.Get<GoProLogic>().OnEditedInspectionChanged();
			}
		}

		/// <summary>
		/// Null when the inspection has never been edited.
		/// </summary>
		public static InspectionEditStartInfo GetEditStartInfo(int inspectionId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<InspectionEditStartInfo>().Where(x => x.InspectionId == inspectionId).FirstOrDefault();
			}
		}

		/// <summary>
		/// Null when none is edited.
		/// </summary>
		public static Inspection GetCurrentlyEdited()
		{
			return EditedInspectionId == 0 ? null : InspectionLogic.GetById(EditedInspectionId);
		}

		/// <summary>
		/// The edited inspection, or a new in-memory draft that becomes the edited one.
		/// </summary>
		public static Inspection GetOrCreateCurrentlyEdited()
		{
			return DbContext.RunDbOperation(() =>
			{
				var inspection = GetCurrentlyEdited();
				if (inspection == null)
				{
					inspection = new Inspection { Status = InspectionStatus.InMemory };
					InspectionLogic.Save(inspection);
					EditInspection(inspection);
				}
				return inspection;
			});
		}

		/// <summary>
		/// Moves what was entered on the edited inspection (items, notes, contacts, and the vehicle
		/// data the existing one lacks) to the existing one with the same order number, drops the
		/// edited one and edits the existing one instead.
		/// </summary>
		public static void MergeAndUseExistingInspection(Inspection existing)
		{
			DbContext.RunDbOperation(() =>
			{
				var edited = GetCurrentlyEdited();
				if (edited != null && edited.Id != existing.Id)
				{
					foreach (var table in new[] { nameof(InspectionItem), nameof(AdditionalNote), nameof(ConsumerContact) })
					{
						DbContext.DB.Execute($"UPDATE {table} SET InspectionId = ? WHERE InspectionId = ?", existing.Id, edited.Id);
					}
					if (string.IsNullOrEmpty(existing.Vin) && !string.IsNullOrEmpty(edited.Vin))
					{
						existing.Vin = edited.Vin;
						existing.ScannedVin = edited.ScannedVin;
						existing.TypedVin = edited.TypedVin;
						existing.VinSetDtm = edited.VinSetDtm;
					}
					existing.Plates = existing.Plates ?? edited.Plates;
					existing.Mileage = existing.Mileage ?? edited.Mileage;
					existing.VehicleInfoId = existing.VehicleInfoId ?? edited.VehicleInfoId;
					InspectionLogic.Save(existing);
					DbContext.Delete<Inspection>(edited.Id);
				}
				EditInspection(existing);
			});
		}
	}
}
