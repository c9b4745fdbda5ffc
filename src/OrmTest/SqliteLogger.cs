/*
 * Stores each log text the base logger produces as a row of the ApplicationLog table in the shared
 * log database.
 */
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.Other;
using WellaVik.Common.Utilities;

namespace OrmTest
{
    public class SqliteLogger : P2cTextLoggerBase
    {
        public SqliteLogger(ISerializer serializer, IDateTimeProvider dateTimeProvider, IBackgroundThreadRunner backgroundThreadRunner) : base(serializer, dateTimeProvider, backgroundThreadRunner)
        {
        }

        protected override void WriteLog(string log)
        {
            lock (DbContext.LogDB)
            {                
                // The whole text goes into Message, stamped with the UTC time of writing; Level,
                // Logger and ExceptionInfo are left empty.
                DbContext.LogDB.Execute("INSERT INTO ApplicationLog (TimeStamp, Level, Logger, Message, ExceptionInfo) VALUES (?, ?, ?, ?, ?)", SystemUtilities.UtcNow, string.Empty, string.Empty, log, string.Empty);
            }
        }
    }
}
