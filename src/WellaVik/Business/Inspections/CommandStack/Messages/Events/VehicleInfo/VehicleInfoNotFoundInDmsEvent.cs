/*
 * Event with no data of its own. It is built either empty or with a search property, which its
 * second constructor forwards to VehicleInfoEventBase.
 */
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo
{
    public class VehicleInfoNotFoundInDmsEvent : VehicleInfoEventBase
    {
        public VehicleInfoNotFoundInDmsEvent()
        {
        }

        public VehicleInfoNotFoundInDmsEvent(VehicleInfoSearchProperty searchProperty):base(searchProperty)
        {
        }
    }
}
