// Stand-in for the app's back-ends: the in-memory state, seeded from seed.json, and every answer
// computed from a request and that state.
using System.Globalization;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.Appointment.Dto;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.DataContract.WebApi.External.PlateRecognizerApi.Dto;
using WellaVik.DataContract.WebApi.Offers.Dto;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Responses;
using WellaVik.DataContract.WebApi.TowerStatus.Dto;
using WellaVik.DataContract.WebApi.VehicleInfo.Dto;
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.WebApi.PublicInterfaces.Orders.Dto;

namespace WellaVik.Stubs.Server;

public partial class ServerState
{
	private readonly Seed _seed;
	private readonly object _lock = new();
	private readonly DateTime _today = DateTime.UtcNow.Date;

	public List<ContactUsInfo> ContactMessages { get; } = new();
	public string DevicePushKey { get; private set; }

	public ServerState(Seed seed)
	{
		_seed = seed;
	}

	public string ApiVersion => _seed.ApiVersion;
	public bool IsShopInactive => _seed.Shop?.IsInactive == true;

	private static T Fail<T>(MobileApiErrorCode code, string message) where T : MobileApiResult, new()
	{
		return new T { ErrorCode = code, Message = message };
	}

	private static bool Same(string a, string b)
	{
		return !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
	}

	private DateTime At(int dayOffset, string time)
	{
		return DateTime.SpecifyKind(_today.AddDays(dayOffset) + TimeSpan.Parse(time ?? "00:00", CultureInfo.InvariantCulture), DateTimeKind.Utc);
	}

	private AppointmentDetailed ToDto(AppointmentSeed a)
	{
		return new AppointmentDetailed
		{
			Id = a.Id,
			Number = a.Number,
			Date = At(a.DayOffset, a.Time),
			PromiseDate = a.PromiseTime == null ? null : At(a.DayOffset, a.PromiseTime),
			VIN = a.Vin,
			ClientMobile = a.ClientMobile,
			ClientEmail = a.ClientEmail,
			JobTypes = a.JobTypes,
			Observations = a.Observations
		};
	}

	private OrderSeed FindOrder(string number)
	{
		return _seed.Orders.FirstOrDefault(o => Same(o.OrderNumber, number));
	}

	#region Main mobile API

	public GetAppointmentListResult GetAppointments(GetAppointmentListInfo info)
	{
		lock (_lock)
		{
			return new GetAppointmentListResult
			{
				Appointments = _seed.Appointments.Select(ToDto)
					.Where(a => a.Date >= info.DateFrom.ToUniversalTime() && a.Date < info.DateTo.ToUniversalTime())
					.Cast<Appointment>().ToList()
			};
		}
	}

	public GetAppointmentDetailsResult GetAppointmentsDetails(GetAppointmentDetailsInfo info)
	{
		var appointment = _seed.Appointments.FirstOrDefault(a => Same(a.Id, info?.Id));
		return appointment == null
			? Fail<GetAppointmentDetailsResult>(MobileApiErrorCode.NotFound, "No appointment " + info?.Id)
			: new GetAppointmentDetailsResult { Appointment = ToDto(appointment) };
	}

	public GetJobTypeListResult GetJobTypeList()
	{
		return new GetJobTypeListResult { JobTypes = _seed.JobTypes };
	}

	public AdditionalNoteListResult GetAdditionalNoteList()
	{
		return new AdditionalNoteListResult
		{
			AdditionalNoteList = _seed.AdditionalNotes.Select(n =>
			{
				RepairTypeComment c = n.Kind switch
				{
					"mileage" => new MileageComment(),
					"plates" => new PlatesComment(),
					_ => new RepairTypeComment()
				};
				c.Id = n.Id;
				c.Text = n.Text;
				c.IsFillInBlank = n.IsFillInBlank;
				return c;
			}).ToList()
		};
	}

	public ManufacturerApprovedTemplateResult GetManufacturerApprovedTemplate(ManufacturerApprovedTemplateInfo info)
	{
		var entry = _seed.ManufacturerTemplates.FirstOrDefault(t => Same(t.Vin, info.VIN) || Same(t.Kba, info.KBA));
		if (entry == null)
		{
			return new ManufacturerApprovedTemplateResult
			{
				ErrorCode = MobileApiErrorCode.NotFound,
				ErrorDetails = "The manufacturer has no schedule for this vehicle."
			};
		}
		var criteria = entry.Criteria.Select(c => new ScheduleSelectionCriterion { Id = c.Id.ToString(CultureInfo.InvariantCulture), Name = c.Name, Description = c.Description }).ToList();
		var chosen = entry.Criteria.FirstOrDefault(c => info.SelectedFilterList?.Any(s => s.Id == c.Id.ToString(CultureInfo.InvariantCulture)) == true);
		var templateId = chosen?.TemplateId ?? entry.TemplateId;
		if (templateId == null)
		{
			return new ManufacturerApprovedTemplateResult { CurrentFilterItems = criteria, SelectedFilterList = info.SelectedFilterList };
		}
		return new ManufacturerApprovedTemplateResult
		{
			SelectedFilterList = info.SelectedFilterList,
			Template = new ManufacturerApprovedTemplate { InspectionFormTemplateId = templateId.Value, InspectionFormSystemList = entry.Systems }
		};
	}

