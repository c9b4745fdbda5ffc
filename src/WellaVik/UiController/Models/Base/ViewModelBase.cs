/*
 * Base for screen models. It offers lifecycle hooks that do nothing until overridden, a Result for
 * the caller once the screen closes, a switch that mutes property notices, and thread helpers that
 * all forward to one runner. The constructor without arguments passes null for both the view and
 * the runner. Every instance shares one static DbContext.
 */
using System;
using OrmTest;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;

namespace WellaVik.UiController.Models.Base
{
    /// <summary>
    /// Base of every screen model: lifecycle hooks, the result handed back on close and thread helpers.
    /// A null runner is taken from the container on first use; a null view is set later by the screen.
    /// </summary>
    public abstract class ViewModelBase : ModelBase, IViewModel
    {
        #region Fields

        /// <summary>
        /// Static, so one DbContext is created for the type and shared by all view models.
        /// Subclasses such as ReceptionViewModelBase lock its Locker around their queries.
        /// </summary>
        private static readonly DbContext _DbContext = new DbContext();

        private IBackgroundThreadRunner _BackgroundThreadRunner;

        #endregion

        #region Constructors

        protected ViewModelBase()
            : this(null, null)
        {
        }

        protected ViewModelBase(IView view, IBackgroundThreadRunner backgroundThreadRunner)
        {
            View = view;
            _BackgroundThreadRunner = backgroundThreadRunner;
        }

        #endregion

        #region Properties

        public IView View { get; set; }

        public object Result { get; protected set; }

        /// <summary>
        /// While true, OnPropertyChanged raises nothing.
        /// </summary>
        public bool SupressPropertyChangedNotifications { get; set; }

        protected DbContext DbContext
        {
            get { return _DbContext; }
        }

        private IBackgroundThreadRunner BackgroundThreadRunner
        {
            // While nothing is registered, Get returns null, nothing is cached, and each use asks
            // the container again. The first runner that is not null is kept.
            get { return _BackgroundThreadRunner ?? (_BackgroundThreadRunner = IocHelper.Get<IBackgroundThreadRunner>()); }
        }

        #endregion

        #region Lifecycle

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnSaveScreenState(IModelStateInterop stateInterop)
        {
        }

        public virtual void OnRestoreSavedState(IModelStateInterop stateInterop)
        {
        }

        public virtual void OnResult(object result)
        {
        }

        public virtual void SetArg(object arg)
        {
        }

        /// <summary>
        /// Public entry used when the screen is torn down; subclasses override OnDestroy, which
        /// this method only calls.
        /// </summary>
        public void Destroy()
        {
            OnDestroy();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A muted notice is dropped, not queued, so bound views keep their old values until that
        /// property is raised again after unmuting.
        /// </summary>
        public override void OnPropertyChanged(string propertyName)
        {
            if (!SupressPropertyChangedNotifications)
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        public void RunOnBackgroundThread(Action action, string caller = null)
        {
            BackgroundThreadRunner.RunOnBackgroundThread(action, caller);
        }

        public void RunOnUiThread(Action action, string caller = null)
        {
            BackgroundThreadRunner.RunOnUiThread(action, caller);
        }

        /// <summary>
        /// caller is optional here, although the interface requires it; a null value is passed on
        /// unchanged.
        /// </summary>
        public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller = null)
        {
            BackgroundThreadRunner.ExecuteAfterDelay(action, delayMilliseconds, caller);
        }

        #endregion
    }
}
