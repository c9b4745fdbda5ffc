/*
 * Builds the delivery slots for one day at 30-minute steps, from midnight of that day through
 * midnight of the next. Slots earlier than the provider's current time are dropped.
 */
using WellaVik.Common.Other;
using System;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Services.Appointments
{
    public class DeliveryTimeService : IDeliveryTimeService
    {
        private readonly IDateTimeProvider _dateTimeProvider;

        public DeliveryTimeService(IDateTimeProvider dateTimeProvider)
        {
            if (dateTimeProvider == null) throw new ArgumentNullException("dateTimeProvider");
            _dateTimeProvider = dateTimeProvider;
        }

        public IList<DateTime> GetAvailableDeliveryTimes(DateTime? date) // date optional, default today (in this case)
        {
            IList<DateTime> deliveryTimes = new List<DateTime>();
            DateTime now = _dateTimeProvider.Now;

            // The time part of a given date is dropped, so every day starts at 00:00.
            var baseDate = date.HasValue ? date.Value.Date : _dateTimeProvider.Today;

            var nextDay = baseDate.AddDays(1);

            // The bound is inclusive. For a future day this gives 49 slots. With now at 10:10 on
            // that day, it gives 28 slots, from 10:30 to 00:00. For a past day it gives an empty
            // list.
            for (DateTime dt = baseDate; dt <= nextDay; dt = dt.AddMinutes(30))
            {
                if (dt >= now)
                {
                    deliveryTimes.Add(dt);
                }
            }

            return deliveryTimes;
        }
    }
}
