// Stand-in for the app's back-ends: the shape of seed.json, the data the server starts with.
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.DataContract.WebApi.Offers.Dto;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Dtos;
using WellaVik.DataContract.WebApi.Warranties.Dto;

namespace WellaVik.Stubs.Server;

public partial class Seed
{
	public string ApiVersion { get; set; }
	public string Version { get; set; }
	public ShopSeed Shop { get; set; }
	public List<OrderTypeDto> OrderTypes { get; set; } = new();
	public List<JobType> JobTypes { get; set; } = new();
	public List<NoteSeed> AdditionalNotes { get; set; } = new();
	public List<VehicleSeed> Vehicles { get; set; } = new();
	public List<ManufacturerTemplateSeed> ManufacturerTemplates { get; set; } = new();
	public List<NamedSeed> PauseReasons { get; set; } = new();
	public List<NamedSeed> Phases { get; set; } = new();
	public List<AppointmentSeed> Appointments { get; set; } = new();
	public Dictionary<string, List<WarrantyDto>> Warranties { get; set; } = new();
	public List<OrderSeed> Orders { get; set; } = new();
	public List<CustomerDto> Customers { get; set; } = new();
	public List<OfferDto> Offers { get; set; } = new();
	public List<RealTimeNotificationDto> Notifications { get; set; } = new();
}

public class ShopSeed
{
	public string Name { get; set; }
	public bool IsInactive { get; set; }
}

public class NamedSeed
{
	public int Id { get; set; }
	public string Name { get; set; }
}

/// <summary>Kind "mileage" or "plates" gives the matching comment subtype.</summary>
public class NoteSeed
{
	public string Kind { get; set; }
	public int Id { get; set; }
	public string Text { get; set; }
	public bool IsFillInBlank { get; set; }
}

/// <summary>VIN decoding: what the VIN says about the vehicle.</summary>
public class VehicleSeed
{
	public string Vin { get; set; }
	public string Make { get; set; }
	public string Model { get; set; }
	public int? Year { get; set; }
}

/// <summary>
/// The manufacturer's schedule for a VIN or KBA: either one template, or criteria the user picks
/// from, each naming its template.
/// </summary>
public class ManufacturerTemplateSeed
{
	public string Vin { get; set; }
	public string Kba { get; set; }
	public int? TemplateId { get; set; }
	public List<CriterionSeed> Criteria { get; set; } = new();
	public List<InspectionFormSystem> Systems { get; set; } = new();
}

public class CriterionSeed : NamedSeed
{
	public string Description { get; set; }
	public int TemplateId { get; set; }
}

/// <summary>An appointment day is today plus DayOffset (UTC); times are "HH:mm" UTC.</summary>
public class AppointmentSeed
{
	public string Id { get; set; }
	public string Number { get; set; }
	public int DayOffset { get; set; }
	public string Time { get; set; }
	public string PromiseTime { get; set; }
	public string Vin { get; set; }
	public string Plates { get; set; }
	public string ClientMobile { get; set; }
	public string ClientEmail { get; set; }
	public List<string> JobTypes { get; set; }
	public string Observations { get; set; }
}

public class OrderSeed
{
	public string OrderNumber { get; set; }
	public string AppointmentNumber { get; set; }
	public string FirstName { get; set; }
	public string LastName { get; set; }
	public string MainPhone { get; set; }
	public string MobilePhone { get; set; }
	public string Email { get; set; }
	public string Plates { get; set; }
	public string Brand { get; set; }
	public string Model { get; set; }
	public int? Year { get; set; }
	public string Cone { get; set; }
	public string Vin { get; set; }
	public int? Mileage { get; set; }
	public string OrderTypeKey { get; set; }
	public DateTime? OrderDate { get; set; }
	public DateTime? DeliveryDate { get; set; }
	public List<string> AdditionalNoteList { get; set; }
	public int? PauseReasonId { get; set; }
	public int? PhaseId { get; set; }
}
