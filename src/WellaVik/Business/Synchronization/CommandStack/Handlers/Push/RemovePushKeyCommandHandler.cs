/*
 * Clears this device's push key on the server and then locally when a RemovePushKeyCommand
 * arrives. The handler runs the deactivation call through the safe runner, passing info and error
 * log levels, the PUSH tag and an error callback. Once that call's task completes, it resets the
 * stored key and update date and saves the app state.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.Infrastructure.Messaging;
using OrmTest;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers.Push
{
	public class RemovePushKeyCommandHandler : IHandleMessage<RemovePushKeyCommand>
	{
	    private readonly ISafeRunner _safeRunner;
	    private readonly IRealTimeNotificationsWebService _webService;
	    private readonly ILogger _logger;

	    public RemovePushKeyCommandHandler(ISafeRunner safeRunner, IRealTimeNotificationsWebService webService, ILogger logger)
        {
            _safeRunner = safeRunner ?? throw new ArgumentNullException(nameof(safeRunner));
            _webService = webService ?? throw new ArgumentNullException(nameof(webService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Handle is async void, so the dispatcher gets no task to await, and the removal finishes
        /// after Handle returns.
        /// </summary>
        async void IHandleMessage<RemovePushKeyCommand>.Handle(RemovePushKeyCommand msg)
        {
            await RemovePushKey();
        }

        private async Task RemovePushKey()
        {
            // OnRequestError is passed as the error result function. The response is never read,
            // so the local reset below runs whatever the server returned.
            await _safeRunner.RunSafelly<object, MobileApiResponse>(x => _webService.DeactiveDevicePushKey(), null, null, LogLevel.Info, LogLevel.Error, LogTag.PUSH, errorResultFunc: OnRequestError);

            _logger.Log(LogLevel.Debug, "Push token removed", tags: LogTag.PUSH);
            AppStateLogic.Instance.PushNotificationsDeviceKey = string.Empty;
            // Resetting to DateTime.MinValue pairs with the emptied key, so no update time is left
            // for a key that is gone.
            AppStateLogic.Instance.PushUpdatedDate = DateTime.MinValue;
            AppStateLogic.Save();
        }

        /// <summary>
        /// Ignores the argument and the exception and always yields null as the error result.
        /// </summary>
        private MobileApiResponse OnRequestError(object arg, Exception exception)
        {
            return null;
        }
    }
}
