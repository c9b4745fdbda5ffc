/*
 * Queries appointments over a date range or for today, fetches details and job types, and exposes
 * flags for list and details loading.
 */
using WellaVik.DataContract.Api.New;
using RepairLibrary.DataContract.API.Mobile.New;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services;

public interface IAppointmentsQueryService
{
    bool IsAppointmentsListLoading { get; }
    bool IsAppointmentsDetailsLoading { get; }
    GetAppointmentListResult GetAppointments(DateTime dateFrom, DateTime dateTo);
    GetAppointmentListResult GetAppointmentsToday();
    GetAppointmentDetailsResult GetAppointmentsDetails(GetAppointmentDetailsInfo appointmentsDetailsInfo);

    List<JobType> GetJobTypes();

    /// <summary>
    /// The by-plate and by-VIN lookups are the only asynchronous members; the rest return
    /// synchronously.
    /// </summary>
    Task<AppointmentDetailed> GetAppointmentsDetailTodayByPlate(string plate);

    Task<AppointmentDetailed> GetAppointmentsDetailTodayByVin(string vin);
}
