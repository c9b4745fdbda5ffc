/*
 * Runs a caller's async action with logging, optional timing, analytics tracking and exception
 * handling, each chosen by SafeRunBehaviour flags. Both RunSafelly overloads work the same way:
 * they start a stopwatch if asked and await the action. In finally they log, track the event and
 * pass any caught exception to OnExceptionImplement. OnExceptionImplement first raises
 * UnhandledExceptionOccured so subscribers can mark the exception handled. Otherwise it dispatches
 * by exception type to overridable hooks and may forward the exception to the cloud logger. The
 * hooks are empty here, so subclasses supply any UI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.WebProxies;
using WellaVik.WcfClient.Common;

using Microsoft.AppCenter.Analytics;

namespace WellaVik.Common.Shared.Interops
{
    public class SafeRunner : ISafeRunner, IHandleExceptions
    {
        private readonly IBackgroundThreadRunner _asyncInterop;
        private readonly ILogger _logger;
        private readonly ICloudLoggerInterop _cloudLoggerInterop;
        private readonly IAppInfo _appInterop;

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException.
        /// </summary>
        public SafeRunner(IBackgroundThreadRunner asyncInterop, ILogger logger, ICloudLoggerInterop cloudLoggerInterop, IAppInfo appInterop)
        {
            this._asyncInterop = asyncInterop ?? throw new ArgumentNullException(nameof(asyncInterop));
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this._cloudLoggerInterop = cloudLoggerInterop ?? throw new ArgumentNullException(nameof(cloudLoggerInterop));
            this._appInterop = appInterop ?? throw new ArgumentNullException(nameof(appInterop));
        }

        protected bool _isGenericExceptionPopupShown;
        protected bool _isSessionExpiredEventShown;
        protected bool _isOfflinePopupShown;
        protected bool _isUpdateRequiredShown;
        protected DateTime _lastOfflineShownTime = DateTime.Today;

        protected const double SyncFailedShowIntervalMs = 30000;

        /// <summary>
        /// Swallows the action's exception unless RethrowException is set. The target defaults to
        /// the calling member's name through CallerMemberName.
        /// </summary>
        public async Task RunSafelly<TArg>(
            Func<TArg, Task> action,
            TArg arg,
            string logMessage = null,
            LogLevel defaultLogLevel = LogLevel.Info,
            LogLevel exceptionLogLevel = LogLevel.Error,
            string tags = null,
            [System.Runtime.CompilerServices.CallerMemberName] string target = null,
            SafeRunBehaviour behaviour = SafeRunBehaviour.LogException | SafeRunBehaviour.ShowGenericDialogOnException | SafeRunBehaviour.SendExceptionToCloud
            )
        {
            Stopwatch sw = null;

            // Without the StopWatch flag, sw stays null and the logged elapsed value is null.
            if (behaviour.HasFlag(SafeRunBehaviour.StopWatch))
            {
                sw = new Stopwatch();
                sw.Start();
            }

            var level = defaultLogLevel;
            // This decides whether anything is logged. After success it takes the LogSuccess flag,
            // and after an exception the LogException flag. With the default flags, failures are
            // logged but successes are not.
            var logSuccess = true;
            Exception error = null;
            try
            {
                await action(arg);
                logSuccess = behaviour.HasFlag(SafeRunBehaviour.LogSuccess);
            }
            catch (Exception ex)
            {
                error = ex;
                level = exceptionLogLevel;
                logSuccess = behaviour.HasFlag(SafeRunBehaviour.LogException);

                // The rethrow keeps the original stack trace. The finally block still runs first,
                // so the failure is logged, tracked and passed to OnExceptionImplement before the
                // caller sees it.
                if (behaviour.HasFlag(SafeRunBehaviour.RethrowException))
                {
                    throw;
                }
            }
            finally
            {
                long? elapsed = null;
                if (sw != null)
                {
                    sw.Stop();
                    elapsed = sw.ElapsedMilliseconds;
                }

                // Formats arg once for both the log entry and the analytics profile. The cast
                // requires the injected logger to derive from P2cLoggerBase.
                var formatedArg = ((P2cLoggerBase)_logger).FormatObjectValue(arg);
                if (logSuccess)
                {
                    // Elapsed is passed only when timing ran, so a 250 ms action logs 250. The
                    // result slot is null because this overload has no result.
                    _logger.Log(level, logMessage, null, error, target, formatedArg, null, tags, sw != null ? elapsed : null);
                }

                if (behaviour.HasFlag(SafeRunBehaviour.TrackEvent))
                {
                    Dictionary<string, string> profile = new Dictionary<string, string>();
                    profile["arg"] = formatedArg;
                    profile["target"] = target;
                    // The level is added only when it is ordered above Debug. An Info or Error run
                    // records its level, while a Debug run carries just arg and target.
                    if (level > LogLevel.Debug)
                    {
                        profile["LogLevel"] = level.ToString();
                    }
                    Analytics.TrackEvent(logMessage, profile);
                }

                // Runs even when the exception is being rethrown, so the popup and cloud handling
                // happen whatever RethrowException says.
                if (error != null)
                {
                    OnExceptionImplement(error,
                        sendToCloud: behaviour.HasFlag(SafeRunBehaviour.SendExceptionToCloud),
                        showPopup: behaviour.HasFlag(SafeRunBehaviour.ShowGenericDialogOnException));
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the void overload. On a swallowed failure it returns
        /// errorResultFunc(arg, ex) when one is given, else default(TRes), such as null for a
        /// reference type or 0 for int.
        /// </summary>
        public async Task<TRes> RunSafelly<TArg, TRes>(
            Func<TArg, Task<TRes>> action,
            TArg arg,
            string logMessage = null,
            LogLevel defaultLogLevel = LogLevel.Info,
            LogLevel exceptionLogLevel = LogLevel.Error,
            string tags = null,
            [System.Runtime.CompilerServices.CallerMemberName] string target = null,
            SafeRunBehaviour behaviour = SafeRunBehaviour.LogException | SafeRunBehaviour.ShowGenericDialogOnException | SafeRunBehaviour.SendExceptionToCloud,
            Func<TArg, Exception, TRes> errorResultFunc = null
            )
        {
            Stopwatch sw = null;

            if (behaviour.HasFlag(SafeRunBehaviour.StopWatch))
            {
                sw = new Stopwatch();
                sw.Start();
            }

            var level = defaultLogLevel;
            var logSuccess = true;
            var result = default(TRes);
            Exception error = null;
            try
            {
                result = await action(arg);
                logSuccess = behaviour.HasFlag(SafeRunBehaviour.LogSuccess);
                // The result is assigned before finally runs, so the log entry shows the same
                // value the caller receives.
                return result;
            }
            catch (Exception ex)
            {
                error = ex;
                level = exceptionLogLevel;
                logSuccess = behaviour.HasFlag(SafeRunBehaviour.LogException);

                if (behaviour.HasFlag(SafeRunBehaviour.RethrowException))
                {
                    throw;
                }

                if (errorResultFunc != null)
                {
                    result = errorResultFunc(arg, ex);
                }

                // Holds either the fallback or still default(TRes), and finally logs that value as
                // the result.
                return result;
            }
            finally
            {
                long? elapsed = null;
                if (sw != null)
                {
                    sw.Stop();
                    elapsed = sw.ElapsedMilliseconds;
                }

                var formatedArg = ((P2cLoggerBase)_logger).FormatObjectValue(arg);
                if (logSuccess)
                {
                    // Unlike the void overload, this passes the result or fallback into the log
                    // entry.
                    _logger.Log(level, logMessage, null, error, target, formatedArg, result, tags, sw != null ? elapsed : null);
                }

                if (behaviour.HasFlag(SafeRunBehaviour.TrackEvent))
                {
                    Dictionary<string, string> profile = new Dictionary<string, string>();
                    profile["arg"] = formatedArg;
                    profile["target"] = target;
                    if (level > LogLevel.Debug)
                    {
                        profile["LogLevel"] = level.ToString();
                    }
                    Analytics.TrackEvent(logMessage, profile);
                }

                if (error != null)
                {
                    OnExceptionImplement(error,
                        sendToCloud: behaviour.HasFlag(SafeRunBehaviour.SendExceptionToCloud),
                        showPopup: behaviour.HasFlag(SafeRunBehaviour.ShowGenericDialogOnException));
                }
            }
        }

        /// <summary>
        /// Raised first for every exception that reaches OnExceptionImplement. A subscriber that
        /// sets Handled stops all further handling, including cloud reporting.
        /// </summary>
        public event EventHandler<CsUnhandledExceptionEventArgs> UnhandledExceptionOccured;

        /// <summary>
        /// Handles exceptions raised outside RunSafelly. It logs them at Error with an empty
        /// message, then handles them with cloud sending and the popup both enabled.
        /// </summary>
        public virtual void OnException(Exception ex)
        {
            this._logger.Log(LogLevel.Error, string.Empty, null, ex, null, null, null, null, null);

            OnExceptionImplement(ex, true, true);
        }

        protected virtual void OnExceptionImplement(Exception ex, bool sendToCloud, bool showPopup)
        {
            var evnt = new CsUnhandledExceptionEventArgs(ex);
            UnhandledExceptionOccured?.Invoke(this, evnt);

            if (evnt.Handled)
            {
                return;
            }

            var sendExceptionToCloud = sendToCloud;
            // Offline errors are never sent to the cloud. When a popup is wanted, the hook is
            // called with syncFailed set to false.
            if (ex is DeviceOfflineException)
            {
                if (showPopup)
                {
                    OnDeviceOfflineException(false);
                }
                sendExceptionToCloud = false;
            }
            else if (ex is UnauthorizedAccessException unauthorizedException)
            {
                OnUnauthorizedAccessException(unauthorizedException);
                sendExceptionToCloud = false;
            }
            else
            {
                // Any other exception breaks into an attached debugger before the generic popup
                // hook runs.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                if (showPopup)
                {
                    OnGenericException(ex);
                }
            }

            // Only exceptions that are neither offline nor unauthorized can reach this point with
            // sending still enabled.
            if (sendExceptionToCloud)
            {
                this._cloudLoggerInterop.TrackError(ex, null);
            }
        }

        /// <summary>
        /// These hooks are empty by default, and subclasses override them to react to each case.
        /// </summary>
        protected virtual void OnDeviceOfflineException(bool syncFailed)
        {
        }

        protected virtual void OnGenericException(Exception ex)
        {
        }

        protected virtual void OnUnauthorizedAccessException(UnauthorizedAccessException ex)
        {
        }
    }
}
