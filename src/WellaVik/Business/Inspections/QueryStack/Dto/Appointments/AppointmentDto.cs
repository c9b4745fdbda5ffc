/*
 * Carries one appointment's summary fields in a serializable data-contract shape, with plain
 * get/set properties and no behavior.
 */
using System;
using System.Runtime.Serialization;

namespace WellaVik.Business.Inspections.QueryStack.Dto.Appointments;

/// <summary>
/// Every property carries DataMember, so all six are included when serialized.
/// </summary>
[DataContract]
internal class AppointmentDto
{
    [DataMember] public string Id { get; set; }

    [DataMember] public DateTime ArrivalDate { get; set; }

    [DataMember] public string VehicleName { get; set; }

    [DataMember] public string ClientName { get; set; }

    [DataMember] public string LicensePlates { get; set; }

    [DataMember] public string Status { get; set; }
}
