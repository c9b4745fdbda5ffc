/*
 * Wraps the mobile service client to fetch appointments, appointment details and job types,
 * creating a new client for each call. Both list methods pass their result through
 * FixAppointments, which converts each appointment date in place with
 * TimeZoneHelper.ConvertUtcToLocal and then sorts the list by that date. The details call converts
 * only the promise date.
 */
using System;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Business.Logic.Appointments
{
    public static class AppointmentsLogic
    {
        public static GetAppointmentListResult GetAppointmentsList(GetAppointmentListInfo getAppointmentListInfo)
        {
            var client = new OrmTest.CM4LibraryMobileClient();
            var res = client.GetAppointments(getAppointmentListInfo);
            FixAppointments(res);
            return res;
        }

        public static GetAppointmentListResult GetAppointmentsToday()
        {
            var reqInfo = new GetAppointmentListInfo();
            // ToUniversalTime reads a Local or Unspecified value as local time, so midnight at
            // UTC+2 becomes 22:00 of the previous day in UTC.
            var todayDate = OrmTest.SystemUtilities.Now.Date;
            var todayDateInUTC = todayDate.ToUniversalTime();
            reqInfo.DateFrom = todayDateInUTC;
            // The range is a fixed 24 hours, so on a daylight-saving change day it does not match
            // the local day.
            reqInfo.DateTo = todayDateInUTC.AddDays(1);

            var client = new OrmTest.CM4LibraryMobileClient();
            var res = client.GetAppointments(reqInfo);
            FixAppointments(res);
            return res;
        }

        private static void FixAppointments(GetAppointmentListResult res)
        {
            // A null result or a null list is returned unchanged.
            if (res?.Appointments == null)
                return;

            foreach (var a in res.Appointments)
            {
                a.Date = WellaVik.Common.Helpers.TimeZoneHelper.ConvertUtcToLocal(a.Date);
            }

            // List.Sort is not stable, so appointments with equal dates may change order.
            res.Appointments.Sort((x, y) => DateTime.Compare(x.Date, y.Date));
        }

        public static WellaVik.DataContract.Api.New.GetJobTypeListResult GetJobTypes()
        {
            var client = new OrmTest.CM4LibraryMobileClient();
            return client.GetJobTypeList();
        }

        public static GetAppointmentDetailsResult GetAppointmentsDetails(GetAppointmentDetailsInfo getAppointmentDetaisListInfo)
        {
            var client = new OrmTest.CM4LibraryMobileClient();
            var res = client.GetAppointmentsDetails(getAppointmentDetaisListInfo);
            // Only a promise date that is present is converted.
            if (res != null && res.Appointment?.PromiseDate != null)
            {
                res.Appointment.PromiseDate = WellaVik.Common.Helpers.TimeZoneHelper.ConvertUtcToLocal(res.Appointment.PromiseDate.Value);  
            }
            return res;
        }
    }
}
