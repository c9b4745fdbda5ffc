/*
 * Event adding nothing to its base, so SearchProperty can be given only through its setter.
 */
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo
{
    public class VehicleInfoNotFoundInCmosEvent : VehicleInfoEventBase
    {
    }
}
