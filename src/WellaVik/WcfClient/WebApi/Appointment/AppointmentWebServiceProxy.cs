/*
 * Client proxy for the appointment search endpoint. Its one call posts the date window, the
 * optional VIN and plate and the app's MobileAppType as an anonymous object to a relative route,
 * and returns the typed response task.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Appointment;
using WellaVik.DataContract.WebApi.Appointment.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.Appointment
{
    /// <summary>
    /// Searches the appointments of a date window by VIN or plate.
    /// </summary>
    public class AppointmentWebServiceProxy : ApiWebProxyBase, IAppointmentWebService
    {
        public AppointmentWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        /// <summary>
        /// Null values for vin and plate are passed into the body unchanged, and no argument is
        /// checked here.
        /// </summary>
        public Task<SearchAppointmentDetailListResponse> SearchAppointmentDetailListByVinOrPlate(DateTime from, DateTime to, string vin = null, string plate = null)
        {
            return PostImplement<SearchAppointmentDetailListResponse>("vehicle-reception/appointment-search", new
            {
                From = from,
                To = to,
                Vin = vin,
                Plate = plate,
                _appInfo.MobileAppType
            });
        }
    }
}
