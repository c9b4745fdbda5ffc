/*
 * Caches the current user's settings, loading them from the database on first access. When the
 * user has no stored settings, it creates and saves a copy of the shared defaults. OnUserChanged
 * clears the cache so that the next access reloads for the new user.
 */
using System.Linq;
using WellaVik.Common.Constants;

namespace OrmTest
{
	public static class UserSettingsLogic
	{
		public static UserSettings Instance
		{
			get
			{
				lock (_Locker)
				{
					// Locks are taken in the order _Locker, then DbContext.Locker, and the save
					// happens after the inner lock is released.
					if (_Instance == null)
					{
						DbContext.RunDbOperation(() =>
						{
							lock (DbContext.Locker)
							{
								_Instance = DbContext.DB.Table<UserSettings>().
											Where(x => x.UserId == UserLogic.CurrentUserId).
											FirstOrDefault();
							}

							if (_Instance == null)
							{
								_Instance = CreateUserSettingsForCurrentUser();

								Save(_Instance);
							}
						});
					}

					return _Instance;
				}
			}
		}

		/// <summary>
		/// Saves user settings for current user.
		/// </summary>
		public static void Save()
		{
			Save(Instance);
		}

		/// <summary>
		/// Called when user has been authorized on server.
		/// Clears cached user settings.
		/// </summary>
		internal static void OnUserChanged()
		{
			lock (_Locker)
			{
				_Instance = null;
			}
		}

		private static UserSettings CreateUserSettingsForCurrentUser()
		{
			// With no current user, plain defaults are returned. Otherwise the settings stored
			// under UserId 0 serve as the template; they are copied and given this user's id and
			// any available form template id, or 0 if none exists.
			if (UserLogic.CurrentUserId == 0)
			{
				return UserSettings.CreateDefault();
			}

			UserSettings settings;
			lock (DbContext.Locker)
			{
				settings = DbContext.DB.Table<UserSettings>().
							Where(x => x.UserId == 0).
							FirstOrDefault();
			}

			if (settings == null)
			{
				settings = UserSettings.CreateDefault();
			}

			UserSettings newSettings = (UserSettings)settings.Clone(0);
			newSettings.UserId = UserLogic.CurrentUserId;

			newSettings.SelectedInspectionFormTemplateId = InspectionFormTemplateLogic.GetAnyTemplate()?.Id ?? 0;

			return newSettings;
		}

		private static void Save(UserSettings settings)
		{
			_UserSettingsRepository.Save(settings);
		}

		private static SqliteRepository<UserSettings> _UserSettingsRepository = new SqliteRepository<UserSettings>();

		private static UserSettings _Instance;
		private static object _Locker = new object();
	}
}
