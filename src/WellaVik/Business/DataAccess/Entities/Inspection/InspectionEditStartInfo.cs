/*
 * Stores, per inspection, when editing started, a server token and recording dates; every value is
 * nullable, so unset fields stay null.
 */
using SQLite;
using System;

namespace WellaVik.Business.DataAccess.Entities.Inspection
{
    public class InspectionEditStartInfo : OrmTest.SqliteEntityBase
    {
        /// <summary>
        /// Indexed so that rows can be found by inspection id without scanning the table.
        /// </summary>
        [Indexed]
        public int InspectionId { get; set; }

        public DateTime? EditStartedDtm { get; set; }
        public int? ServerToken { get; set; }
        public DateTime? AddFirstItemDateTime { get; set; }
        public DateTime? RecordingStartDate { get; set; }
        public DateTime? RecordingEndDate { get; set; }
    }
}
