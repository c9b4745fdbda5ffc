// Stand-in for the app's two back-ends: the main mobile API (CM4LibraryMobileClient posts each
// operation to {BaseApiUrl}/{operation}) and the web API (the I*WebService proxies post to
// {NewApiUrl}/{route}). Bodies are JSON written by the app's own serializer; every answer comes from
// ServerState.
using Newtonsoft.Json;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Requests;
using WellaVik.DataContract.WebApi.TowerStatus.Dto;
using WellaVik.DataContract.WebApi.VehicleInfo.Dto;
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.WcfClient.Dto.Estimates;
using WellaVik.WcfClient.Dto.SharedInspections;

namespace WellaVik.Stubs.Server;

public static class ServerApp
{
	private static readonly JsonSerializerImplementation _serializer = new();

	public class AppointmentSearch { public DateTime From { get; set; } public DateTime To { get; set; } public string Vin { get; set; } public string Plate { get; set; } }
	public class CustomerSearch { public string Vin { get; set; } public string Plates { get; set; } public string Mobile { get; set; } }
	public class NotificationPage { public int Page { get; set; } = 1; public int Limit { get; set; } = 100; }
	public class PlateUpload { public byte[] Upload { get; set; } public string Regions { get; set; } }
	public class Empty { }

	/// <summary>The app with its routes; the seed file is seed.json beside the program unless --seed names another.</summary>
	public static WebApplication Build(string[] args)
	{
		var builder = WebApplication.CreateBuilder(args);
		var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
		var state = new ServerState(JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedPath)));
		builder.Services.AddSingleton(state);
		builder.Services.AddHttpContextAccessor();
		var app = builder.Build();

		// Main mobile API: the app's API version (header) must match, and an inactive shop answers nothing else.
		MobileApiResult Refused(HttpContext http)
		{
			var version = http.Request.Headers["ApiVersion"].ToString();
			if (version.Length > 0 && version != state.ApiVersion)
				return new MobileApiResult { ErrorCode = MobileApiErrorCode.ApiVersionMismatch, Configuration = new MobileApiConfiguration { ApiVersion = state.ApiVersion } };
			if (state.IsShopInactive)
				return new MobileApiResult { ErrorCode = MobileApiErrorCode.RepairShopIsInactive };
			return null;
		}

		void Cm<TRequest>(string operation, Func<TRequest, MobileApiResult> answer)
		{
			Map<TRequest>(app, operation, (request, http) => Refused(http) ?? answer(request));
		}

		Cm<GetAppointmentListInfo>("GetAppointments", state.GetAppointments);
		Cm<GetAppointmentDetailsInfo>("GetAppointmentsDetails", state.GetAppointmentsDetails);
		Cm<Empty>("GetJobTypeList", _ => state.GetJobTypeList());
		Cm<Empty>("GetAdditionalNoteList", _ => state.GetAdditionalNoteList());
		Cm<ManufacturerApprovedTemplateInfo>("GetManufacturerApprovedTemplate", state.GetManufacturerApprovedTemplate);
		Cm<CmApiVechicleInfoRequest>("GetVehicleData", state.GetVehicleData);
		Cm<PauseOrderInfo>("PauseOrder", state.PauseOrder);
		Cm<ResumeOrderInfo>("ResumeOrder", state.ResumeOrder);
		Cm<SetPhaseRequest>("SetOrderPhase", state.SetOrderPhase);
		Cm<ContactUsInfo>("ContactUs", state.ContactUs);
		Cm<DevicePushNotificationKeyInfo>("SetDevicePushNotificationKey", state.SetDevicePushNotificationKey);
		Cm<Empty>("GetTypesAndTemplates", _ => state.GetTypesAndTemplates());
		Cm<Empty>("GetItemJobKeywords", _ => state.GetItemJobKeywords());
		Cm<GetItemJobHierarchyInfo>("GetItemJobHierarchy", state.GetItemJobHierarchy);
		Cm<SearchInspectionInfo>("SearchInspection", state.SearchInspection);
		Cm<InspectionDataInfo>("GetInspectionData", state.GetInspectionData);
		Cm<Empty>("GetPauseReasonList", _ => state.GetPauseReasonList());
		Cm<Empty>("GetPhaseList", _ => state.GetPhaseList());
		Cm<Empty>("GetVehicleMakeList", _ => state.GetVehicleMakeList());
		Cm<GetRepairOrderByVinInfo>("GetRepairOrderByVin", state.GetRepairOrderByVin);
		Map<CmApiVechicleInfoRequest>(app, "VinQuery", (r, _) => state.DecodeVin(r.Vin));

		// Upload of inspections; a file chunk is the raw body, its file key and offset are in the query.
		Cm<UploadInspectionFormStartInfo>("UploadInspectionFormStart", state.UploadInspectionFormStart);
		Cm<UploadInspectionItemStartInfo>("UploadInspectionItemStart", state.UploadInspectionItemStart);
		Cm<UploadFileStartInfo>("UploadFileStart", state.UploadFileStart);
		Cm<UploadFileCompleteInfo>("UploadFileComplete", state.UploadFileComplete);
		Cm<UploadInspectionItemCompleteInfo>("UploadInspectionItemComplete", state.UploadInspectionItemComplete);
		Cm<UploadInspectionFormCompleteInfo>("UploadInspectionFormComplete", state.UploadInspectionFormComplete);
		app.MapPost("/UploadFileChunk", async (HttpContext http) =>
		{
			var body = new MemoryStream();
			await http.Request.Body.CopyToAsync(body);
			var result = Refused(http) ?? (Guid.TryParse(http.Request.Query["fileKey"], out var key) && long.TryParse(http.Request.Query["offset"], out var offset)
				? state.UploadFileChunk(key, offset, body.ToArray())
				: new MobileApiResult { ErrorCode = MobileApiErrorCode.InvalidData, Message = "No file key or offset" });
			return Results.Text(_serializer.Serialize(result), "application/json");
		});

		// Account operations also know the calling device and user (headers DeviceId and UserId).
		var http = app.Services.GetRequiredService<IHttpContextAccessor>();
		ServerState.Caller Caller() => new(http.HttpContext.Request.Headers["DeviceId"], http.HttpContext.Request.Headers["UserId"]);
		Cm<AuthenticationInfo>("Authenticate", r => state.Authenticate(r, Caller()));
		Cm<AuthenticateUserInfo>("AuthenticateUser", r => state.AuthenticateUser(r, Caller()));
		Cm<UserDataInfo>("GetUserData", state.GetUserData);
		Cm<RequestPasswordResetInfo>("RequestPasswordReset", state.RequestPasswordReset);
		Cm<Empty>("GetRepairShopInfo", _ => state.GetRepairShopInfo(Caller()));
		Cm<Empty>("GetTeamMemberList", _ => state.GetTeamMemberList());

		// Web API.
		Map<Empty>(app, "vehicle-reception/order-type-list", (_, _) => state.GetOrderTypes());
		Map<WarrantyRequest>(app, "vehicle-reception/warranty-history", (r, _) => state.GetWarranties(r));
		Map<CreateOrderRequest>(app, "vehicle-reception/create-order", (r, _) => state.CreateOrder(r));
		Map<OrderHistoryRequest>(app, "vehicle-reception/order-history", (r, _) => state.GetOrderHistory(r));
		Map<AppointmentSearch>(app, "vehicle-reception/appointment-search", (r, _) => state.SearchAppointments(r.From, r.To, r.Vin, r.Plate));
		Map<CustomerSearch>(app, "vehicle-reception/customer-search", (r, _) => state.SearchCustomers(r.Vin, r.Plates, r.Mobile));
		Map<VehicleInfoRequest>(app, "vehicle-reception/customer-data", (r, _) => state.GetVehicleInfo(r));
		Map<Empty>(app, "vehicle-reception/offer-list", (_, _) => state.GetOffers());
		Map<TowerStatusRequest>(app, "vehicle-reception/tower-status", (r, _) => state.GetTowerStatus(r));
		Map<NotificationPage>(app, "notifications/last", (r, _) => state.GetLastNotifications(r.Page, r.Limit));
		Map<MarkNotificationAsReadRequest>(app, "notifications/mark-as-read", (r, _) => state.MarkNotificationAsRead(r.NotificationId) ? new MobileApiResponse() : null);
		Map<SetDevicePushKeyRequest>(app, "notifications/set-device-push-key", (r, _) => { state.SetDevicePushKey(r.DevicePushKey); return new MobileApiResponse(); });
		Map<Empty>(app, "notifications/deactivate-device-push-key", (_, _) => { state.SetDevicePushKey(null); return new MobileApiResponse(); });
		Map<Empty>(app, "version", (_, _) => state.GetVersion());
		Map<PlateUpload>(app, "plate-reader", (r, _) => state.RecognizePlate(r.Upload, r.Regions));
		return app;
	}

	/// <summary>
	/// POST route: the body is deserialized (empty body: a new TRequest), the answer serialized; a body
	/// that can't be read gives 400, a null answer 404.
	/// </summary>
	private static void Map<TRequest>(WebApplication app, string route, Func<TRequest, HttpContext, object> answer)
	{
		app.MapPost("/" + route, async (HttpContext http) =>
		{
			var body = await new StreamReader(http.Request.Body).ReadToEndAsync();
			TRequest request;
			try
			{
				request = string.IsNullOrWhiteSpace(body) ? Activator.CreateInstance<TRequest>() : _serializer.Deserialize<TRequest>(body);
			}
			catch (JsonException ex)
			{
				return Results.BadRequest(ex.Message);
			}
			var result = answer(request, http);
			return result == null ? Results.NotFound() : Results.Text(_serializer.Serialize(result), "application/json");
		});
	}
}
