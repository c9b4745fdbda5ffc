/*
 * Holds a single ReceptionSettings row that says which reception and order fields the shop
 * requires. Apply copies the flags from the shop's info onto it and saves it.
 */
using System.Linq;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.DataAccess.Entities.Other;

namespace WellaVik.Business.Logic.Other
{
	public static class ReceptionSettingsLogic
	{
		/// <summary>
		/// The stored settings; nothing required until the shop's info came.
		/// </summary>
		public static ReceptionSettings Instance
		{
			get
			{
				lock (DbContext.Locker)
				{
					// When no row is stored, a fresh object is returned, so callers always get
					// settings; Apply's save is what stores it.
					return DbContext.DB.Table<ReceptionSettings>().FirstOrDefault() ?? new ReceptionSettings();
				}
			}
		}

		internal static void Apply(RepairShopInfo shop)
		{
			// Each read of Instance queries again, so all flags are set on this one copy and saved
			// together at the end.
			var settings = Instance;
			settings.IsNameRequired = shop.IsNameRequired;
			settings.IsLastNameRequired = shop.IsLastNameRequired;
			settings.IsEmailRequired = shop.IsEmailRequired;
			settings.IsMobileRequired = shop.IsMobileRequired;
			ApplyOrderSettings(settings, shop);
			new SqliteRepository<ReceptionSettings>().Save(settings);
		}

		/// <summary>
		/// Copies the vehicle, order, signature and history flags one to one.
		/// </summary>
		static void ApplyOrderSettings(ReceptionSettings settings, RepairShopInfo shop)
		{
			settings.IsVinRequired = shop.IsVINRequired;
			settings.IsPlatesRequired = shop.IsPlatesRequired;
			settings.IsBrandRequired = shop.IsBrandRequired;
			settings.IsModelRequired = shop.IsModelRequired;
			settings.IsYearRequired = shop.IsYearRequired;
			settings.IsMileageRequired = shop.IsMileageRequired;
			settings.IsTowerRequired = shop.IsTowerRequired;
			settings.IsOrderTypeRequired = shop.IsOrderTypeRequired;
			settings.IsDeliveryDayRequired = shop.IsDeliveryDayRequired;
			settings.IsDeliveryHourRequired = shop.IsDeliveryHourRequired;
			settings.IsReceptonSignatureRequired = shop.IsReceptonSignatureRequired;
			settings.IsDeliverySignatureRequired = shop.IsDeliverySignatureRequired;
			settings.IsRoNumberInputAllowed = shop.IsRoNumberInputAllowed;
			settings.IsTeamMemberSignatureEnabled = shop.IsTeamMemberSignatureEnabled;
			settings.IsWarrantyHistoryEnabled = shop.IsWarrantyHistoryEnabled;
			settings.IsOrderHistoryEnabled = shop.IsOrderHistoryEnabled;
		}
	}
}
