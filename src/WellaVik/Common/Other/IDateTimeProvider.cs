/*
 * Exposes current local time, UTC time and today's date as read-only properties.
 */
using System;

namespace WellaVik.Common.Other
{
    public interface IDateTimeProvider
    {
        DateTime Now { get; }
        DateTime NowUtc { get; }
        DateTime Today { get; }
    }
}
