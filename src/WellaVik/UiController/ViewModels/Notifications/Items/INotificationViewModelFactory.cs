/*
 * Declares a factory that builds notification item view models from NotificationDto objects,
 * exposes a settable parent NotificationsViewModel, and builds a whole item list from a DTO list
 * with an optional start date.
 */
using System;
using System.Collections.Generic;
using WellaVik.UiController.Interfaces;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Notifications.Items
{
    public interface INotificationViewModelFactory : IViewModelFactory<INotificationItemViewModel, NotificationDto>
    {
        NotificationsViewModel Parent { get; set; }

        IList<INotificationItemViewModel> CreateItemsCollection(IList<NotificationDto> dtoList, DateTime? startDate);
    }
}
