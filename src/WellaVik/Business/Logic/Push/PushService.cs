/*
 * Gets a push key through the interop, but only after checking that push is available and that
 * notifications are enabled.
 */
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;

namespace WellaVik.Business.Logic.Push;

/// <inheritdoc />
public class PushService : IPushService
{
    private readonly IPushServiceInterop _pushServiceInterop;
    private readonly ILogger _logger;

    /// <summary>
    /// Ctor.
    /// </summary>
    public PushService(IPushServiceInterop pushServiceInterop, ILogger logger)
    {
        _pushServiceInterop = pushServiceInterop ?? throw new ArgumentNullException(nameof(pushServiceInterop));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <inheritdoc />
    public async Task<string> InitPush()
    {
        // The enabled check runs only when the service is available, and either check failing
        // leaves the flag false.
        var isPushServiceAvailable = await _pushServiceInterop.IsPushServiceAvailable();
        if (isPushServiceAvailable)
        {
            isPushServiceAvailable = await _pushServiceInterop.AreNotificationsEnabled();
        }

        if (isPushServiceAvailable)
        {
            var pushKey = await _pushServiceInterop.GetPushKey();
            _logger.Log(LogLevel.Info, "new key received");
            return pushKey;
        }
        // An empty string, not null, signals that no key was obtained.
        return string.Empty;
    }
}
