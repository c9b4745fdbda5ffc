/*
 * Answers appointment queries for the app. Lists, today's appointments, details and job types are
 * passed straight to AppointmentsLogic. The today-by-plate and today-by-VIN lookups instead search
 * through the injected web service. They turn the returned UTC dates into local time and return
 * the appointment with the latest promise date. They log any failure as a warning and return null
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WellaVik.Business.Logic.Appointments;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.Appointment;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Business.Inspections.QueryStack.Services
{
    public class AppointmentsQueryService : IAppointmentsQueryService
    {
        private readonly IAppointmentWebService _appointmentWebService;

        public bool IsAppointmentsListLoading { get; }
        public bool IsAppointmentsDetailsLoading { get; }
        
        public AppointmentsQueryService(IAppointmentWebService appointmentWebService)
        {
            // The web service is needed only by the two today-by-plate and today-by-VIN lookups,
            // but the constructor rejects a null one up front.
            _appointmentWebService = appointmentWebService ?? throw new ArgumentNullException("appointmentWebService");
        }

        public GetAppointmentListResult GetAppointments(DateTime dateFrom, DateTime dateTo)
        {
            // Both bounds are converted to UTC before the query, and ToUniversalTime treats values
            // of Unspecified kind as local time.
            var result = AppointmentsLogic.GetAppointmentsList(new GetAppointmentListInfo { DateFrom = dateFrom.ToUniversalTime(), DateTo = dateTo.ToUniversalTime() });
            return result;
        }
        
        public GetAppointmentListResult GetAppointmentsToday()
        {
            return AppointmentsLogic.GetAppointmentsToday();
        }

        public GetAppointmentDetailsResult GetAppointmentsDetails(GetAppointmentDetailsInfo appointmentsDetailsInfo)
        {
            return AppointmentsLogic.GetAppointmentsDetails(appointmentsDetailsInfo);
        }

        public List<JobType> GetJobTypes()
        {
            // A null result or a null JobTypes list becomes an empty list, so callers never
            // receive null.
            return AppointmentsLogic.GetJobTypes()?.JobTypes ?? new List<JobType>();
        }

        public async Task<AppointmentDetailed> GetAppointmentsDetailTodayByPlate(string plate)
        {
            try
            {
                // The window starts one minute after UTC midnight today and lasts 24 hours. For
                // example, at 14:20 UTC it runs from 00:01 today to 00:01 tomorrow.
                var dateFrom = SystemUtilities.UtcNow.Date + TimeSpan.FromMinutes(1);
                var dateTo = dateFrom + TimeSpan.FromDays(1);
                
                var response = await _appointmentWebService.SearchAppointmentDetailListByVinOrPlate(dateFrom, dateTo, null, plate);
                List<AppointmentDetailed> appointmentDetailedList = response.Appointments;
                FixAppointments(appointmentDetailedList);
                // Returns the appointment with the latest PromiseDate, or null for an empty list.
                // A null list gets past FixAppointments, but OrderBy then throws, and the catch
                // below turns that into null.
                return appointmentDetailedList.OrderBy(x=>x.PromiseDate).LastOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.WarnException(ex);
                return null;
            }
        }
        
        public async Task<AppointmentDetailed> GetAppointmentsDetailTodayByVin(string vin)
        {
            try
            {
                var dateFrom = SystemUtilities.UtcNow.Date + TimeSpan.FromMinutes(1);
                var dateTo = dateFrom + TimeSpan.FromDays(1);

                var response = await _appointmentWebService.SearchAppointmentDetailListByVinOrPlate(dateFrom, dateTo, vin, null);
                List<AppointmentDetailed> appointmentDetailedList = response.Appointments;
                FixAppointments(appointmentDetailedList);
                // Same search as the plate lookup, except that the VIN is passed and the plate is
                // left null.
                return appointmentDetailedList.OrderBy(x => x.PromiseDate).LastOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.WarnException(ex);
                return null;
            }
        }

        /// <summary>
        /// Overwrites Date and PromiseDate in place with their local-time values, so the caller's
        /// list objects change. A null list is ignored.
        /// </summary>
        private static void FixAppointments(List<AppointmentDetailed> appointmentDetailedList)
        {
            if (appointmentDetailedList == null)
            {
                return;
            }

            foreach (var appointment in appointmentDetailedList)
            {
                appointment.Date = TimeZoneHelper.ConvertUtcToLocal(appointment.Date);
                appointment.PromiseDate = TimeZoneHelper.ConvertUtcToLocal(appointment.PromiseDate);
            }
        }
    }
}
