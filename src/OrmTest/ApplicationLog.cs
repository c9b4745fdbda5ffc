/*
 * Maps each row of the SQLite table ApplicationLog to an object, with length caps on its string
 * columns set by MaxLength.
 */
using System;
using SQLite;

namespace OrmTest
{
    [Table("ApplicationLog")]
    public class ApplicationLog : SqliteEntityBase
    {
        public DateTime TimeStamp { get; set; }

        [MaxLength(10)]
        public string Level { get; set; }

        [MaxLength(2000)]
        public string Logger { get; set; }

        [MaxLength(2000)]
        public string Message { get; set; }

        [MaxLength(65536)]
        public string ExceptionInfo { get; set; }
    }
}
