using System;
using System.Linq;
using RepairLibrary.DataContract.API.Mobile.New;
using VehicleModel = WellaVik.Business.DataAccess.Entities.Inspection.Other.VehicleModel;

namespace OrmTest
{
	/// <summary>
	/// The local catalogue of vehicle makes and their models, refreshed from the server.
	/// </summary>
	public static class VehicleMakeLogic
	{
		private static readonly SqliteRepository<VehicleMake> _VehicleMakeRepository = new SqliteRepository<VehicleMake>();

		public static IList<VehicleMake> GetAll()
		{
			return _VehicleMakeRepository.GetAll().OrderBy(x => x.VehicleMakeName).ToList();
		}

		/// <summary>
		/// Models of the make with this name (any case); none for an unknown make.
		/// </summary>
		public static IList<VehicleModel> GetModels(string makeName)
		{
			var make = Find(makeName);
			if (make == null)
			{
				return new List<VehicleModel>();
			}

			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<VehicleModel>().Where(x => x.VehicleMakeId == make.Id).OrderBy(x => x.VehicleModelName).ToList();
			}
		}

		/// <summary>
		/// The catalogue's spelling of a make name given in any case; a make not in the catalogue is
		/// returned trimmed.
		/// </summary>
		public static string FixMakeName(string s)
		{
			if (string.IsNullOrWhiteSpace(s))
			{
				return s;
			}

			return Find(s)?.VehicleMakeName ?? s.Trim();
		}

		/// <summary>
		/// Replaces the catalogue with the server's list; on a failed call the catalogue stays.
		/// </summary>
		public static void RefreshFromServer()
		{
			var result = new CM4LibraryMobileClient().GetVehicleMakeList();
			if (result?.VehicleMakeList == null || result.ErrorCode != MobileApiErrorCode.Success)
			{
				return;
			}

			DbContext.RunDbOperation(() =>
			{
				DbContext.DB.DeleteAll<VehicleModel>();
				DbContext.DB.DeleteAll<VehicleMake>();
				foreach (var dto in result.VehicleMakeList)
				{
					var make = new VehicleMake { VehicleMakeName = dto.VehicleMakeName };
					DbContext.DB.Insert(make);
					foreach (var model in dto.Models ?? new List<RepairLibrary.DataContract.API.Mobile.New.VehicleModel>())
					{
						DbContext.DB.Insert(new VehicleModel { VehicleMakeId = make.Id, VehicleModelName = model.Name });
					}
				}
			});
		}

		private static VehicleMake Find(string makeName)
		{
			var name = makeName?.Trim();
			return GetAll().FirstOrDefault(x => string.Equals(x.VehicleMakeName, name, StringComparison.OrdinalIgnoreCase));
		}
	}
}
