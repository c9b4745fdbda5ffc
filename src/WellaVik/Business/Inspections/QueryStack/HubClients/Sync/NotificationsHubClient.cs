/*
 * Turns each incoming real-time notification message into one delayed notification sync. The
 * public handler goes through the safe runner, which calls a private method that picks a random
 * delay and schedules a sync command on the message bus through the background runner. The
 * contents of the message are not read, so every message causes the same sync.
 */
using WellaVik.Business.DataAccess.Entities.Notifications;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.Other;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Infrastructure.PubSub;
using WellaVik.WcfClient.Dto.HubMessages.Notifications;
using OrmTest;
using System;

namespace WellaVik.Business.Inspections.QueryStack.HubClients.Sync
{
    public class NotificationsHubClient : INotificationsHubClient, IHubClient
    {
        private readonly ISafeRunner _safeRunner;
        private readonly IMessageBus _bus;
        private readonly ISerializer _serializer;
        private readonly IBackgroundThreadRunner _asyncInterop;

        private static SqliteRepository<Notification> _notificationRepository =
            new SqliteRepository<Notification>();

        private readonly Random _random;

        /// <summary>
        /// All four dependencies are required; a null argument throws ArgumentNullException before
        /// any field is set.
        /// </summary>
        public NotificationsHubClient(
            ISafeRunner safeRunner,
            IMessageBus bus,
            ISerializer serializer,
            IBackgroundThreadRunner asyncInterop)
        {
            if (safeRunner == null) throw new ArgumentNullException("safeRunner");
            if (bus == null) throw new ArgumentNullException("bus");
            if (serializer == null) throw new ArgumentNullException("serializer");
            if (asyncInterop == null) throw new ArgumentNullException("asyncInterop");

            _safeRunner = safeRunner;
            _bus = bus;
            _serializer = serializer;
            _asyncInterop = asyncInterop;

            _random = new Random();
        }

        public void HandleNotificationMessage(RealTimeNotificationPubnubMessage msg)
        {
            // The message is given to the safe runner as context only, since the wrapped method
            // takes no arguments.
            this._safeRunner.RunSafelly(
                TaskHelpers.WrapAsTaskFunc(HandleNotification),
                msg,
                target: "HandleNotificationMessage");
        }

        private void HandleNotification()
        {
            // process NEW incoming Real Time Notifications
            int waitTimeInMilis = _random.Next(10, 300);
            // Random.Next excludes its upper bound, so the sync command is sent after a delay from
            // 10 to 299 ms.
            _asyncInterop.ExecuteAfterDelay(() =>
            {
                this._bus.Run(new SyncNotificationsCommand());
            }, waitTimeInMilis, "HandleNotification");
        }
    }
}
