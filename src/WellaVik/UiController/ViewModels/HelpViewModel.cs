/*
 * Backs the Help screen with three bindable values: an unread-notifications flag, a CMOS version
 * label and an app version label. Showing the screen runs the load step. That step reads the flag
 * from the notifications service and builds both labels from app state and a feedback helper
 * resolved from the container. It may also queue a version sync on a background thread. Bus events
 * for notification changes and finished data refreshes are both routed to the same base refresh
 * method on the UI thread.
 */
using System;
using System.Threading.Tasks;
using OrmTest;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications;
using WellaVik.Business.Inspections.QueryStack.Services.Notifications;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.Common.Interfaces;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.ViewModels.Base.New;

namespace WellaVik.UiController.ViewModels
{
    /// <summary>
    /// Model class for the Help screen.
    /// </summary>
    public class HelpViewModel : NewViewModelBase, 
        IHandleMessage<NotificationsIndicatorUpdatedEvent>,
        IHandleMessage<DataRefreshEndedEvent>
    {
        private string _appVersion;
        private bool _hasUnreadNotifications;
        private string _cmosVersion;
        private readonly INotificationsService _notificationsService;
        private readonly IMessageBus _bus;

        /// <summary>
        /// Constructs an instance of this model
        /// </summary>
        public HelpViewModel(INotificationsService notificationsService, IMessageBus bus) : base(false, null, null)
        {
            // Both dependencies are checked before the subscriptions below, so a null bus fails
            // here with an ArgumentNullException rather than inside Subscribe.
            _notificationsService = notificationsService ?? throw new ArgumentNullException(nameof(notificationsService));
            _bus = bus ?? throw new ArgumentNullException(nameof(bus));

            // The instance itself is the handler, so the bus delivers both event types to the
            // explicit interface implementations at the end of the class.
            _bus.Subscribe<NotificationsIndicatorUpdatedEvent>(this);
            _bus.Subscribe<DataRefreshEndedEvent>(this);
        }

        /// <summary>
        /// The current user's app version.
        /// </summary>
        public string AppVersion
        {
            get { return _appVersion; }
            private set { SetProperty(ref _appVersion, value); }
        }

        /// <summary>
        /// Indicates whether there are any unread notifications
        /// </summary>
        public bool HasUnreadNotifications
        {
            get { return _hasUnreadNotifications; }
            private set { SetProperty(ref _hasUnreadNotifications, value); }
        }

        /// <summary>
        /// Indicates the current CMOS Version
        /// </summary>
        public string CmosVersion
        {
            get { return _cmosVersion; }
            private set { SetProperty(ref _cmosVersion, value); }
        }
        
        /// <summary>
        /// The base OnShow runs first, then the await resumes once LoadData has finished.
        /// </summary>
        public override async void OnShow()
        {
            base.OnShow();

            await LoadData();
        }

        protected override Task LoadDataImplement()
        {
            HasUnreadNotifications = _notificationsService.CheckUnreadNotifications();

            // When no version string is known yet, a sync command is sent to the bus off the UI
            // thread. The label below is built without waiting for it, so this load shows the
            // fallback text in that case.
            if (string.IsNullOrEmpty(AppStateLogic.Instance.VersionString))
            {
                RunOnBackgroundThread(() => { _bus.Run(new SyncCmosVersionCommand()); });
            }

            // A null version string falls back to a fixed literal, giving the label "CMOS v3.3.2".
            CmosVersion = "CMOS v" + (AppStateLogic.Instance.VersionString ?? "3.3.2");

            var userFeedbackHelper = IocHelper.Get<IUserFeedbackHelper>();
            // The label format comes from the message constants and is filled with the application
            // name and the product version reported by the helper.
            AppVersion = string.Format(CmMessages.Help.VersionLabel, CmMessages.ApplicationName, userFeedbackHelper.GetProductVersion());

            // Returning the base task keeps the base class's own loading work as the result of
            // this step.
            return base.LoadDataImplement();
        }
        
        /// <summary>
        /// RunOnUiThread queues the same base refresh method for both events, so any bound property
        /// it changes is set on the UI thread.
        /// </summary>
        void IHandleMessage<NotificationsIndicatorUpdatedEvent>.Handle(NotificationsIndicatorUpdatedEvent msg)
        {
            RunOnUiThread(HandleDataRefreshedEvent);
        }

        void IHandleMessage<DataRefreshEndedEvent>.Handle(DataRefreshEndedEvent msg)
        {
            RunOnUiThread(HandleDataRefreshedEvent);
        }
    }
}
