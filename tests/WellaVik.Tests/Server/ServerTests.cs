using System.Text;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Inspections.QueryStack.Services.Plates;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.WcfClient.Api.OrderTypes;
using WellaVik.WcfClient.Common;
using WellaVik.WcfClient.WebApi.OrderHistory;
using WellaVik.WcfClient.WebApi.PlateRecognizer;
using WellaVik.WcfClient.WebApi.Warranties;
using WellaVik.WebApi.WebProxies.Orders;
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
			Assert.Equal(2, (await warranties.GetWarranties(SeededVin)).WarrantyList.Count);
			Assert.Empty((await warranties.GetWarranties("00000000000000000")).WarrantyList);
		}

		[Fact]
		public async Task CreatedOrderGetsNextNumberAndIsFoundInHistory()
		{
			var proxy = new CreateOrderWebServiceProxy(_Server.Invocator, _Server.AppInfo);
			var vin = "JH4KA8260MC000001";
			var first = await proxy.CreateOrder(new CreateOrderRequest { Vin = vin, OrderTypeKey = "SERV", Plates = "NEW-001-A" });
			var second = await proxy.CreateOrder(new CreateOrderRequest { Vin = vin, OrderTypeKey = "GAR" });

			Assert.Equal(int.Parse(first.OrderNumber) + 1, int.Parse(second.OrderNumber));
			var history = await new OrderHistoryWebServiceProxy(_Server.Invocator, _Server.AppInfo).GetOrderHistory(vin);
			Assert.Equal(new[] { first.OrderNumber, second.OrderNumber }, history.OrderList.Select(o => o.OrderNumber));

			var unknownType = await proxy.CreateOrder(new CreateOrderRequest { Vin = vin, OrderTypeKey = "NOPE" });
			Assert.Equal(MobileApiErrorCode.InvalidData, unknownType.ErrorCode);
			Assert.Null(unknownType.OrderNumber);
		}

		[Fact]
		public void ClientGetsVehicleDataForSeededVinOnly()
		{
			var found = new CM4LibraryMobileClient().GetVehicleData(new CmApiVechicleInfoRequest { Vin = SeededVin });
			Assert.Equal(MobileApiErrorCode.Ok, found.ErrorCode);
			Assert.Equal(("Nissan", "Versa", (int?)2018), (found.VehicleData.Make, found.VehicleData.Model, found.VehicleData.Year));

			var unknown = new CM4LibraryMobileClient().GetVehicleData(new CmApiVechicleInfoRequest { Vin = "00000000000000000" });
			Assert.NotEqual(MobileApiErrorCode.Ok, unknown.ErrorCode);
			Assert.Null(unknown.VehicleData);
		}

		[Fact]
		public void AdditionalNotesKeepTheirSubtypes()
		{
			var notes = new CM4LibraryMobileClient().GetAdditionalNoteList().AdditionalNoteList;
			Assert.IsType<MileageComment>(notes[0]);
			Assert.IsType<PlatesComment>(notes[1]);
			Assert.IsType<RepairTypeComment>(notes[2]);
		}

		[Fact]
		public async Task PlateIsReadFromTheJpegCommentAndMissingWithoutOne()
		{
			var service = new PlateRecognitionService(new PlateRecognizerApiWebServiceProxy(_Server.Invocator, _Server.AppInfo));
			var comment = Encoding.UTF8.GetBytes("ABC-123-A");
			var withPlate = new byte[] { 0xFF, 0xD8, 0xFF, 0xFE, 0, (byte)(comment.Length + 2) }.Concat(comment).Concat(new byte[] { 0xFF, 0xD9 }).ToArray();

			Assert.Equal("ABC-123-A", (await service.Recognize(withPlate)).Plate);
			Assert.Null(await service.Recognize(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
		}

		[Fact]
		public void OutdatedApiVersionRaisesMismatch()
		{
			var appInfo = new TestAppInfo { ApiVersion = "0.9", BaseApiUrl = _Server.AppInfo.BaseApiUrl };
			var helper = new RequestHelper(new JsonSerializerImplementation(), appInfo);
			ApiVersionMismatchEventArgs mismatch = null;
			helper.ApiVersionMismatchReceived += (s, e) => mismatch = e;

			helper.Request<GetJobTypeListResult>(appInfo.BaseApiUrl, "GetJobTypeList", null, null, forcePost: true);

			Assert.Equal(("0.9", "1.1.3"), (mismatch.CurrentVersion, mismatch.LatestVersion));
		}
	}
}
