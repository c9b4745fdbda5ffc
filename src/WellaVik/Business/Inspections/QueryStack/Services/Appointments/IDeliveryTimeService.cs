/*
 * Returns available delivery times; the date argument is nullable, so callers may omit it.
 */
using System;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Services.Appointments;

public interface IDeliveryTimeService
{
    IList<DateTime> GetAvailableDeliveryTimes(DateTime? date);
}
