/*
 * Screen model for the notification list. It loads notifications from the service, builds item
 * view models through a factory resolved from the container, and reloads when a sync event arrives
 * on the bus. Load fills the list and clears the busy flag, then asks for a server sync. The
 * refresh command only requests a sync and relies on the event to reload. The event subscription
 * lasts from OnShow to OnHide, and each data load sends a mark-as-seen command.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications;
using WellaVik.Business.Inspections.QueryStack.Services.Notifications;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Base.New;
using WellaVik.UiController.ViewModels.Notifications.Items;
using OrmTest;
using System.Windows.Input;

namespace WellaVik.UiController.ViewModels.Notifications
{
    public class NotificationsViewModel : ItemsViewModelBase<INotificationItemViewModel, NotificationDto>, IHandleMessage<NotificationSyncedEvent>
    {
        private readonly ICommandFactory _commandFactory;
        private readonly INotificationViewModelFactory _viewModelFactory;
        private readonly INotificationsService _notificationsService;
        private readonly IMessageBus _bus;

        public NotificationsViewModel(ICommandFactory commandFactory, INotificationsService notificationsService, IMessageBus bus)
        {
            _commandFactory = commandFactory ?? throw new ArgumentNullException(nameof(commandFactory));
            _viewModelFactory = IocHelper.Get<INotificationViewModelFactory>();
            // The factory is given this screen as parent before any items are built, so it can
            // pass the screen on to them.
            _viewModelFactory.Parent = this;
            _notificationsService = notificationsService ?? throw new ArgumentNullException(nameof(notificationsService));
            _bus = bus ?? throw new ArgumentNullException(nameof(bus));

            RefreshCommand = _commandFactory.Create(Refresh, "Refresh", this, 500);
        }

        public ICommand RefreshCommand { get; }

        /// <summary>
        /// Действия, которые выполняются при открытии экрана.
        /// </summary>
        public override async void OnShow()
        {
            base.OnShow();

            // Paired with the unsubscribe in OnHide, so sync events arriving while the screen is
            // hidden don't reload it.
            _bus.Subscribe<NotificationSyncedEvent>(this);
        }

        /// <summary>
        /// Действия, которые выполняются после закрытия экрана.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();

            _bus.Unsubscribe<NotificationSyncedEvent>(this);
        }

        public async Task Load()
        {
            // The busy flag covers only the local load. The finally clears it even if loading
            // throws, but then the sync request below is not sent.
            IsBusy = true;

            try
            {
                await LoadData();
            }
            finally
            {
                IsBusy = false;
            }

            // The sync is requested after local data is shown. When a NotificationSyncedEvent
            // later arrives, Handle reloads the list.
            _bus.Run(new SyncNotificationsCommand());
        }

        internal override async Task LoadData()
        {
            await base.LoadData();
        }

        protected override async Task LoadDataImplement()
        {
            await base.LoadDataImplement();

            // Each completed load sends this, including reloads triggered by a sync event.
            _bus.Run(new MarkNotificationAsSeenCommand());
        }

        protected override async Task<IList<NotificationDto>> GetDtoList()
        {
            return await _notificationsService.GetNotifications();
        }

        protected override IList<INotificationItemViewModel> CreateItemsCollection(IList<NotificationDto> dtoList)
        {
            // Each item built in bulk by the factory is passed to OnSubscribeItemModel before the
            // list is returned.
            var result = _viewModelFactory.CreateItemsCollection(dtoList);
            foreach (var item in result)
            {
                OnSubscribeItemModel(item);
            }

            return result;
        }

        protected override INotificationItemViewModel CreateItemViewModelImplement(NotificationDto dto, int index)
        {
            return _viewModelFactory.Create(dto, index);
        }

        private void Refresh()
        {
            // Only raises the flag and requests a sync; the list reloads when Handle gets the sync
            // event.
            IsRefreshing = true;
            _bus.Run(new SyncNotificationsCommand());
        }

        void IHandleMessage<NotificationSyncedEvent>.Handle(NotificationSyncedEvent msg)
        {
            // The reload is moved onto the UI thread because it changes bound state.
            RunOnUiThread(() =>
            {
                HandleDataRefreshedEvent();
            });
        }
    }
}
