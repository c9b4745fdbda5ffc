/*
 * Job group row keyed by a string Id; the HierarchyId index lets groups be fetched per hierarchy.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table(nameof(JobGroup))]
    public class JobGroup : Entity
    {
        [PrimaryKey]
        public string Id { get; set; }

        [Indexed]
        public int HierarchyId { get; set; }

        public string Description { get; set; }
    }
}
