/*
 * Vehicle model names per make; VehicleMakeId is indexed and the name column is declared with a
 * 200-character limit.
 */
using OrmTest;
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Other
{
    [Table("VehicleModel")]
    public class VehicleModel : SqliteEntityBase
    {
        [Indexed]
        public int VehicleMakeId { get; set; }
        [MaxLength(200)]
        public string VehicleModelName { get; set; }
    }
}
