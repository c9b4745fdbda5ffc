/*
 * Event carrying a VehicleInfo and a RepairOrderByVin. It has only the implicit constructor, so
 * SearchProperty and both payloads are assigned through the setters.
 */
using WellaVik.DataContract.Api.Mobile.New;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo
{
    public class VehicleInfoFoundEvent : VehicleInfoEventBase
    {
        public OrmTest.VehicleInfo VehicleInfo { get; set; }
        public RepairOrderByVin RepairOrder { get; set; }
    }
}
