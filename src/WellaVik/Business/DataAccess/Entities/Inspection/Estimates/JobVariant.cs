/*
 * Variant row keyed by a string Id; the indexed OperationId lets variants be listed per operation.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table(nameof(JobVariant))]
    public class JobVariant : Entity
    {
        [PrimaryKey]
        public string Id { get; set; }

        [Indexed]
        public string OperationId { get; set; }
        public string Description { get; set; }
    }
}
