/*
 * Links an activity's lifecycle to the callbacks of a ViewModelBase and passes view-model results
 * between activities through Intents. OnCreateModel gives the model a reference to the activity
 * and restores saved state. OnResume registers the activity with the app, rebuilds data binding
 * and calls OnShow then OnDataBind, while OnPause calls OnHide. Results travel under the two key
 * constants. A result that arrives while there is no view model is held in _LastResultObject until
 * the next OnShow. Close and OnDestroy copy the model's Result into the activity result.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

using WellaVik.Android.Common.Views.Base.Activities;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;

using OrmTest;

namespace WellaVik.AndroidUI.Views.Base
{
    public abstract class CmViewActivityBase<TModel> : ViewActivityBase<TModel>, IView, IViewModelPresenter<TModel>, IViewModelPresenter, IViewModelProvider
        where TModel : ModelBase
    {
        #region Constants and Fields

        /// <summary>
        /// Intent extra keys given to ViewModelPresenterHelpers both when writing and when reading
        /// a result; the writer and the reader must use the same pair or results are lost between
        /// activities.
        /// </summary>
        public const string ModelResultTypeKey = "ModelResultType";

        public const string ModelResultKey = "ModelResult";

        private ILogger _Logger;

        /// <summary>
        /// Holds a result that arrived while Model was not a ViewModelBase; OnShow delivers it and
        /// then clears it.
        /// </summary>
        protected object _LastResultObject;

        #endregion

        #region Constructors and Destructors

        protected CmViewActivityBase(int layoutId)
            : base(layoutId)
        {}

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Back goes through Close, so the view model's Result is still set as the activity result
        /// before the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            Close();
        }

        #endregion

        #region Explicit Interface Methods

        object IViewModelProvider.ViewModel => Model;

        #endregion

        #region Methods

        protected override void OnCreate(Bundle bundle)
        {
          // The logger is named after the concrete activity type, so its lines identify the
          // subclass.
          _Logger = LogManager.GetLogger(GetType().Name);
          _Logger.Info("Creating activity");

            base.OnCreate(bundle);
        }

        /// <summary>
        /// Same teardown, show and bind order as OnResume, but without its exception filter, so a
        /// failure in OnShow reaches the caller.
        /// </summary>
        public virtual void RefreshScreen()
        {
            DestroyDataBinding();
            OnShow();
            OnDataBind();
        }

        protected override void OnResume()
        {
            // Registers this activity with the app on every resume; OnDestroy removes it again
            // with PopActivity.
            base.OnResume();
            ((AppImplementation) IocHelper.Get<IApp>(null)).PushActivity(this, true);
            RecentCrashHelper.HandleRecentCrash();

            var pointMessage = string.Format("Activity: {0}, point: {1}", GetType().Name, "OnResume()");
            // Marks the user as back in the app; OnHide sets the same flag to true with its own
            // point message.
            RecentCrashHelper.SetUserLeft(false, pointMessage);

            DestroyDataBinding();

            // Any exception from OnShow other than ArgumentException or its subclasses is logged,
            // closes the activity and skips binding; an ArgumentException is not caught and
            // propagates.
            try
            {
                OnShow();
            }
            catch (Exception ex) when (!(ex is ArgumentException))
            {
                _Logger.Warn("OnResume() failed. Closing...");
                Close();
                return;
            }

            OnDataBind();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // OnHide runs after the base pause on every pause, not only when the activity is
            // finishing.
            OnHide();
        }

        protected override void OnDestroy()
        {
            // The view model's OnDestroy runs before its Result is read, so a result set during
            // OnDestroy is still returned; Model is cleared afterwards.
            base.OnDestroy();
            ((AppImplementation) IocHelper.Get<IApp>(null)).PopActivity(this);


            if (Model != null)
            {
                var viewModelBase = Model as ViewModelBase;
                if (viewModelBase != null)
                {
                    viewModelBase.OnDestroy();

                    if (viewModelBase.Result != null)
                    {
                        var intent = new Intent();
                        global::WellaVik.AndroidUI.Interop.ViewModelPresenterHelpers.SetObjectToIntent(intent, viewModelBase.Result, ModelResultTypeKey, ModelResultKey);
                        SetResult(Result.Ok, intent);
                    }
                }

                Model = null;
            }

        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only Ok results that carry data are handled; cancelled or empty results never reach
            // the model.
            if (resultCode == Result.Ok && data != null)
            {
                var resultObject = global::WellaVik.AndroidUI.Interop.ViewModelPresenterHelpers.GetObjectFromIntent(data, ModelResultTypeKey, ModelResultKey);

                var modelBase = Model as ViewModelBase;

                // With a view model present the result is delivered at once and any earlier held
                // result is discarded; otherwise it is held for OnShow.
                if (modelBase != null)
                {
                    _LastResultObject = null;
                    modelBase.OnResult(resultObject);
                }
                else
                {
                    _LastResultObject = resultObject;
                }
            }
        }

        protected override object GetModelCreationArgument()
        {
            // The argument for creating the model is read from the Intent that launched this
            // activity.
            return global::WellaVik.AndroidUI.Interop.ViewModelPresenterHelpers.GetModelCreationArgFromIntent(this.Intent);
        }

        public override void OnCreateModel(object arg)
        {
            base.OnCreateModel(arg);

            // Only a ViewModelBase gets the back reference to this activity and a restore from
            // SavedState, wrapped in the same interop type that SaveModelState writes through.
            var viewModel = this.Model as ViewModelBase;
            if (viewModel != null)
            {
                viewModel.View = this;
                if (this.SavedState != null)
                {
                    IModelStateInterop ds = new ModelStateInteropImplement(this.SavedState);
                    viewModel.OnRestoreSavedState(ds);
                }
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveModelState(outState);
        }

      /// <summary>
      /// Subclasses can override this to change what is saved; a model that is not a ViewModelBase
      /// saves nothing.
      /// </summary>
      protected virtual void SaveModelState(Bundle outState)
        {
            var viewModel = this.Model as ViewModelBase;
            if (viewModel != null)
            {
                IModelStateInterop ds = new ModelStateInteropImplement(outState);
                viewModel.OnSaveScreenState(ds);
            }
        }

        #endregion

        public override void OnDataBind()
        {
            base.OnDataBind();
        }

        public override void OnSetLayout()
        {
            // Every derived activity is locked to portrait and has no title bar; both are set
            // before the base layout step runs.
            RequestedOrientation = ScreenOrientation.Portrait;
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnSetLayout();
        }

        public virtual bool CanShowRateAppDialog()
        {
            return true;
        }

        public virtual void OnShow()
        {
            // A held result is delivered only after viewModel.OnShow returns. On failure the
            // exception is logged, tagged with the model's text under Data["viewModel"] and
            // rethrown, so OnResume's filter can close the activity.
            var viewModel = Model as ViewModelBase;

            if (viewModel != null)
            {
                try
                {
                    viewModel.OnShow();

                    if (_LastResultObject != null)
                    {
                        viewModel.OnResult(_LastResultObject);
                        _LastResultObject = null;
                    }
                }
                catch (Exception ex)
                {
                    _Logger.ErrorException("viewModel.OnShow()", ex);
                    ex.Data["viewModel"] = viewModel.ToString();
                    throw;
                }
            }
            else
            {
                _Logger.Warn("ViewModel == null");
            }

        }

        public virtual void OnHide()
        {
            ((IDestroyable)this).Destroy();
            var viewModel = Model as ViewModelBase;

            if (viewModel != null)
            {
                viewModel.OnHide();
            }

            var pointMessage = string.Format("Activity: {0}, point: {1}", GetType().Name, "OnHide()");
            RecentCrashHelper.SetUserLeft(true, pointMessage);

        }

        /// <summary>
        /// With goToMainScreen the result is set and HostActivity is started with ClearTop, which
        /// finishes the activities above an existing HostActivity in the task; Close is not called
        /// on this activity.
        /// </summary>
        public virtual void Close(bool goToMainScreen)
        {
            if (goToMainScreen)
            {
                SetActivityResultFromViewModel();

                Intent intent = new Intent(this, typeof(HostActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
            else
            {
                Close();
            }
        }

        public override void Close()
        {
            SetActivityResultFromViewModel();

            base.Close();
        }

        /// <summary>
        /// Only a non-null Result from a ViewModelBase sets an Ok result; otherwise the activity
        /// result is left unchanged.
        /// </summary>
        protected virtual void SetActivityResultFromViewModel()
        {
            if (Model != null)
            {
                var viewModel = Model as ViewModelBase;
                if (viewModel != null && viewModel.Result != null)
                {
                    var intent = new Intent();
                    global::WellaVik.AndroidUI.Interop.ViewModelPresenterHelpers.SetObjectToIntent(intent, viewModel.Result, ModelResultTypeKey, ModelResultKey);
                    SetResult(Result.Ok, intent);
                }
            }
        }
    }
}
