/*
 * Local SQLite row of one real-time notification; the sync handler matches stored rows to server
 * data by ServerId.
 */
using System;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;

namespace WellaVik.Business.DataAccess.Entities.Notifications
{
    public class Notification : OrmTest.SqliteEntityBase
    {
        public int ServerId { get; set; }
        public RealTimeNotificationType Type { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// JSON of the notification's arguments.
        /// </summary>
        public string Args { get; set; }
        public bool IsRead { get; set; }
        /// <summary>
        /// The mark-as-seen handler sets this on every row at once with a single UPDATE.
        /// </summary>
        public bool WasSeen { get; set; }
        public DateTime SentAt { get; set; }
    }
}
