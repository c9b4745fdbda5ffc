/*
 * Defines the contract for a notification list item, combining the shared item, caption, argument,
 * lifecycle and destroy interfaces with a read-only date.
 */
using System;
using System.ComponentModel;
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Interfaces;

namespace WellaVik.UiController.ViewModels.Notifications.Items;

public interface INotificationItemViewModel : IDefaultItemModel, IHaveCaption, IViewModel, INotifyPropertyChanged, IHaveArg,
    IHaveLifecycle, IDestroyable
{
    public DateTime Date { get; }
}
