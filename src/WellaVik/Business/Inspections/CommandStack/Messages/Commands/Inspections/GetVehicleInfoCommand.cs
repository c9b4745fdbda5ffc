/*
 * Command carrying a vehicle search text and the VehicleInfoSearchProperty it is matched against.
 * It can be built empty and filled through the setters, or filled at once by the second
 * constructor.
 */
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public class GetVehicleInfoCommand : CommandBase
    {
        /// <summary>
        /// Leaves Query null and SearchProperty at the enum's zero value, for filling through the
        /// setters.
        /// </summary>
        public GetVehicleInfoCommand()
        {
        }

        public GetVehicleInfoCommand(string query, VehicleInfoSearchProperty property)
        {
            Query = query;
            SearchProperty = property;
        }

        public string Query { get; set; }
        public VehicleInfoSearchProperty SearchProperty { get; set; }
    }
}