	public CmApiVechicleInfoResponse GetVehicleData(CmApiVechicleInfoRequest request)
	{
		var vehicle = _seed.Vehicles.FirstOrDefault(v => Same(v.Vin, request?.Vin));
		return vehicle == null
			? Fail<CmApiVechicleInfoResponse>(MobileApiErrorCode.NotFound, "Unknown VIN")
			: new CmApiVechicleInfoResponse { VehicleData = new CmApiVechicleInfoResponseVehicleData { Make = vehicle.Make, Model = vehicle.Model, Year = vehicle.Year } };
	}

	public MobileApiResult PauseOrder(PauseOrderInfo info)
	{
		lock (_lock)
		{
			var order = FindOrder(info.RepairOrderNumber);
			if (order == null)
				return Fail<MobileApiResult>(MobileApiErrorCode.NotFound, "No order " + info.RepairOrderNumber);
			if (_seed.PauseReasons.All(r => r.Id != info.PauseReasonId))
				return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "No pause reason " + info.PauseReasonId);
			order.PauseReasonId = info.PauseReasonId;
			return new MobileApiResult();
		}
	}

	public MobileApiResult ResumeOrder(ResumeOrderInfo info)
	{
		lock (_lock)
		{
			var order = FindOrder(info.RepairOrderNumber);
			if (order?.PauseReasonId == null)
				return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "No paused order " + info.RepairOrderNumber);
			order.PauseReasonId = null;
			return new MobileApiResult();
		}
	}

	public MobileApiResult SetOrderPhase(SetPhaseRequest request)
	{
		lock (_lock)
		{
			var order = FindOrder(request.RepairOrderNumber);
			if (order == null)
				return Fail<MobileApiResult>(MobileApiErrorCode.NotFound, "No order " + request.RepairOrderNumber);
			if (_seed.Phases.All(p => p.Id != request.PhaseId))
				return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "No phase " + request.PhaseId);
			order.PhaseId = request.PhaseId;
			return new MobileApiResult();
		}
	}

	public MobileApiResult ContactUs(ContactUsInfo info)
	{
		if (string.IsNullOrWhiteSpace(info?.Message) && string.IsNullOrWhiteSpace(info?.Log))
			return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "Empty message");
		lock (_lock)
		{
			ContactMessages.Add(info);
		}
		return new MobileApiResult();
	}

	public MobileApiResult SetDevicePushNotificationKey(DevicePushNotificationKeyInfo info)
	{
		if (string.IsNullOrWhiteSpace(info?.DevicePushNotificationKey))
			return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "Empty key");
		DevicePushKey = info.DevicePushNotificationKey;
		return new MobileApiResult();
	}

	#endregion

	#region Web API

	public OrderTypeListResult GetOrderTypes()
	{
		return new OrderTypeListResult { OrderTypeList = _seed.OrderTypes };
	}

	public WarrantyHistoryResult GetWarranties(WarrantyRequest request)
	{
		var key = _seed.Warranties.Keys.FirstOrDefault(k => Same(k, request?.Vin));
		return new WarrantyHistoryResult { WarrantyList = key == null ? new List<WarrantyDto>() : _seed.Warranties[key] };
	}

	public CreateOrderResult CreateOrder(CreateOrderRequest request)
	{
		if (_seed.OrderTypes.All(t => t.Key != request?.OrderTypeKey))
			return Fail<CreateOrderResult>(MobileApiErrorCode.InvalidData, "Unknown order type " + request?.OrderTypeKey);
		lock (_lock)
		{
			var number = (_seed.Orders.Select(o => int.TryParse(o.OrderNumber, out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString(CultureInfo.InvariantCulture);
			_seed.Orders.Add(new OrderSeed
			{
				OrderNumber = number, AppointmentNumber = request.AppointmentNumber, FirstName = request.FirstName, LastName = request.LastName,
				MainPhone = request.MainPhone, MobilePhone = request.MobilePhone, Email = request.Email, Plates = request.Plates, Brand = request.Brand,
				Model = request.Model, Year = request.Year, Cone = request.Cone, Vin = request.Vin, Mileage = request.Mileage,
				OrderTypeKey = request.OrderTypeKey, OrderDate = request.OrderDate ?? DateTime.UtcNow, AdditionalNoteList = request.AdditionalNoteList
			});
			return new CreateOrderResult { OrderNumber = number };
		}
	}

	public OrderHistoryResult GetOrderHistory(OrderHistoryRequest request)
	{
		lock (_lock)
		{
			return new OrderHistoryResult
			{
				OrderList = _seed.Orders.Where(o => Same(o.Vin, request?.Vin)).Select(o => new OrderHistoryDto
				{
					OrderNumber = o.OrderNumber, FirstName = o.FirstName, LastName = o.LastName, MainPhone = o.MainPhone, MobilePhone = o.MobilePhone,
					Email = o.Email, Plates = o.Plates, Brand = o.Brand, Model = o.Model, Year = o.Year, DeliveryDate = o.DeliveryDate, ExternalOrderId = o.OrderNumber
				}).ToList()
			};
		}
	}

	public SearchAppointmentDetailListResponse SearchAppointments(DateTime from, DateTime to, string vin, string plate)
	{
		return new SearchAppointmentDetailListResponse
		{
			Appointments = _seed.Appointments.Where(a => Same(a.Vin, vin) || Same(a.Plates, plate)).Select(ToDto)
				.Where(a => a.Date >= from.ToUniversalTime() && a.Date <= to.ToUniversalTime()).ToList()
		};
	}

	public SearchCustomerResponse SearchCustomers(string vin, string plates, string mobile)
	{
		return new SearchCustomerResponse
		{
			Customers = _seed.Customers.Where(c => Same(c.Mobile, mobile) || c.Vehicles?.Any(v => Same(v.Vin, vin) || Same(v.Plates, plates)) == true).ToList()
		};
	}

	public VehicleInfoResponse GetVehicleInfo(VehicleInfoRequest request)
	{
		foreach (var customer in _seed.Customers)
		{
			var vehicle = customer.Vehicles?.FirstOrDefault(v => Same(v.Vin, request?.Vin) || Same(v.Plates, request?.Plates));
			if (vehicle != null)
			{
				return new VehicleInfoResponse
				{
					InfoDto = new ApiCustomerAndVehicleDto
					{
						CustomerId = customer.CustomerId.ToString(), FirstName = customer.FirstName, LastName = customer.LastName, Mobile = customer.Mobile,
						Landline = customer.Landline, Email = customer.Email, Make = vehicle.Make, Model = vehicle.Model,
						Year = int.TryParse(vehicle.Year, out var year) ? year : null, Plates = vehicle.Plates, Vin = vehicle.Vin
					}
				};
			}
		}
		return Fail<VehicleInfoResponse>(MobileApiErrorCode.NotFound, "No customer for this vehicle");
	}

	public OfferListResult GetOffers()
	{
		return new OfferListResult { OfferList = _seed.Offers };
	}

	public TowerStatusResponse GetTowerStatus(TowerStatusRequest request)
	{
		lock (_lock)
		{
			var order = _seed.Orders.LastOrDefault(o => Same(o.Cone, request?.TowerNumber) && o.DeliveryDate == null);
			return new TowerStatusResponse { IsAvailable = order == null, UsedByOrder = order?.OrderNumber };
		}
	}

	public GetLastRealTimeNotificationsResponse GetLastNotifications(int page, int limit)
	{
		lock (_lock)
		{
			var all = _seed.Notifications.OrderByDescending(n => n.SentAt).ToList();
			return new GetLastRealTimeNotificationsResponse
			{
				Total = all.Count,
				Notifications = all.Skip(Math.Max(page - 1, 0) * limit).Take(limit).ToList()
			};
		}
	}

	/// <summary>False for an unknown notification.</summary>
	public bool MarkNotificationAsRead(int id)
	{
		lock (_lock)
		{
			var notification = _seed.Notifications.FirstOrDefault(n => n.Id == id);
			if (notification != null)
				notification.IsRead = true;
			return notification != null;
		}
	}

	public void SetDevicePushKey(string key)
	{
		DevicePushKey = key;
	}

	public string GetVersion()
	{
		return _seed.Version;
	}

	/// <summary>
	/// Stand-in for the plate recognition service: the plate is the text of the JPEG's comment
	/// segment; an image without one gives no result.
	/// </summary>
	public PlaterecognizerData RecognizePlate(byte[] jpeg, string regions)
	{
		var plate = JpegComment.Read(jpeg)?.Trim();
		var results = new List<PlaterecognizerDataResult>();
		if (!string.IsNullOrEmpty(plate))
		{
			results.Add(new PlaterecognizerDataResult { Plate = plate, Region = new PlaterecognizerDataRegion { Code = regions } });
		}
		return new PlaterecognizerData { Results = results };
	}

	#endregion
}
