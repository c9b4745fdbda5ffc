/*
 * Parts and labor figures for an inspection item, found through the indexed InspectionItemId.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Other
{
    [Table("InspectionItemPartsInfo")]
    public class InspectionItemPartsInfo : SqliteEntityBase
    {
        [Indexed]
        public int InspectionItemId { get; set; }
        /// <summary>
        /// Each figure is nullable, so it stays NULL until set.
        /// </summary>
        public int? PartsQuantity { get; set; }
        public decimal? PartsPrice { get; set; }
        public decimal? LaborPrice { get; set; }
        public double? LaborTime { get; set; }
    }
}
