/*
 * Operation row keyed by a string Id; the indexed GroupId lets operations be listed per group.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table(nameof(JobOperation))]
    public class JobOperation : Entity
    {
        [PrimaryKey]
        public string Id { get; set; }

        [Indexed]
        public string GroupId { get; set; }
        public string Description { get; set; }
    }
}
