/*
 * Records a job selected for an inspection item as a SQLite row, keeping the job's description and
 * when it was selected.
 */
using OrmTest;
using SQLite;
using System;

namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates
{
    [Table(nameof(InspectionItemJob))]
    public class InspectionItemJob : SqliteEntityBase
    {
        [Indexed]
        public int InspectionItemId { get; set; }
        [Indexed]
        public string SelectedJobId { get; set; }
        public string JobDescription { get; set; }
        /// <summary>
        /// Upload state of this selection.
        /// </summary>
        public InspectionSubnodeStatus UploadStatus { get; set; }
        public DateTime SelectedAt { get; set; }
    }
}
