/*
 * Marks one locally stored notification as read, first on the server and then locally. The
 * explicit Handle implementation hands the work to IBackgroundThreadRunner and wraps it in
 * ISafeRunner, which is given HandleMarkAsReadCommand and the command. That method loads the
 * notification from a SQLite repository, asks the web service to mark it by its server id, and
 * sets the local flag only after the server call returns a value.
 */
namespace WellaVik.Business.Inspections.CommandStack.Handlers.Notifications
{
    using System;
    using System.Threading.Tasks;

    using WellaVik.Business.DataAccess.Entities.Notifications;
    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
    using WellaVik.Common.Interfaces;
    using WellaVik.Common.Logging;
    using WellaVik.DataContract.WebApi.RealTimeNotifications;
    using WellaVik.Infrastructure.Messaging;

    using OrmTest;

    public class MarkNotificationAsReadCommandHandler : IHandleMessage<MarkNotificationAsReadCommand>
    {
        #region Static Fields

        /// <summary>
        /// Static, so every handler instance shares this one repository.
        /// </summary>
        private static SqliteRepository<Notification> _notificationRepository =
            new SqliteRepository<Notification>();

        #endregion

        #region Fields

        private readonly IBackgroundThreadRunner _asyncInterop;

        private readonly ISafeRunner _safeRunner;

        private readonly IRealTimeNotificationsWebService _webService;

        #endregion

        #region Constructors and Destructors

        public MarkNotificationAsReadCommandHandler(
            IRealTimeNotificationsWebService webService, ISafeRunner safeRunner, IBackgroundThreadRunner asyncInterop)
        {
            // All three dependencies are required, and construction fails at once on any null.
            if (webService == null) throw new ArgumentNullException("webService");
            if (safeRunner == null) throw new ArgumentNullException("safeRunner");
            if (asyncInterop == null) throw new ArgumentNullException("asyncInterop");

            this._webService = webService;
            this._safeRunner = safeRunner;
            this._asyncInterop = asyncInterop;
        }

        #endregion

        #region Methods

        private async Task HandleMarkAsReadCommand(MarkNotificationAsReadCommand cmd)
        {
            var notif = _notificationRepository.GetById(cmd.NotificationId);

            // A missing notification, or one already marked read, needs no server call.
            if (notif == null || notif.IsRead)
            {
                return;
            }

            // The server identifies the notification by ServerId, not by the local id carried in
            // the command.
            var remoteReturn = await _webService.MarkAsRead(notif.ServerId);

            // A null reply counts as no confirmation, so the local record stays unread and a later
            // command for it will call the server again.
            if (remoteReturn == null)
            {
                return;
            }

            notif.IsRead = true;
            _notificationRepository.Save(notif);
        }

        void IHandleMessage<MarkNotificationAsReadCommand>.Handle(MarkNotificationAsReadCommand msg)
        {
            // Handle only does the hand-off; the notification is read and saved inside the
            // background work.
            this._asyncInterop.RunOnBackgroundThread(
                () =>
                    {
                        this._safeRunner.RunSafelly<MarkNotificationAsReadCommand>(
                            this.HandleMarkAsReadCommand, msg);
                    });
        }

        #endregion
    }
}
