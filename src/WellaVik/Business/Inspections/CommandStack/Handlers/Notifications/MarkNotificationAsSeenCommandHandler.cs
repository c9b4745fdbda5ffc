/*
 * Sets WasSeen on every stored notification that lacks it, off the calling thread. Handle queues
 * the work on a background thread and runs it through the safe runner. The update is a single SQL
 * statement under the database lock, and the indicator event is published only if at least one row
 * changed. The command's contents are not read.
 */
namespace WellaVik.Business.Inspections.CommandStack.Handlers.Notifications
{
    using System;
    using System.Threading.Tasks;

    using WellaVik.Business.DataAccess.Entities.Notifications;
    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
    using WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications;
    using WellaVik.Common.Helpers;
    using WellaVik.Common.Interfaces;
    using WellaVik.Infrastructure.Messaging;

    using OrmTest;

    /// <summary>
    /// Marks every stored notification as seen (the list has shown it); the indicator event
    /// follows only when one changed.
    /// </summary>
    public class MarkNotificationAsSeenCommandHandler : IHandleMessage<MarkNotificationAsSeenCommand>
    {
        #region Fields

        /// <summary>
        /// Runs the work off the caller's thread, so Handle returns before the update happens.
        /// </summary>
        private readonly IBackgroundThreadRunner _asyncInterop;

        private readonly IMessageBus _bus;

        private readonly ISafeRunner _safeRunner;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Each dependency is required; a null one throws ArgumentNullException naming the
        /// parameter.
        /// </summary>
        public MarkNotificationAsSeenCommandHandler(ISafeRunner safeRunner, IBackgroundThreadRunner asyncInterop, IMessageBus bus)
        {
            if (safeRunner == null) throw new ArgumentNullException("safeRunner");
            if (asyncInterop == null) throw new ArgumentNullException("asyncInterop");
            if (bus == null) throw new ArgumentNullException("bus");

            this._safeRunner = safeRunner;
            this._asyncInterop = asyncInterop;
            this._bus = bus;
        }

        #endregion

        #region Methods

        private Task HandleMarkAsSeenCommand(MarkNotificationAsSeenCommand cmd)
        {
            int changed;
            lock (DbContext.Locker)
            {
                // The UPDATE flips only rows that are still false, and Execute returns how many
                // changed; 3 unseen of 10 gives 3, and an immediate second run gives 0.
                changed = DbContext.DB.Execute("UPDATE Notification SET WasSeen = ? WHERE WasSeen = ?", true, false);
            }

            // A command with nothing left unseen publishes nothing.
            if (changed > 0)
            {
                _bus.Publish(new NotificationsIndicatorUpdatedEvent());
            }

            // The work runs synchronously; the completed task only fits the Task-returning
            // delegate passed to RunSafelly.
            return TaskHelpers.CompletedTask;
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through
        /// IHandleMessage&lt;MarkNotificationAsSeenCommand&gt;.
        /// </summary>
        void IHandleMessage<MarkNotificationAsSeenCommand>.Handle(MarkNotificationAsSeenCommand msg)
        {
            this._asyncInterop.RunOnBackgroundThread(
                () =>
                    {
                        this._safeRunner.RunSafelly<MarkNotificationAsSeenCommand>(this.HandleMarkAsSeenCommand, msg);
                    });
        }

        #endregion
    }
}
