/*
 * Async appointment search over a date range; vin and plate default to null, so a caller can omit
 * either one.
 */
using System;
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.Appointment.Dto;

namespace WellaVik.DataContract.WebApi.Appointment
{
    public interface IAppointmentWebService
    {
        Task<SearchAppointmentDetailListResponse> SearchAppointmentDetailListByVinOrPlate(DateTime from
            , DateTime to, string vin = null, string plate = null);
    }
}
