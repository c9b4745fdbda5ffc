/*
 * Looks up vehicle data for a VIN from two remote sources at once and keeps the inspection's
 * linked VehicleInfo record in step with the result. Both lookups log their own exceptions and
 * return null, so a failing source leaves the other's result in use. The refresh methods act only
 * on the inspection being edited, and adjust or remove its vehicle record according to the user
 * settings.
 */
using System;
using System.Threading.Tasks;

using WellaVik.Common.Helpers;
using WellaVik.DataContract.Api.New;
using WellaVik.WcfClient;
using WellaVik.Common;
using WellaVik.Common.Interfaces;
using WellaVik.Business.Logic;
using System.Linq;

namespace OrmTest
{
	public static class VehicleInfoLogic
	{
		public static VehicleInfo GetFromServerRelatedInspection(string vin)
		{
			if (string.IsNullOrEmpty(vin))
			{
				return null;
			}

			try
			{
				var task_new = Task<VehicleInfo>.Factory.StartNew(() =>
				{
					return GetFromServer(vin);
				});

				var task_old = Task<VehicleInfo>.Factory.StartNew(() =>
				{
					return GetFromVinQuery(vin);
				});

				// Both tasks are awaited before choosing; the VinQuery result wins, and the newer
				// API result is used only when VinQuery gives null.
				Task[] t = { task_new, task_old};
				Task.WaitAll(t);

				return task_old.Result ?? task_new.Result;
			}
			catch (Exception ex)
			{
				LogHelper.WarnException(ex);
				return null;
			}
		}

		public static VehicleInfo GetFromServerAndUpdateRelatedInspection(Inspection inspection)
		{
			VehicleInfo result = GetFromServerRelatedInspection(inspection.Vin);
			if (result != null)
			{
				//do not allow sync back vehicle info got from server (new or old API)
				result.FromScannedVin = true;

				// Save comes before the Id is copied so that the inspection is linked to the
				// stored record.
				Save(result);

				inspection.VehicleInfoId = result.Id;
				InspectionLogic.Save(inspection);
			}
			else if (inspection.VehicleInfoId != null)
			{
				// When the lookup finds nothing, an older linked record is deleted and the link is
				// cleared, so stale data does not stay attached.
				DeleteById(inspection.VehicleInfoId.Value);

				inspection.VehicleInfoId = null;
				InspectionLogic.Save(inspection);
			}

			return result;
		}

		public static void RefreshInfoForCurrentlyEditedInspection()
		{
			if (InspectionEditLogic.EditedInspectionId == 0)
			{
				return;
			}

			Inspection inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			VehicleInfo info = GetById(inspection.VehicleInfoId ?? 0);
			// Records flagged FromScannedVin, which includes every server result stored by
			// GetFromServerAndUpdateRelatedInspection, are left untouched.
			if (info == null || info.FromScannedVin)
			{
				return;
			}

			if (UserSettingsLogic.Instance.EnableVehicleInformationField)
			{
				// Vehicle information is enabled and VIN entered manually
				// Use default make if server does not provide make info.
				info.Make = string.IsNullOrEmpty(info.Make) ? UserSettingsLogic.Instance.DefaultMake : info.Make;
				Save(info);
			}
			else
			{
				// Vehicle information field is disabled: vehicle info obtained from the web service
				// must not be edited by the user, so it is detached from the inspection and removed.
				inspection.VehicleInfoId = null;
				InspectionLogic.Save(inspection);
				Delete(info);
			}
		}

		public static void RefreshMakeForCurrentlyEditedInspection()
		{
			if (InspectionEditLogic.EditedInspectionId == 0)
			{
				return;
			}

			Inspection inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			VehicleInfo info = GetById(inspection.VehicleInfoId ?? 0);
			// Only records whose make is still the default are overwritten with the current
			// default make.
			if (info == null || !info.IsMakeDefault)
			{
				return;
			}

			// Always update to default
			info.Make = UserSettingsLogic.Instance.DefaultMake;
			Save(info);
		}

		public static VehicleInfo GetById(int vehicleInfoId)
		{
			// An id of 0 stands for no linked record, which lets callers pass VehicleInfoId ?? 0
			// without a null check.
			if (vehicleInfoId == 0)
			{
				return null;
			}

			return _VehicleInfoRepository.GetById(vehicleInfoId);
		}

		public static void Save(VehicleInfo vehicleInfo)
		{
			_VehicleInfoRepository.Save(vehicleInfo);
		}

		public static void Delete(VehicleInfo vehicleInfo)
		{
			_VehicleInfoRepository.Delete(vehicleInfo);
		}

		private static void DeleteById(int vehicleInfoId)
		{
			VehicleInfo info = GetById(vehicleInfoId);
			if (info == null)
			{
				return;
			}

			Delete(info);
		}

		/// <summary>
		/// Copies each VinQuery field one to one, passing the make through
		/// VehicleMakeLogic.FixMakeName.
		/// </summary>
		private static VehicleInfo Convert(WellaVik.DataContract.Api.Mobile.VinQueryResult vinQueryResult) {
			if (vinQueryResult == null) {
				return null;
			}
			return new VehicleInfo
			{
				AntiBrakeSystem = vinQueryResult.AntiBrakeSystem,
				BodyStyle = vinQueryResult.BodyStyle,
				DriveLine = vinQueryResult.DriveLine,
				EngineType = vinQueryResult.EngineType,
				Make = VehicleMakeLogic.FixMakeName(vinQueryResult.Make),
				ManufacturedIn= vinQueryResult.ManufacturedIn,
				Model = vinQueryResult.Model,
				OtherNotes = vinQueryResult.OtherNotes,
				SteeringType= vinQueryResult.SteeringType,
				Transmission = vinQueryResult.Transmission,
				TrimLevel = vinQueryResult.TrimLevel,
				Vin = vinQueryResult.Vin,
				Year = vinQueryResult.Year
			};
		}

		/// <summary>
		/// The newer API yields only make, model and year; the VIN is taken from the request.
		/// </summary>
		private static VehicleInfo Convert(CmApiVechicleInfoResponse response, string vin) {
			if(response == null || response.VehicleData == null) {
				return null;
			}
			return new VehicleInfo
			{
				Make = VehicleMakeLogic.FixMakeName(response.VehicleData.Make),
				Model = response.VehicleData.Model,
				Vin = vin,
				Year = response.VehicleData.Year
			};
		}

		private static VehicleInfo GetFromServer(string vin) {
			try
			{
				var response = new CM4LibraryMobileClient().GetVehicleData(new CmApiVechicleInfoRequest { Vin = vin });
				// A response whose ErrorCode is not Ok is treated like no data and yields null.
				if (response != null && response.ErrorCode == RepairLibrary.DataContract.API.Mobile.New.MobileApiErrorCode.Ok) {
					return Convert(response, vin);
				}
			}
			catch (Exception ex)
			{
				LogHelper.WarnException(ex);
			}
			return null;
		}

		private static VehicleInfo GetFromVinQuery(string vin) {
			try
			{
				var res = VinQueryClient.Request(vin);
				return Convert(res);
			}
			catch (Exception ex)
			{
				LogHelper.WarnException(ex);
				return null;
			}
		}

		private static SqliteRepository<VehicleInfo> _VehicleInfoRepository = new SqliteRepository<VehicleInfo>();
	}
}
