/*
 * Catalog job row keyed by a string Id and linked to its variant through the indexed JobVariantId.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table(nameof(Estimates.Job))]
    public class Job : Entity
    {
        [PrimaryKey]
        public string Id { get; set; }

        [Indexed]
        public string JobVariantId { get; set; }

        public string Description { get; set; }
    }
}
