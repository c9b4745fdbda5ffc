/*
 * Reads the server notification of an inspection, and attaches one only if the inspection has none
 * yet.
 */
using OrmTest;
using System.Linq;

namespace WellaVik.Business.Logic
{
    public static class InspectionServerNotificationLogic
    {
        static SqliteRepository<InspectionServerNotification> _InspectionServerNotificationRepository =
            new SqliteRepository<InspectionServerNotification>();

        public static InspectionServerNotification GetForInspection(int inspectionId)
        {
            lock (DbContext.Locker)
                return DbContext.DB.Table<InspectionServerNotification>().Where(x => x.InspectionId == inspectionId).FirstOrDefault();
        }

        public static InspectionServerNotification SetToInspection(int inspectionId, string title, string description)
        {
            // The lookup and the possible insert both run inside a single RunDbOperation call. The
            // lookup itself also takes the DbContext lock.
            return DbContext.RunDbOperation(() =>
            {
                InspectionServerNotification notification = null;
                lock (DbContext.Locker)
                {
                    notification = DbContext.DB.Table<InspectionServerNotification>().
                        Where(x => x.InspectionId == inspectionId).
                        FirstOrDefault();
                }

                // Only a missing notification is created. If one already exists, it is returned
                // unchanged and the title and description passed in are ignored.
                if (notification == null)
                {
                    notification = _InspectionServerNotificationRepository.Create();
                    notification.InspectionId = inspectionId;
                    notification.Title = title;
                    notification.Description = description;

                    _InspectionServerNotificationRepository.Save(notification);
                }


                return notification;
            });
        }
    }
}
