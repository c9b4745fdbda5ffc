/*
 * Maps a job title together with an indexed sort position.
 */
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Other
{
    [Table("JobTitle")]
    public class JobTitle : OrmTest.SqliteEntityBase
    {
        public string Title { get; set; }

        [Indexed]
        public int OrderIndex { get; set; }
    }
}
