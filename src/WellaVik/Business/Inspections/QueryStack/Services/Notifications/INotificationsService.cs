/*
 * Loads notifications asynchronously and exposes synchronous counts of all and unread
 * notifications, plus a boolean unread check.
 */
using OrmTest;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services.Notifications;

public interface INotificationsService
{
    Task<List<NotificationDto>> GetNotifications();
    int GetNotificationCount();
    int GetUnreadNotificationCount();
    bool CheckUnreadNotifications();
}
