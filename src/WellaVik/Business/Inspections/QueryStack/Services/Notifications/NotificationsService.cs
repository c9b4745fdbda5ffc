/*
 * Answers list and badge queries over the stored Notification rows. Every read takes
 * DbContext.Locker, and each count passes its predicate through one helper.
 */
using System.Linq.Expressions;
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Notifications;
using WellaVik.Business.Logic.Notifications;
using WellaVik.Common.Interfaces;

namespace WellaVik.Business.Inspections.QueryStack.Services.Notifications;

/// <summary>
/// Reads the notifications stored by the sync, newest first. The indicator shows unread
/// notifications that the list has not shown yet (not seen).
/// </summary>
public class NotificationsService : INotificationsService
{
    private readonly ISerializer _serializer;

    public NotificationsService(ISerializer serializer)
    {
        _serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
    }

    public Task<List<NotificationDto>> GetNotifications()
    {
        List<Notification> notifications;
        lock (DbContext.Locker)
        {
            notifications = DbContext.DB.Table<Notification>().OrderByDescending(x => x.SentAt).ToList();
        }

        // The lock is released before ToDto runs, so the mapping, which uses the serializer,
        // happens outside the database lock.
        return Task.FromResult(notifications.Select(x => x.ToDto(_serializer)).ToList());
    }

    public int GetNotificationCount()
    {
        return Count(x => true);
    }

    public int GetUnreadNotificationCount()
    {
        return Count(x => !x.IsRead);
    }

    public bool CheckUnreadNotifications()
    {
        // With 5 rows, 2 of them unread and one of those 2 already seen, the counts are 5 and 2,
        // and this returns true.
        return Count(x => !x.IsRead && !x.WasSeen) > 0;
    }

    /// <summary>
    /// Takes an expression rather than a delegate so the ORM's Where can turn the filter into the
    /// query.
    /// </summary>
    private static int Count(Expression<Func<Notification, bool>> predicate)
    {
        lock (DbContext.Locker)
        {
            return DbContext.DB.Table<Notification>().Where(predicate).Count();
        }
    }
}
