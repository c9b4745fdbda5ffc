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
					return DbContext.DB.Table<ReceptionSettings>().FirstOrDefault() ?? new ReceptionSettings();
				}
			}
		}

		internal static void Apply(RepairShopInfo shop)
		{
			var settings = Instance;
			settings.IsNameRequired = shop.IsNameRequired;
			settings.IsLastNameRequired = shop.IsLastNameRequired;
			settings.IsEmailRequired = shop.IsEmailRequired;
			settings.IsMobileRequired = shop.IsMobileRequired;
			settings.IsRoNumberInputAllowed = shop.IsRoNumberInputAllowed;
			settings.IsReceptonSignatureRequired = shop.IsReceptonSignatureRequired;
			settings.IsDeliverySignatureRequired = shop.IsDeliverySignatureRequired;
			settings.IsDeliveryDayRequired = shop.IsDeliveryDayRequired;
			settings.IsDeliveryHourRequired = shop.IsDeliveryHourRequired;
			settings.IsBrandRequired = shop.IsBrandRequired;
			settings.IsModelRequired = shop.IsModelRequired;
			settings.IsYearRequired = shop.IsYearRequired;
			settings.IsOrderTypeRequired = shop.IsOrderTypeRequired;
			settings.IsTeamMemberSignatureEnabled = shop.IsTeamMemberSignatureEnabled;
			settings.IsWarrantyHistoryEnabled = shop.IsWarrantyHistoryEnabled;
			settings.IsOrderHistoryEnabled = shop.IsOrderHistoryEnabled;
			new SqliteRepository<ReceptionSettings>().Save(settings);
		}
	}
}
