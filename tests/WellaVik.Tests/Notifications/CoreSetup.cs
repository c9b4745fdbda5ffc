using System.Reflection;
using Android.App;
using OrmTest;
using WellaVik.AndroidUI.Interop.GoPro;
using WellaVik.Business.Inspections.CommandStack.Handlers.Notifications;
using WellaVik.Business.Inspections.CommandStack.Handlers.Offers;
using WellaVik.Business.Inspections.QueryStack.Services.Notifications;
using WellaVik.Business.Inspections.QueryStack.Services.Offers;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.Common.Other;
using WellaVik.Common.Shared.Interops;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Offers;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Tests.Data;
using WellaVik.Tests.Server;
using WellaVik.UiController.Helpers;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Notifications.Items;
using WellaVik.WcfClient.WebApi.Offers;
using WellaVik.WcfClient.WebApi.RealTimeNotifications;
using Xunit;

namespace WellaVik.Tests.Notifications
{
	/// <summary>
	/// A fresh database and the registrations the start-up makes for notifications, offers and
	/// settings, with the bus handlers subscribed; the server is the fixture's.
	/// </summary>
	public static class CoreSetup
	{
		public class InlineRunner : IBackgroundThreadRunner
		{
			public void RunOnUiThread(Action action, string caller = null) => action();
			public void RunOnBackgroundThread(Action action, string caller = null) => action();
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) => action();
		}

		private class NoCloud : ICloudLoggerInterop
		{
			public void Init() { }
			public void TrackError(Exception exception, IDictionary<string, string> properties = null) { }
		}

		private static ServerFixture _Server;
		private static MessageBus _Bus;

		/// <summary>
		/// A fresh database each time; with a server, the registrations and one bus whose handlers
		/// are built once for that server (RefreshOffersCommandHandler hangs on a static event).
		/// </summary>
		public static MessageBus Start(ServerFixture server = null)
		{
			DbContext.Initialize(new DatabaseTests.TempDirectoryProvider());
			ReloadUserSettings();
			if (server == null)
			{
				return null;
			}

			var newServer = server != _Server;
			_Server = server;
			_Bus = newServer ? new MessageBus() : _Bus;
			var runner = new InlineRunner();
			var serializer = new JsonSerializerImplementation();
			IocHelper.RegisterInstance<IMessageBus>(_Bus);
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(runner);
			IocHelper.RegisterInstance<ISerializer>(serializer);
			IocHelper.RegisterInstance<ISafeRunner>(new SafeRunner(runner, new SqliteLogger(serializer, new DateTimeProvider(), runner), new NoCloud(), server.AppInfo));
			IocHelper.RegisterInstance<IWebInvocator>(server.Invocator);
			IocHelper.RegisterInstance<WellaVik.WcfClient.Common.IAppInfo>(server.AppInfo);
			IocHelper.Register<ICommandFactory, CommandFactory>();
			IocHelper.Register<IRealTimeNotificationsWebService, RealTimeNotificationsWebServiceProxy>();
			IocHelper.Register<IOffersWebService, OffersWebServiceProxy>();
			IocHelper.Register<INotificationsService, NotificationsService>();
			IocHelper.Register<IOfferService, OfferService>();
			IocHelper.Register<INotificationViewModelFactory, NotificationViewModelFactory>(false);
			if (newServer)
			{
				// A handler of an app started by another test hangs on the same static event: drop it.
				typeof(WellaVik.Business.Logic.Offers.OffersLogic).GetField("IsRefreshingChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				_Bus.Subscribe(IocHelper.Get<SyncNotificationsCommandHandler>());
				_Bus.Subscribe(IocHelper.Get<MarkNotificationAsSeenCommandHandler>());
				_Bus.Subscribe(IocHelper.Get<MarkNotificationAsReadCommandHandler>());
				_Bus.Subscribe(IocHelper.Get<RefreshOffersCommandHandler>());
			}
			return _Bus;
		}

		/// <summary>
		/// The GoProLogic the start-up builds, which item creation and a change of the edited inspection
		/// reach, for tests that run without the start-up.
		/// </summary>
		public static void RegisterGoProLogic()
		{
			IocHelper.RegisterInstance(new GoProLogic(new AndroidGoProInterop(new Activity(), new InlineRunner()), new GoProCamSettingsProvider()));
		}

		/// <summary>
		/// What a new start of the app does: the settings are read again from the database.
		/// </summary>
		public static void ReloadUserSettings()
		{
			typeof(UserSettingsLogic).GetMethod("OnUserChanged", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		public static async Task Until(Func<bool> condition)
		{
			var deadline = DateTime.UtcNow.AddSeconds(60);
			while (!condition() && DateTime.UtcNow < deadline)
			{
				await Task.Delay(20);
			}
			Assert.True(condition());
		}
	}
}
