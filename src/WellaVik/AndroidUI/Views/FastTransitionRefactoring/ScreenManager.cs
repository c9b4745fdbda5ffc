/*
 * Drives screen transitions inside an Android activity. A target screen is first preloaded: its
 * view model is created or reused, saved state and model data are optionally applied, and it is
 * parked in PreloadedScreen together with the flags and a selected tracked button.
 * ShowLastPreloaded then attaches that screen to a parent view, makes it visible, and either
 * animates it in or completes at once. Completion runs CompleteShowScreen and then
 * CompleteHideScreen, which wire up the new screen, tear down the old one according to the stored
 * flags, and clear the pending state. ScreenBase.IsSuspended stays true from the start of a show
 * until completion runs, which may be later on the UI thread.
 */
using System;
using Android.OS;
using Android.Views;
using global::Android.Views.Animations;
using Android.Widget;
using WellaVik.Common.Ioc;
using View = global::Android.Views.View;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Interfaces;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    public class ScreenManager
    {
        public global::Android.App.Activity ParentActivity { get; private set; }

        public ScreenManager(global::Android.App.Activity activity)
        {
            this.ParentActivity = activity;
            _ScreenFactory = IocHelper.Get<ScreenFactory>();

            // The display width is read once here, so every slide offset is fixed at construction.
            // With a width of 1080, opening slides the new screen from x=1080 to 0 while the old
            // one moves from 0 to -540; going back slides the new screen from -540 to 0 and the
            // old one from 0 to 1080.
            Display display = ParentActivity.WindowManager.DefaultDisplay;
            SlideInFromRightOpenAnimation = new TranslateAnimation(display.Width, 0, 0, 0)
            {
                Duration = ScreenManager.DefaultAnimationDuration
            };

            SlideOutToLeftCloseAnimation = new TranslateAnimation(0, -display.Width / 2, 0, 0)
            {
                Duration = ScreenManager.DefaultAnimationDuration
            };

            SlideInFromLeftGoBackOpenAnimation = new TranslateAnimation(-display.Width / 2, 0, 0, 0)
            {
                Duration = ScreenManager.DefaultAnimationDuration
            };

            SlideOutToRightGoBackCloseAnimation = new TranslateAnimation(0, display.Width, 0, 0)
            {
                Duration = ScreenManager.DefaultAnimationDuration
            };
        }

        public Animation SlideInFromRightOpenAnimation { get; private set; }
        public Animation SlideOutToLeftCloseAnimation { get; private set; }
        public Animation SlideInFromLeftGoBackOpenAnimation { get; private set; }
        public Animation SlideOutToRightGoBackCloseAnimation { get; private set; }

        #region Public preloader methods
        /// <summary>
        /// Milliseconds, as used by Animation.Duration.
        /// </summary>
        public const int DefaultAnimationDuration = 250;

        private ScreenFactory _ScreenFactory;
        /// <summary>
        /// Transition state kept between ShowLastPreloaded and its completion, which can run later
        /// from an animation callback or a UI-thread post.
        /// </summary>
        private ScreenBase _ScreenToHide;
        private View _TrackedButton;
        private ShowScreenFlags _ShowScreenFlags;

        public ScreenBase GetOrCreateScreenInstanceByViewModelType(Type viewModelType)
        {
            // The factory decides whether an existing instance is returned; the result is cast to
            // ScreenBase.
            return (ScreenBase)_ScreenFactory.Get(viewModelType, ParentActivity);
        }

        public void PreloadScreenLayoutIfNeeded(ScreenBase screen)
        {
            // A null LayoutView marks a screen whose layout was never built, so this setup runs
            // once per screen instance: layout, layout parts, control event subscriptions, then
            // pre-caching.
            if (screen.LayoutView == null)
            {
                screen.CreateLayout();
                screen.OnLoadLayoutParts();
                screen.OnSubscribeControlEvents();
                screen.OnPreCache();
            }
        }

        public void PreloadScreenLayout(Type viewModelType)
        {
            // A warm-up only: a view model that no screen shows yet is left out.
            if (!ScreenFactory.Shows(viewModelType))
            {
                return;
            }

            ScreenBase screen = GetOrCreateScreenInstanceByViewModelType(viewModelType);
            PreloadScreenLayoutIfNeeded(screen);
        }

        private ScreenBase _PreloadedScreen;
        public ScreenBase PreloadedScreen
        {
            get { return _PreloadedScreen; }
            private set { _PreloadedScreen = value; }
        }
        public ViewModelBase PreloadedViewModel { get; private set; }

        public void PreloadScreen(
            ScreenBase screen,
            View trackedButton,
            ShowScreenFlags showScreenFlags,
            IModelStateInterop viewModelRestorationObject = null)
        {
            // Only one preload can be pending; the previous one is cancelled with its own button,
            // so its model gets OnHide and that button is deselected.
            if (this.PreloadedScreen != null)
            {
                CancelPreload(_TrackedButton, true);
            }

            if (trackedButton != null)
            {
                // The button stays selected until CancelPreload or the end of CompleteShowScreen
                // clears it.
                trackedButton.Selected = true;
                trackedButton.Invalidate();
            }
            if (viewModelRestorationObject != null)
            {
                // Saved state is restored before CallModelOnShow, so a model shown during preload
                // already sees the restored state.
                screen.OnModelRestoreSavedState(viewModelRestorationObject);
            }
            // With PreloadModelData, OnShow runs now and ShowLastPreloaded skips it later; without
            // it, ShowLastPreloaded makes the call.
            if ((showScreenFlags & ShowScreenFlags.PreloadModelData) == ShowScreenFlags.PreloadModelData)
            {
                screen.CallModelOnShow();
            }

            this.PreloadedScreen = screen;
            _ShowScreenFlags = showScreenFlags;
            _TrackedButton = trackedButton;
        }

        public void PreloadScreen(
            Type viewModelType,
            object arg,
            View trackedButton,
            ShowScreenFlags showScreenFlags = ShowScreenFlags.OpenNew,
            IModelStateInterop viewModelRestorationObject = null)
        {
            ScreenBase screen = null;

            // The pending screen is reused only when its view model's runtime type is exactly the
            // requested type; any other case goes to the factory.
            if (PreloadedViewModel != null &&
                PreloadedScreen != null)
            {
                if (this.PreloadedViewModel?.GetType() == viewModelType)
                {
                    screen = PreloadedScreen;
                }
            }

            if (screen == null)
            {
                screen = this.GetOrCreateScreenInstanceByViewModelType(viewModelType);
            }

            // A new view model is built when the screen has none or CreateViewModel is set;
            // otherwise the screen's existing DataContext is kept, and the as-cast yields null if
            // it is not a ViewModelBase.
            if (screen.DataContext == null || (showScreenFlags & ShowScreenFlags.CreateViewModel) == ShowScreenFlags.CreateViewModel)
            {
                ViewModelBase viewModel = (ViewModelBase)IocHelper.Get(viewModelType, arg);
                this.PreloadedViewModel = viewModel;
                screen.ViewModelCreationArg = arg;
                screen.DataContext = viewModel;
                // The screen and its view model reference each other.
                viewModel.View = screen;
            }
            else
            {
                this.PreloadedViewModel = screen.DataContext as ViewModelBase;
            }

            this.PreloadScreen(screen, trackedButton, showScreenFlags, viewModelRestorationObject);
        }

        public void HideScreen(ScreenBase screenToHide, ShowScreenFlags showScreenFlags)
        {
            // A null screen is ignored. Teardown order is: clear the animation, unsubscribe model
            // events, destroy tables, then call the model's OnHide.
            if (screenToHide != null)
            {
                //this screen should be already invisible
                screenToHide.Animation = null;
                screenToHide.OnUnsubscribeModelEvents();
                screenToHide.OnDestroyTables();
                //this screen should be already invisible
                screenToHide.CallModelOnHide();

                if ((showScreenFlags & ShowScreenFlags.DestroyModelOnHide) == ShowScreenFlags.DestroyModelOnHide)
                {
                    screenToHide.CallModelOnDestroy();
                    screenToHide.DestroyModel();
                }

                // RemoveFromParentView wins over the visibility choice. Without it, the screen is
                // set to Gone unless LeaveVisibilityOnHide is set. A screen without a parent is
                // left in place.
                if ((showScreenFlags & ShowScreenFlags.RemoveFromParentView) == ShowScreenFlags.RemoveFromParentView)
                {
                    ((ViewGroup)screenToHide.Parent)?.RemoveView(screenToHide);
                }
                else if ((showScreenFlags & ShowScreenFlags.LeaveVisibilityOnHide) == ShowScreenFlags.None)
                {
                    screenToHide.Visibility = ViewStates.Gone;
                }
            }
        }

        public void ShowScreen(ScreenBase screenToShow, ShowScreenFlags showScreenFlags)
        {
            if (screenToShow != null)
            {
                // Shows a screen directly, without preload state or animation; no tracked button
                // is passed to completion.
                ScreenBase.IsSuspended = true;

                screenToShow.CallModelOnShow();
                //static content needs some acceleration in most cases
                screenToShow.OnSetupStaticContent();
                screenToShow.Visibility = ViewStates.Visible;

                // With DelayedComplete, completion is handed to the runner's RunOnUiThread, and
                // IsSuspended stays true until that callback runs.
                if ((showScreenFlags & ShowScreenFlags.DelayedComplete) == ShowScreenFlags.DelayedComplete)
                {
                    IocHelper.Get<Common.Interfaces.IBackgroundThreadRunner>().RunOnUiThread(
                        () => {
                            CompleteShowScreen(screenToShow, null);
                            ScreenBase.IsSuspended = false;
                        }, "ShowScreen");
                }
                else
                {
                    CompleteShowScreen(screenToShow, null);
                    ScreenBase.IsSuspended = false;
                }
            }
        }

        public void ShowLastPreloaded(ViewGroup parentView, Animation showAnimation, Animation hideAnimation, ScreenBase screenToHide)
        {
            // Callers must preload first, or this throws.
            if (parentView == null) { throw new ArgumentNullException(nameof(parentView)); }
            ScreenBase screenToShow = this.PreloadedScreen;
            if (screenToShow == null) { throw new InvalidOperationException("preloadedScreen is null"); }

            var showScreenFlags = this._ShowScreenFlags;
            ScreenBase.IsSuspended = true;

            if ((showScreenFlags & ShowScreenFlags.PreloadModelData) == ShowScreenFlags.None)
            {
                screenToShow.CallModelOnShow();
            }
            // Builds the layout here if PreloadScreenLayout was never called for this screen.
            this.PreloadScreenLayoutIfNeeded(screenToShow);
            screenToShow.BeforeShow();

            if (screenToShow.Parent == null)
            {
                // InsertViewBeforeOld places the new screen at the old screen's index, below it in
                // drawing order. For example, if the old screen is child 2, the new one becomes
                // child 2 and the old one moves to 3, staying on top.
                if ((showScreenFlags & ShowScreenFlags.InsertViewBeforeOld) == ShowScreenFlags.InsertViewBeforeOld &&
                    screenToHide != null)
                {
                    int index = parentView.IndexOfChild(screenToHide);
                    parentView.AddView(screenToShow, index);
                }
                else
                {
                    parentView.AddView(screenToShow);
                }
            }
            else if ((showScreenFlags & ShowScreenFlags.BringNewToTop) == ShowScreenFlags.BringNewToTop &&
                parentView.IndexOfChild(screenToShow) != (parentView.ChildCount - 1))
            {
                parentView.BringChildToFront(screenToShow);
            }
            screenToShow.Visibility = ViewStates.Visible;

            screenToShow.OnSetupStaticContent();

            _ScreenToHide = screenToHide;

            // Completion is tied to the show animation's end only; the hide animation handler just
            // detaches itself. Without a show animation, the hide animation is not started, and
            // completion runs at once or is posted, as in ShowScreen.
            if (showAnimation != null)
            {
                // The handler is added here and removed when it fires, so the shared animation
                // objects do not build up handlers across transitions.
                showAnimation.AnimationEnd += ShowAnimation_AnimationEnd;

                screenToShow.StartAnimation(showAnimation);
                if (hideAnimation != null && _ScreenToHide != null)
                {
                    hideAnimation.AnimationEnd += HideAnimation_AnimationEnd;
                    _ScreenToHide.StartAnimation(hideAnimation);
                }
            }
            else
            {
                if ((showScreenFlags & ShowScreenFlags.DelayedComplete) == ShowScreenFlags.DelayedComplete)
                {
                    IocHelper.Get<Common.Interfaces.IBackgroundThreadRunner>().RunOnUiThread(
                        () => {
                            CompleteShowScreen();
                            CompleteHideScreen();
                        }, "ShowLastPreloaded");
                }
                else
                {
                    CompleteShowScreen();
                    CompleteHideScreen();
                }
            }
        }

        public void CancelPreload(View trackedButton, bool canBeDeselected = true)
        {
            // A cancel for a button other than the tracked one is ignored; a null button cancels
            // whatever is pending.
            if (trackedButton != null && trackedButton != _TrackedButton)
            {
                return;
            }

            if (this.PreloadedScreen != null)
            {
                this.PreloadedScreen.CallModelOnHide();
            }
            this.PreloadedScreen = null;
            this.PreloadedViewModel = null;
            // With canBeDeselected false, the tracked button keeps its selected state while the
            // reference is still dropped.
            if (_TrackedButton != null & canBeDeselected)
            {
                _TrackedButton.Selected = false;
            }
            _TrackedButton = null;
        }

        private void CompleteShowScreen()
        {
            // Clears the preload state after completing, so the next PreloadScreen does not cancel
            // a screen that is already shown.
            CompleteShowScreen(this.PreloadedScreen, _TrackedButton);

            this.PreloadedScreen = null;
            this.PreloadedViewModel = null;
            _TrackedButton = null;
        }

        private void CompleteShowScreen(ScreenBase screen, View trackedButton)
        {
            // Wiring order is: clear the animation, set up tables, subscribe model events,
            // pre-cache the following screens, then OnShowFinished.
            if (screen != null)
            {
                screen.Animation = null;
                screen.OnSetupTables();

                screen.OnSubscribeModelEvents();

                var preNanoTime = Java.Lang.JavaSystem.NanoTime();

                screen.PreCacheNextScreens();
                // Nanoseconds are converted to milliseconds; for example, 12,500,000 ns gives
                // 12.50 ms in the log line.
                var ms = (Java.Lang.JavaSystem.NanoTime() - preNanoTime) / 1000000.0;

                System.Console.WriteLine("[PreCacheNextScreens] Screen: {0}, time: {1:0.00}ms", screen.ToString(), ms);
                screen.OnShowFinished();
            }

            if (trackedButton != null)
            {
                trackedButton.Selected = false;
            }
        }

        private void CompleteHideScreen()
        {
            // Hides using the flags saved at preload, then resets them and ends the suspension
            // that ShowLastPreloaded began.
            this.HideScreen(_ScreenToHide, _ShowScreenFlags);
            _ShowScreenFlags = ShowScreenFlags.None;
            _ScreenToHide = null;
            ScreenBase.IsSuspended = false;
        }
        #endregion

        #region Animations
        private void ShowAnimation_AnimationEnd(object sender, global::Android.Views.Animations.Animation.AnimationEndEventArgs e)
        {
            // Completion is posted through the runner rather than run inside the animation
            // callback; the handler then unsubscribes itself from the firing animation.
            IocHelper.Get<Common.Interfaces.IBackgroundThreadRunner>()
                .RunOnUiThread(
                () => {
                    this.CompleteShowScreen();
                    this.CompleteHideScreen();
                }, "ShowAnimation_AnimationEnd");

            var s = (Animation)sender;
            s.AnimationEnd -= ShowAnimation_AnimationEnd;
        }

        private void HideAnimation_AnimationEnd(object sender, global::Android.Views.Animations.Animation.AnimationEndEventArgs e)
        {
            // Only detaches itself; hiding the old screen is handled by the show animation's
            // completion.
            var s = (Animation)sender;
            s.AnimationEnd -= HideAnimation_AnimationEnd;
        }
        #endregion
    }
}
