/*
 * Maps an offer with a title, a description and an optional price.
 */
using SQLite;

namespace WellaVik.Business.DataAccess.Entities.Offers
{
    [Table("Offer")]
    public class Offer : OrmTest.SqliteEntityBase
    {
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Null means the offer has no price.
        /// </summary>
        public decimal? Price { get; set; }
    }
}
