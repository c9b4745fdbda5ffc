using System;
using System.Linq;
using RepairLibrary.DataContract.API.Mobile.New;
using SQLite;
using WellaVik.Business.Logic;
using WellaVik.Business.Logic.Inspections.Media;
using WellaVik.Business.Logic.Other;

namespace OrmTest
{
	/// <summary>
	/// The one AppState row: read from the database on first use (created, with a new device id, when
	/// there is none) and kept until the database is opened anew.
	/// </summary>
	public static class AppStateLogic
	{
		private static readonly object _Locker = new object();
		private static AppState _Instance;
		private static SQLiteConnection _LoadedFrom;

		/// <summary>
		/// Null while the database is not open.
		/// </summary>
		public static AppState Instance
		{
			get
			{
				lock (_Locker)
				{
					var db = DbContext.DB;
					if (db == null)
						return null;

					if (_Instance == null || _LoadedFrom != db)
					{
						lock (DbContext.Locker)
						{
							_Instance = db.Table<AppState>().FirstOrDefault();
							if (_Instance == null)
							{
								_Instance = new AppState { DeviceId = Guid.NewGuid().ToString("N") };
								db.Insert(_Instance);
							}
						}
						_LoadedFrom = db;
					}

					return _Instance;
				}
			}
		}

		public static void Save()
		{
			var instance = Instance;
			lock (DbContext.Locker)
			{
				DbContext.DB.Update(instance);
			}
		}

		/// <summary>
		/// Takes over the shop's feature switches and the user's permissions, where the server sent them.
		/// </summary>
		public static void ApplyRepairShopInfo(RepairShopInfo shop, UserPermissions permissions)
		{
			var state = Instance;
			if (shop != null)
			{
				state.EnableElectronicDeliverySignature = shop.EnableElectronicDeliverySignature;
				state.EnableItemJobs = shop.EnableItemJobs;
				state.EnableLiveStreamFeature = shop.EnableLiveStreamFeature;
				state.IsAddOnlyModeEnabled = shop.AddOnlyMode;
				state.IsPartsSupplierFeatureEnabled = shop.IsPartsSupplierFeatureEnabled;
				state.ShowConsumerInformationToTechnicians = shop.ShowConsumerInformationToTechnicians;
				state.UseKbaField = shop.UseKbaField;
				state.UseManufacturerApprovedTemplateFeature = shop.UseManufacturerApprovedTemplateFeature;
				state.VehicleReceptionIntegrationEnabled = shop.VehicleReceptionIntegrationEnabled;
				ReceptionSettingsLogic.Apply(shop);
				SignatureAgreementLogic.SetCurrent(shop.ElectronicSignatureText);
				DeliverySignatureAgreementLogic.SetCurrent(shop.ElectronicDeliverySignatureText);
			}
			if (permissions != null)
				state.AllowEditEstimates = permissions.AllowEditEstimates;
			Save();
		}
	}
}
