/*
 * Records when a job hierarchy was last refreshed for a vehicle VIN and inspection item type, plus
 * the status of that refresh.
 */
using OrmTest;
using SQLite;
using System;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table("JobsHierarchy")]
    public class JobsHierarchy : SqliteEntityBase
    {
        [Indexed]
        public string InspectionItemTypeName { get; set; }

        [Indexed]
        public string Vin { get; set; }
        public DateTime LastRefreshedAt { get; set; }
        public GroupListResultStatusCode Status { get; set; }
    }
}
