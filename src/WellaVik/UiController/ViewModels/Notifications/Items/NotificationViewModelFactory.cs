using System;
using System.Collections.Generic;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Notifications.Items
{
	/// <summary>
	/// Rows of the notifications list: a row by notification type, and a day header before the
	/// first notification of each day (the list comes newest first). One factory a list, because
	/// the rows get its Parent.
	/// </summary>
	public class NotificationViewModelFactory : INotificationViewModelFactory
	{
		private readonly ICommandFactory _CommandFactory;
		private readonly IMessageBus _Bus;
		private readonly IApp _App;

		public NotificationViewModelFactory(ICommandFactory commandFactory, IMessageBus bus, IApp app)
		{
			_CommandFactory = commandFactory ?? throw new ArgumentNullException(nameof(commandFactory));
			_Bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_App = app;
		}

		public NotificationsViewModel Parent { get; set; }

		public INotificationItemViewModel Create(NotificationDto dto, int index)
		{
			if (dto.Type == RealTimeNotificationType.Order)
				return new OrderNotificationItemViewModel(dto, _CommandFactory, _Bus, Parent, _App);

			return new AppointnentNotificiationItemViewModel(dto, _CommandFactory, _Bus, Parent);
		}

		public IList<INotificationItemViewModel> CreateItemsCollection(IList<NotificationDto> dtoList)
		{
			return CreateItemsCollection(dtoList, null);
		}

		/// <summary>
		/// startDate is the day already headed above these rows (a following page), if any.
		/// </summary>
		public IList<INotificationItemViewModel> CreateItemsCollection(IList<NotificationDto> dtoList, DateTime? startDate)
		{
			var result = new List<INotificationItemViewModel>();
			var day = startDate?.Date;
			for (int i = 0; i < dtoList.Count; i++)
			{
				if (dtoList[i].SentAt.Date != day)
				{
					day = dtoList[i].SentAt.Date;
					result.Add(new DayHeaderViewModel(day.Value));
				}

				result.Add(Create(dtoList[i], i));
			}

			return result;
		}
	}
}
