/*
 * Sends a new push token to the server and records it locally when an UpdatePushKeyCommand
 * arrives. Handle filters out tokens that need no work and users who are not successfully signed
 * in. SetPushToken then runs the web call through the safe runner. Only after that call's task
 * completes does it store the token and the current UTC time in the shared app state and save it.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push;
using WellaVik.Common.Other;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.Infrastructure.Messaging;
using OrmTest;
using WellaVik.Common.Interfaces;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers.Push
{
	public class UpdatePushKeyCommandHandler : IHandleMessage<UpdatePushKeyCommand>
	{
	    private readonly IRealTimeNotificationsWebService _webService;
	    private readonly ISafeRunner _safeRunner;
        private readonly IDateTimeProvider _dateTimeProvider;

	    public UpdatePushKeyCommandHandler(IRealTimeNotificationsWebService webService, ISafeRunner safeRunner, IDateTimeProvider dateTimeProvider)
        {
            _webService = webService ?? throw new ArgumentNullException(nameof(webService));
            _safeRunner = safeRunner ?? throw new ArgumentNullException(nameof(safeRunner));
            _dateTimeProvider = dateTimeProvider ?? throw new ArgumentNullException(nameof(dateTimeProvider));
        }

        async void IHandleMessage<UpdatePushKeyCommand>.Handle(UpdatePushKeyCommand msg)
        {
            // A null message, a null or empty token, or a token equal to the stored key ends the
            // call with nothing sent. For example, a stored key "abc" with an incoming "abc" is
            // skipped.
            if (string.IsNullOrEmpty(msg?.Token) || msg.Token == AppStateLogic.Instance.PushNotificationsDeviceKey)
                return;

            var user = UserLogic.CurrentUser;
            // The token is only registered for a current user whose last authentication status is
            // Success.
            if (user == null || user.LastAuthStatus != RepairLibrary.DataContract.API.Mobile.New.AuthenticationResultStatus.Success)
                return;

            await SetPushToken(msg.Token);
        }

        private async Task SetPushToken(string token)
		{
			// The result of the safe run is not checked, so the token below is stored even when
			// the server call did not succeed.
			await _safeRunner.RunSafelly<object>(x => _webService.SetDevicePushKey(token), null);

			AppStateLogic.Instance.PushNotificationsDeviceKey = token;
            // The UTC time comes from the injected provider, not from DateTime directly.
            AppStateLogic.Instance.PushUpdatedDate = _dateTimeProvider.NowUtc;
            AppStateLogic.Save();
		}
	}
}
