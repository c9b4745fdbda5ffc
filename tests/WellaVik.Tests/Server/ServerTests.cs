/*
 * Tests that the app's client code works against the server shared through ServerFixture: the
 * order type and warranty proxies, the subtype-preserving additional note list, and the version
 * mismatch event raised by RequestHelper.
 */
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.Api.New;
using WellaVik.WcfClient.Api.OrderTypes;
using WellaVik.WcfClient.Common;
using WellaVik.WcfClient.WebApi.Warranties;
using Xunit;

namespace WellaVik.Tests.Server
{
	public class ServerTests : IClassFixture<ServerFixture>
	{
		private const string SeededVin = "3N1CN7AD5JL812345";
		private readonly ServerFixture _Server;

		public ServerTests(ServerFixture server)
		{
			_Server = server;
		}

		[Fact]
		public async Task ProxiesGetOrderTypesAndWarrantiesByVin()
		{
			var types = await new OrderTypeWebServiceProxy(_Server.Invocator, _Server.AppInfo).GetOrderTypes();
			Assert.Contains(types.OrderTypeList, t => t.Key == "SERV");

			var warranties = new WarrantyWebServiceProxy(_Server.Invocator, _Server.AppInfo);
			// The seeded VIN has exactly two warranties, and an unknown VIN gives an empty list
			// rather than null.
			Assert.Equal(2, (await warranties.GetWarranties(SeededVin)).WarrantyList.Count);
			Assert.Empty((await warranties.GetWarranties("00000000000000000")).WarrantyList);
		}

		[Fact]
		public void AdditionalNotesKeepTheirSubtypes()
		{
			var notes = new CM4LibraryMobileClient().GetAdditionalNoteList().AdditionalNoteList;
			// Each position is checked, so both the order of the notes and their concrete types
			// must come back intact.
			Assert.IsType<MileageComment>(notes[0]);
			Assert.IsType<PlatesComment>(notes[1]);
			Assert.IsType<RepairTypeComment>(notes[2]);
		}

		[Fact]
		public void OutdatedApiVersionRaisesMismatch()
		{
			var appInfo = new TestAppInfo { ApiVersion = "0.9", BaseApiUrl = _Server.AppInfo.BaseApiUrl };
			var helper = new RequestHelper(new JsonSerializerImplementation(), appInfo);
			ApiVersionMismatchEventArgs mismatch = null;
			helper.ApiVersionMismatchReceived += (s, e) => mismatch = e;

			// The client claims version 0.9, and the server's answer makes the helper raise the
			// mismatch event, which the handler above captures.
			helper.Request<GetJobTypeListResult>(appInfo.BaseApiUrl, "GetJobTypeList", null, null, forcePost: true);

			// If the event never fired, mismatch stays null and the test fails here with a
			// NullReferenceException.
			Assert.Equal(("0.9", "1.1.3"), (mismatch.CurrentVersion, mismatch.LatestVersion));
		}
	}
}
