using System;
using System.Threading;
using Android.OS;
using WellaVik.AndroidUI.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;

namespace WellaVik.AndroidUI.Interop
{
    /// <summary>
    /// Provides the runner a means to execute delegates.
    /// </summary>
    public class BackgroundThreadRunnerImplementation : IBackgroundThreadRunner
    {
        public ILogger Logger { get; set; }
        public BackgroundThreadRunnerImplementation()
        {
            // Valid only if the instance is built on the main thread, since the id is taken from
            // the thread that constructs it.
            MainThreadId = CurrentThreadId;
        }

        /// <summary>
        /// Runs the on UI thread.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="caller">Caller.</param>
        public void RunOnUiThread(Action action, string caller)
        {
            // Posting to the main looper queues the action even when called from the UI thread, so
            // it never runs inline.
            Handler mainHandler = new Handler(Looper.MainLooper);
            mainHandler.Post(() =>
            {
                try
                {
                    action();
                }
                catch (System.Exception e)
                {
                    Logger.ErrorException("UI thread", e);
                    // Rethrowing on the main looper lets the exception crash the app after logging
                    // it.
                    throw;
                }
            });
        }

        /// <summary>
        /// Runs the on background thread.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="caller">Caller.</param>
        public void RunOnBackgroundThread(Action action, string caller)
        {
            // Each action runs on the pool under a screen-dim wake lock so the device stays awake
            // until it finishes.
            ThreadPool.QueueUserWorkItem(x =>
            {
                var wakeLock = PowerManagerHelper.GetPowerWakeLock(WakeLockFlags.ScreenDim, "Long background operation");
                try
                {
                    wakeLock.Acquire();
                    action();
                }
                catch (System.Exception e)
                {
                    Logger.ErrorException("Background thread", e);
                    // Background failures are logged and passed to the global handler instead of
                    // being rethrown.
                    Initialization.OnUncaughtException("BACKGROUND", e);
                }
                finally
                {
                    // Released in finally so a failing action never leaves the lock held.
                    wakeLock.Release();
                }
                
            });
        }

        /// <summary>
        /// Executes the action after delay.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="delayMilliseconds">Delay milliseconds.</param>
        /// <param name="caller">Caller.</param>
        public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller)
        {
            if (action == null)
                return;

            Handler mainHandler = new Handler(Looper.MainLooper);
            // The delay is counted from posting, on the main looper; the action then runs on the
            // UI thread.
            mainHandler.PostDelayed(() =>
            {
                try
                {
                    action?.Invoke();
                }
                catch (System.Exception e)
                {
                    Console.Write(e.ToString());
                    Logger.ErrorException("Delayed operation", e);
                    throw;
                }
            }, delayMilliseconds);
        }

        /// <summary>
        /// Gets the main thread identifier.
        /// </summary>
        /// <value>The main thread identifier.</value>
        public int MainThreadId
        {
            get;
        }

        /// <summary>
        /// Gets the current thread identifier.
        /// </summary>
        /// <value>The current thread identifier.</value>
        public int CurrentThreadId => Thread.CurrentThread.ManagedThreadId;
    }
}
