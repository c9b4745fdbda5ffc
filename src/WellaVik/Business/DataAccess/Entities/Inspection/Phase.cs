/*
 * Maps a named, ordered phase to the Phase table.
 */
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Inspection
{
    [Table("Phase")]
    public class Phase : OrmTest.Entity
    {
        /// <summary>
        /// Has no auto-increment, so callers must supply unique ids.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }

        [Indexed]
        public int Index { get; set; }
    }
}
