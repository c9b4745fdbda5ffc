/*
 * Refreshes the device's push token only when no key is stored or the stored one is at least
 * SettingsConstants.RefreshPushTokenAfterDays old, as measured by the date provider against
 * AppStateLogic.Instance. The bus call enters Handle, which runs RefreshPushKey through the safe
 * runner. A token that comes back non-empty goes out on the same bus as an UpdatePushKeyCommand.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Business.Logic.Push;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push;
using WellaVik.Common.Constants;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Other;
using WellaVik.Infrastructure.Messaging;
using OrmTest;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers.Push
{
	/// <summary>
	/// Asks the push service for the device's token, unless one was sent within the last days, and
	/// passes it on as an UpdatePushKeyCommand.
	/// </summary>
	public class RefreshPushKeyCommandHandler : IHandleMessage<RefreshPushKeyCommand>
	{
		private readonly IPushService _pushService;
		private readonly IMessageBus _bus;
		private readonly ISafeRunner _safeRunner;
		private readonly IDateTimeProvider _dateTimeProvider;

		public RefreshPushKeyCommandHandler(IPushService pushService, IMessageBus bus, ISafeRunner safeRunner, IDateTimeProvider dateTimeProvider)
		{
			_pushService = pushService ?? throw new ArgumentNullException(nameof(pushService));
			_bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_safeRunner = safeRunner ?? throw new ArgumentNullException(nameof(safeRunner));
			_dateTimeProvider = dateTimeProvider ?? throw new ArgumentNullException(nameof(dateTimeProvider));
		}

		/// <summary>
		/// Handle must return void for the interface, so it is async void: the bus caller gets
		/// control back at the first incomplete await and does not wait for the token request.
		/// </summary>
		async void IHandleMessage<RefreshPushKeyCommand>.Handle(RefreshPushKeyCommand msg)
		{
			await _safeRunner.RunSafelly<object>(x => RefreshPushKey(), null);
		}

		private async Task RefreshPushKey()
		{
			var state = AppStateLogic.Instance;
			// Both parts must hold to skip: an empty key always triggers a request, and a key
			// updated 2.5 days ago is kept only when 2.5 is below the constant.
			if (!string.IsNullOrEmpty(state.PushNotificationsDeviceKey)
				&& (_dateTimeProvider.NowUtc - state.PushUpdatedDate).TotalDays < SettingsConstants.RefreshPushTokenAfterDays)
				return;

			// A null or empty token sends no command, so the next refresh makes the same check
			// again.
			var token = await _pushService.InitPush();
			if (!string.IsNullOrEmpty(token))
				_bus.Run(new UpdatePushKeyCommand(token));
		}
	}
}
