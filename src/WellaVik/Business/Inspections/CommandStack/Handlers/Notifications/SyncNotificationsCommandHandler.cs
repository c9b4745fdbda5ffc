/*
 * Pulls the server's latest notifications in pages of 100 and merges them into the local
 * Notification table by server id. Handle queues HandleSyncCommand on a background thread through
 * the safe runner. The loop gathers every page first, and Store then writes them in one database
 * operation. A row is inserted when new and saved again only when ApplyFromDto reports a change;
 * stored rows absent from the server are kept. The synced and indicator events are published in a
 * finally block, so they follow even when paging or storing throws.
 */
namespace WellaVik.Business.Inspections.CommandStack.Handlers.Notifications
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using WellaVik.Business.DataAccess.Entities.Notifications;
    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
    using WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications;
    using WellaVik.Business.Logic.Notifications;
    using WellaVik.Common.Interfaces;
    using WellaVik.DataContract.WebApi.RealTimeNotifications;
    using WellaVik.DataContract.WebApi.RealTimeNotifications.Dtos;
    using WellaVik.Infrastructure.Messaging;

    using OrmTest;

    /// <summary>
    /// Reads the server's notifications page by page and stores them by server id. The synced and
    /// indicator events follow every sync, also a failed one, so a waiting list stops refreshing.
    /// </summary>
    public class SyncNotificationsCommandHandler : IHandleMessage<SyncNotificationsCommand>
    {
        #region Constants and Fields

        /// <summary>
        /// Requested page size, and so the most any one page adds to the received list.
        /// </summary>
        private const int PageSize = 100;

        /// <summary>
        /// Static, so one repository instance is shared by every handler instance and by the static
        /// Store.
        /// </summary>
        private static SqliteRepository<Notification> _notificationRepository =
            new SqliteRepository<Notification>();

        private readonly IBackgroundThreadRunner _asyncInterop;

        private readonly IMessageBus _bus;

        private readonly ISafeRunner _safeRunner;

        private readonly IRealTimeNotificationsWebService _webService;

        #endregion

        #region Constructors and Destructors

        public SyncNotificationsCommandHandler(
            IRealTimeNotificationsWebService webService, ISafeRunner safeRunner, IBackgroundThreadRunner asyncInterop, IMessageBus bus)
        {
            if (webService == null) throw new ArgumentNullException("webService");
            if (safeRunner == null) throw new ArgumentNullException("safeRunner");
            if (asyncInterop == null) throw new ArgumentNullException("asyncInterop");
            if (bus == null) throw new ArgumentNullException("bus");

            this._webService = webService;
            this._safeRunner = safeRunner;
            this._asyncInterop = asyncInterop;
            this._bus = bus;
        }

        #endregion

        #region Methods

        private async Task HandleSyncCommand(SyncNotificationsCommand cmd)
        {
            try
            {
                var received = new List<RealTimeNotificationDto>();
                // Pages start at 1 with no upper bound; the loop ends on a null or empty page or
                // once the count received reaches the server's Total. With Total 230, pages 1, 2
                // and 3 bring 100, 100 and 30, and the loop stops at 230.
                for (int page = 1; ; page++)
                {
                    var response = await _webService.GetLast(page, PageSize);
                    if (response?.Notifications == null || response.Notifications.Count == 0)
                    {
                        break;
                    }

                    received.AddRange(response.Notifications);
                    // Total is read again from each page's response.
                    if (received.Count >= response.Total)
                    {
                        break;
                    }
                }

                // Nothing is stored until all pages are in, so an exception on any page stores
                // none of them.
                Store(received);
            }
            finally
            {
                // Runs also after an exception, before it propagates to the safe runner.
                _bus.Publish(new NotificationSyncedEvent());
                _bus.Publish(new NotificationsIndicatorUpdatedEvent());
            }
        }

        private static void Store(IList<RealTimeNotificationDto> received)
        {
            DbContext.RunDbOperation(() =>
            {
                // Loads all stored rows into a dictionary by ServerId; ToDictionary throws if two
                // stored rows share a ServerId.
                var stored = _notificationRepository.GetAll().ToDictionary(x => x.ServerId);
                foreach (var dto in received)
                {
                    Notification notification;
                    if (!stored.TryGetValue(dto.Id, out notification))
                    {
                        notification = dto.ToModel();
                        // Adding the new row to the dictionary makes a repeated id later in the
                        // same batch update that row instead of inserting a second one.
                        stored[dto.Id] = notification;
                        _notificationRepository.Save(notification);
                    }
                    else if (notification.ApplyFromDto(dto))
                    {
                        // Saved only when ApplyFromDto returns true, so unchanged rows cause no
                        // write.
                        _notificationRepository.Save(notification);
                    }
                }
            });
        }

        /// <summary>
        /// Returns once the work is queued; the two events mark the actual end of the sync.
        /// </summary>
        void IHandleMessage<SyncNotificationsCommand>.Handle(SyncNotificationsCommand msg)
        {
            this._asyncInterop.RunOnBackgroundThread(
                () =>
                    {
                        this._safeRunner.RunSafelly<SyncNotificationsCommand>(this.HandleSyncCommand, msg);
                    });
        }

        #endregion
    }
}
