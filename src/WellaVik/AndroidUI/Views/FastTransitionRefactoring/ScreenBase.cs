using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using WellaVik.Android.Common.Controls;
using WellaVik.AndroidUI.Views.Main;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Models.Main;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    /// <summary>
    /// A screen of the single host activity: its layout is inflated into it on first show, its view
    /// model is the DataContext. ScreenManager and ScreenStack drive the hooks below in this order:
    /// CreateLayout, OnLoadLayoutParts, OnSubscribeControlEvents, OnPreCache, BeforeShow,
    /// OnSetupStaticContent, then OnSetupTables, OnSubscribeModelEvents, PreCacheNextScreens,
    /// OnShowFinished; on hide OnUnsubscribeModelEvents and OnDestroyTables.
    /// </summary>
    public abstract class ScreenBase : RelativeLayout, IView, ITabScreen
    {
        private readonly int _LayoutId;
        private object _DataContext;

        protected ScreenBase(Context context, int layoutId)
            : base(context)
        {
            _LayoutId = layoutId;
        }

        /// <summary>
        /// True while a screen transition runs.
        /// </summary>
        public static bool IsSuspended { get; set; }

        public View LayoutView { get; private set; }

        public bool IsPremeasured { get; set; }

        public object ViewModelCreationArg { get; set; }

        /// <summary>
        /// The tab host when this screen is the page of one of its tabs, else null.
        /// </summary>
        public MainViewNew ParentScreen { get; set; }

        public object DataContext
        {
            get { return _DataContext; }
            set
            {
                if (ReferenceEquals(_DataContext, value))
                {
                    return;
                }

                if (_DataContext is INotifyPropertyChanged oldModel)
                {
                    oldModel.PropertyChanged -= OnViewModelPropertyChanged;
                }
                _DataContext = value;
            }
        }

        private ViewModelBase ScreenModel
        {
            get { return _DataContext as ViewModelBase; }
        }

        #region Layout

        public void CreateLayout()
        {
            LayoutView = LayoutInflater.From(Context).Inflate(_LayoutId, this, false);
            AddView(LayoutView, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public void SetLayoutPart<T>(ref T part, int id) where T : View
        {
            part = LayoutView.FindViewById<T>(id);
        }

        public void DestroyLayoutPart<T>(ref T part) where T : View
        {
            part = null;
        }

        /// <summary>
        /// Writes the model's text into the field only where it differs, so the field's own edits
        /// coming back from the model leave the cursor and TextChanged alone.
        /// </summary>
        protected static void SetText(EditText editText, string text)
        {
            if (editText.Text != (text ?? ""))
                editText.Text = text;
        }

        public virtual void OnLoadLayoutParts()
        {
        }

        public virtual void OnDestroyLayoutParts()
        {
        }

        public virtual void OnSubscribeControlEvents()
        {
        }

        public virtual void OnUnsubscribeControlEvents()
        {
        }

        public virtual void OnPreCache()
        {
        }

        public virtual void PreCacheNextScreens()
        {
        }

        #endregion

        #region Show and hide

        public virtual void BeforeShow()
        {
        }

        /// <summary>
        /// The view now shows the model's state, so its later changes are bound from here (a model
        /// that loads in the background may change while the screen is still coming in).
        /// </summary>
        public virtual void OnSetupStaticContent()
        {
            BindModelChanges();
        }

        public virtual void OnSetupTables()
        {
        }

        public virtual void OnDestroyTables()
        {
        }

        public virtual void OnShowFinished()
        {
        }

        /// <summary>
        /// Binds the model's change notifications; the screens subscribe their own model events after
        /// calling this.
        /// </summary>
        public virtual void OnSubscribeModelEvents()
        {
            BindModelChanges();
        }

        private void BindModelChanges()
        {
            if (_DataContext is INotifyPropertyChanged model)
            {
                model.PropertyChanged -= OnViewModelPropertyChanged;
                model.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        public virtual void OnUnsubscribeModelEvents()
        {
            if (_DataContext is INotifyPropertyChanged model)
            {
                model.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }

        protected virtual void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Model lifecycle

        public virtual void CallModelOnShow()
        {
            ScreenModel?.OnShow();
        }

        public virtual void CallModelOnHide()
        {
            ScreenModel?.OnHide();
        }

        public void CallModelOnDestroy()
        {
            ScreenModel?.OnDestroy();
        }

        /// <summary>
        /// Detaches the model; the next preload of this screen creates a new one.
        /// </summary>
        public void DestroyModel()
        {
            var model = ScreenModel;
            DataContext = null;
            if (model != null && model.View == this)
            {
                model.View = null;
            }
        }

        public void OnModelRestoreSavedState(IModelStateInterop stateInterop)
        {
            ScreenModel?.OnRestoreSavedState(stateInterop);
        }

        public void OnModelSaveScreenState(IModelStateInterop stateInterop)
        {
            ScreenModel?.OnSaveScreenState(stateInterop);
        }

        public virtual void OnPreviousScreenResult(object result)
        {
            ScreenModel?.OnResult(result);
        }

        #endregion

        #region Host

        /// <summary>
        /// Back pressed while this screen is on top; setting Cancel keeps the screen open.
        /// </summary>
        public virtual void OnBackPressed(CancelEventArgs e)
        {
        }

        public virtual bool CanShowRateAppDialog()
        {
            return true;
        }

        /// <summary>
        /// The result of an activity (the camera) this screen started.
        /// </summary>
        public virtual void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data)
        {
        }

        protected virtual void HideAllKeyboards()
        {
            (Context as HostActivity)?.HideBigBumericKeyboard();
            CmKeyboard.Hide();
        }

        #endregion

        #region IView

        public virtual void RefreshScreen()
        {
            CallModelOnShow();
            OnSetupStaticContent();
        }

        /// <summary>
        /// Goes back to the previous screen, or with goToMainScreen to the tab host; a tab's page is
        /// in no stack frame, so its tab host picks the tab's page again.
        /// </summary>
        public virtual void Close(bool goToMainScreen = false)
        {
            HideAllKeyboards();
            if (ParentScreen != null)
            {
                ParentScreen.ShowCurrentPage();
                return;
            }
            ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this, true, goToMainScreen ? typeof(MainViewModel) : null);
        }

        #endregion
    }
}
