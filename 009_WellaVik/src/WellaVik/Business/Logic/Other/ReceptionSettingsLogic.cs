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
			new SqliteRepository<ReceptionSettings>().Save(settings);
		}
	}
}
