/*
 * Test fixture that starts the ServerApp web server on a free loopback port and points the client
 * side at it. InitializeAsync builds and starts the app, copies the bound address into the shared
 * TestAppInfo, then registers a serializer, that app info and a RequestHelper in the IoC
 * container, so code resolving these reaches this server. State reads the ServerState the server
 * resolves from its own services, and DisposeAsync stops the app.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Shared.Interops;
using WellaVik.Stubs.Server;
using WellaVik.WcfClient.Common;
using WellaVik.WcfClient.Dto.Estimates;
using Xunit;

namespace WellaVik.Tests.Server
{
	/// <summary>
	/// Starts stubs/Server on a free loopback port and points the app's setting (IAppInfo) at it, with
	/// the registrations the app's client and proxies resolve.
	/// </summary>
	public sealed class ServerFixture : IAsyncLifetime
	{
		private WebApplication _App;

		public TestAppInfo AppInfo { get; } = new TestAppInfo();

		public WebInvocator Invocator { get; } = new WebInvocator(new JsonSerializerImplementation());

		/// <summary>
		/// Valid only after InitializeAsync has built _App; before that _App is null and this
		/// throws.
		/// </summary>
		public ServerState State => _App.Services.GetRequiredService<ServerState>();

		public async Task InitializeAsync()
		{
			// Port 0 lets the operating system choose a free port, and the Warning log level keeps
			// test output quiet.
			_App = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
			await _App.StartAsync();
			// The real address is known only after StartAsync has bound it, so it is read here;
			// both the base and the new API URL point at the same server.
			AppInfo.BaseApiUrl = AppInfo.NewApiUrl = _App.Urls.First();
			var serializer = new JsonSerializerImplementation();
			IocHelper.RegisterInstance<ISerializer>(serializer);
			IocHelper.RegisterInstance<IAppInfo>(AppInfo);
			IocHelper.RegisterInstance<IRequestHelper>(new RequestHelper(serializer, AppInfo));
		}

		public async Task DisposeAsync()
		{
			await _App.DisposeAsync();
		}
	}

	public class TestAppInfo : IAppInfo
	{
		public string ApplicationName => "WellaVik tests";
		public string DeviceId { get; set; } = "test-device";
		public string ApplicationNameEncoded => ApplicationName;
		public string ApplicationVersion => "2.0.01";
		public string ApiVersion { get; set; } = "1.1.3";
		public string LanguageCode => "es";
		public string BaseApiUrl { get; set; }
		public string NewApiUrl { get; set; }
		public string ApiKey => null;
		public MobileDeviceType DeviceType => default;
		/// <summary>
		/// Read on every access, so it yields null whenever no current user is set.
		/// </summary>
		public string CurrentServerUserId => OrmTest.UserLogic.CurrentUser?.ServerUserId.ToString();
		public MobileAppType MobileAppType => MobileAppType.Android;
	}
}
