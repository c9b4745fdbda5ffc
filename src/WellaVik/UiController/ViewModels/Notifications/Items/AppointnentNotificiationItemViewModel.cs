/*
 * A notification item whose read action first does the base marking as read, then switches the
 * main screen to the Home tab and closes the parent screen's view.
 */
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Main;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Notifications.Items
{
	public class AppointnentNotificiationItemViewModel : NotificationItemViewModelBase
	{
		/// <summary>
		/// Screen that owns this item; its view is closed after switching tabs, and a null view is
		/// skipped.
		/// </summary>
		private readonly IViewModel _parent;

		public AppointnentNotificiationItemViewModel(NotificationDto dto, ICommandFactory commandFactory, IMessageBus bus, IViewModel parent)
			: base(dto, commandFactory, bus)
		{
			_parent = parent;
		}

		protected override void Read()
		{
			base.Read();

			ShowAppointments();
		}

		private void ShowAppointments()
		{
			// The main view model is resolved from the container each time the item is read, not
			// injected.
			var model = IocHelper.Get<MainViewModel>();
			model.CurrentPage = MainTabPage.Home;

			_parent.View?.Close(false);
		}
	}
}
