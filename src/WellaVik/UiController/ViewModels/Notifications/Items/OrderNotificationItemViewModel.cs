/*
 * Handles a notification about an order: reading it runs the base Read and then asks the app to
 * show the HistoryInspectionViewModel screen, passing the parent's View. The order number comes
 * from the notification's Args under the "orderNumber" key and is passed as the RO number, with
 * InspectionId left at 0.
 */
using System;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Notifications.Items
{
    public class OrderNotificationItemViewModel : NotificationItemViewModelBase
    {
        private readonly IViewModel _parent;
        private readonly IApp _app;

        public OrderNotificationItemViewModel(OrmTest.NotificationDto dto, WellaVik.UiController.Interfaces.ICommandFactory commandFactory, WellaVik.Infrastructure.Messaging.IMessageBus bus, WellaVik.UiController.Interfaces.IViewModel parent, OrmTest.IApp app)
            : base(dto, commandFactory, bus)
        {
            // Both are needed when the notification is read, so a missing one fails at
            // construction instead of later.
            _parent = parent ?? throw new ArgumentNullException("parent");
            _app = app ?? throw new ArgumentNullException("app");
        }

        protected override void Read()
        {
            base.Read();
            ShowOrderHistory();
        }

        /// <summary>
        ///     Go to the order history screen
        /// </summary>
        private void ShowOrderHistory()
        {
            _app.ShowView(typeof(OrmTest.HistoryInspectionViewModel), _parent.View, GetArgs(), true);
        }

        private OrmTest.HistoryInspectionViewModel.ConstructorArg GetArgs()
        {
            var orderNumber = Args["orderNumber"];

            return new HistoryInspectionViewModel.ConstructorArg()
            {
                InspectionId = 0,
                InspectionRoNumber = orderNumber
            };
        }
    }
}
