/*
 * Abstract base for vehicle lookup events that records which VehicleInfoSearchProperty was used.
 * The protected parameterless constructor leaves that value at the enum's zero value until it is
 * set.
 */
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo
{
    public abstract class VehicleInfoEventBase : EventBase
    {
        protected VehicleInfoEventBase()
        {
        }

        protected VehicleInfoEventBase(VehicleInfoSearchProperty searchProperty)
        {
            SearchProperty = searchProperty;
        }

        public VehicleInfoSearchProperty SearchProperty { get; set; }
    }
}
