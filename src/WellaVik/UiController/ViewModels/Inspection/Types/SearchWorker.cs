/*
 * Runs searches on a background thread so that at most one runs at a time, and folds requests that
 * arrive during a search into a single pending filter. Only the latest pending filter survives,
 * and it runs after the current search. The running flag, the current filter and the pending
 * filter are shared between the caller and the background loop and are read and written only under
 * _Locker. Subclasses supply SearchImplement. SimpleSearchWorker forwards the filter to a delegate
 * and then logs it.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Types
{
    using System;

    using global::WellaVik.Common.Helpers;
    using global::WellaVik.Common.Interfaces;

    public abstract class SearchWorker
    {
        private readonly IBackgroundThreadRunner _BackgroundThreadRunner;
        private object _Locker = new object();

        /// <summary>
        /// _IsSearching is true from the moment a search is scheduled until the background loop
        /// ends. _ScheduledFilter holds the next filter while _IsSearchScheduled is true.
        /// </summary>
        private bool _IsSearching;
        private bool _IsSearchScheduled;
        private string _CurrentFilter;
        private string _ScheduledFilter;

        public SearchWorker(IBackgroundThreadRunner backgroundThreadRunner)
        {
            this._BackgroundThreadRunner = backgroundThreadRunner;
        }

        public void ScheduleSearch(string filter)
        {
            lock (this._Locker)
            {
                if (this._IsSearching)
                {
                    // The same filter as the running search cancels any pending filter; a different
                    // one replaces any earlier pending filter.
                    if (this._CurrentFilter == filter)
                    {
                        this._IsSearchScheduled = false;
                        this._ScheduledFilter = null;
                        return;
                    }

                    if (this._CurrentFilter != filter)
                    {
                        this._ScheduledFilter = filter;
                        this._IsSearchScheduled = true;
                    }

                    return;
                }

                // The flags are set inside the lock before the run starts, so a concurrent call
                // sees the search as running and queues its filter instead of starting a second
                // run.
                this._CurrentFilter = filter;
                this._IsSearching = true;

                this._BackgroundThreadRunner.RunOnBackgroundThread(this.DoSeacrh, "ScheduleSearch");
            }
        }

        /// <summary>
        /// Each pass reads the filter under the lock and runs the search outside it, so new
        /// requests can be queued during the search. The counter allows at most 21 passes per
        /// background run. If a filter is still pending when i reaches 0, it is dropped and
        /// searching stops. For example, with filters "a" running and "ab" then "abc" requested,
        /// "ab" is overwritten and the loop runs "abc" next.
        /// </summary>
        private void DoSeacrh()
        {
            for (int i = 20; i >= 0; i--)
            {
                string currentFilter;
                lock (this._Locker)
                {
                    currentFilter = this._CurrentFilter;
                }

                try
                {
                    this.SearchImplement(currentFilter);
                }
                catch
                {
                    // The state is reset before the rethrow, so the next ScheduleSearch starts a
                    // fresh run instead of only queuing.
                    lock (this._Locker)
                    {
                        this._IsSearchScheduled = false;
                        this._ScheduledFilter = null;
                        this._IsSearching = false;
                    }

                    throw;
                }

                lock (this._Locker)
                {
                    // Taking the pending filter and clearing its flag happen in one locked step,
                    // so no request is lost between the check and the next pass.
                    if (this._IsSearchScheduled && i > 0)
                    {
                        this._CurrentFilter = this._ScheduledFilter;
                        this._IsSearchScheduled = false;
                        this._ScheduledFilter = null;
                    }
                    else
                    {
                        this._IsSearchScheduled = false;
                        this._ScheduledFilter = null;
                        this._IsSearching = false;
                        break;
                    }
                }
            }
        }

        protected abstract void SearchImplement(string filter);
    }

    public class SimpleSearchWorker : SearchWorker
    {
        private readonly Action<string> _SearchAction;

        public SimpleSearchWorker(IBackgroundThreadRunner backgroundThreadRunner, Action<string> searchAction)
            : base(backgroundThreadRunner)
        {
            this._SearchAction = searchAction;
        }

        /// <summary>
        /// The log entry is written only after the delegate returns. An exception skips it.
        /// </summary>
        protected override void SearchImplement(string filter)
        {
            this._SearchAction(filter);

            LogHelper.Info("Searched in Types. Filter: {0}", filter);
        }
    }
}
