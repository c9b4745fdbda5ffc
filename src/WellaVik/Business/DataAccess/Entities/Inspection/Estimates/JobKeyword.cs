/*
 * Table holding keyword strings; it declares no key of its own.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table(nameof(JobKeyword))]
    public class JobKeyword : SqliteEntityBase
    {
        public string Keyword { get; set; }
    }
}
