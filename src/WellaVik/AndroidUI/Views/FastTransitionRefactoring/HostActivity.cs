/*
 * Hosts all screens in a single activity, with the Android lifecycle driving a ScreenStack.
 * OnCreate builds the ScreenManager, registers it for IoC lookup, and either restores the stack
 * saved by OnSaveInstanceState or seeds the tab host plus any target screen from the launch
 * intent. Screens are only queued there: OnResume marks this activity current in AppImplementation
 * and shows the top screen, and OnPause hides it again. The big numeric keyboard is an overlay
 * whose target field and closing callback are shared by ShowBigBumericKeyboard,
 * HideBigBumericKeyboard and the key handlers.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Interop;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Events;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Main;
using OrmTest;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    /// <summary>
    /// The app's single activity: every screen is a view in its CustomContentContainer, shown and
    /// closed through ScreenManager and ScreenStack. It starts on the tab host (MainViewModel) or on
    /// the stack saved before, and opens the screen a push notification names in its TargetScreen
    /// extra.
    /// </summary>
    [Activity(Name = "com.wellavik.androidui.HostActivity", Label = "@string/app_name", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HostActivity : Activity
    {
        /// <summary>
        /// Bundle key under which the serialized screen stack is saved and read back in OnCreate.
        /// </summary>
        private const string ScreenStackStateKey = "ScreenStack";

        /// <summary>
        /// The extra PushNotifierImplementation puts the target screen in.
        /// </summary>
        private const string TargetScreenKey = "TargetScreen";

        /// <summary>
        /// Each id's position in this array is the digit its key types, so the order must stay 0
        /// through 9.
        /// </summary>
        private static readonly int[] _DigitKeyIds =
        {
            Resource.Id.btnKey0, Resource.Id.btnKey1, Resource.Id.btnKey2, Resource.Id.btnKey3, Resource.Id.btnKey4,
            Resource.Id.btnKey5, Resource.Id.btnKey6, Resource.Id.btnKey7, Resource.Id.btnKey8, Resource.Id.btnKey9
        };

        /// <summary>
        /// The keyboard's target and closing callback are set together when it is shown and cleared
        /// together when it is hidden.
        /// </summary>
        private View _BigNumericKeyboard;
        private EditText _BigNumericKeyboardTarget;
        private Action _BigNumericKeyboardClosing;

        public ScreenManager ScreenManager { get; private set; }

        public ScreenStack ScreenStack { get; private set; }

        public ViewGroup FlyoutMenuContainer { get; private set; }

        #region Lifecycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.host_activity);

            FlyoutMenuContainer = FindViewById<ViewGroup>(Resource.Id.rlFlyoutMenuContainer);
            _BigNumericKeyboard = FindViewById(Resource.Id.llBigNumericKeyboard);
            for (int i = 0; i < _DigitKeyIds.Length; i++)
            {
                // The digit text is copied into a local on each pass, so every key's lambda keeps
                // its own digit.
                var digit = i.ToString();
                FindViewById(_DigitKeyIds[i]).Click += (s, e) => TypeOnBigNumericKeyboard(digit);
            }
            // Delete sends null, which TypeOnBigNumericKeyboard reads as a backspace.
            FindViewById(Resource.Id.btnKeyDelete).Click += (s, e) => TypeOnBigNumericKeyboard(null);
            FindViewById(Resource.Id.btnKeyDone).Click += (s, e) => HideBigBumericKeyboard();

            ScreenManager = new ScreenManager(this);
            // Registered so that other code can resolve this activity's ScreenManager through
            // IocHelper; every new creation registers the new instance.
            IocHelper.RegisterInstance(ScreenManager);
            ScreenStack = new ScreenStack(this, FindViewById<CustomContentContainer>(Resource.Id.cccScreens), ScreenManager);

            // The screens are built by ShowCurrentScreen in OnResume: the saved stack, else the tab host.
            var savedScreenStack = savedInstanceState?.GetStringArrayList(ScreenStackStateKey);
            // An empty saved list is treated like no saved state, so the tab host is seeded
            // instead.
            if (savedScreenStack != null && savedScreenStack.Count != 0)
            {
                ScreenStack.RestoreScreenStack(savedScreenStack);
            }
            else
            {
                ScreenStack.AddFrameOrMoveToTop(typeof(MainViewModel), null);
                // With isShown false, a target screen from the launch intent is only added as a
                // frame above the tab host, because nothing is displayed until OnResume.
                OpenTargetScreen(Intent, false);
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // In SingleTop mode, a notification tapped while this activity is on top arrives here,
            // so its target screen is opened at once.
            OpenTargetScreen(intent, true);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ((AppImplementation)IocHelper.Get<IApp>()).PushActivity(this, true);
            RecentCrashHelper.HandleRecentCrash();
            RecentCrashHelper.SetUserLeft(false, "HostActivity.OnResume()");
            ScreenStack.ShowCurrentScreen();
            IocHelper.Get<IMessageBus>().Publish(new AppResumeEvent());
        }

        protected override void OnPause()
        {
            // The keyboard is closed before pausing, so its closing callback runs while the screen
            // is still shown.
            HideBigBumericKeyboard();
            ScreenStack.HideCurrentScreen();
            IocHelper.Get<IMessageBus>().Publish(new AppSleepEvent());
            RecentCrashHelper.SetUserLeft(true, "HostActivity.OnPause()");
            base.OnPause();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutStringArrayList(ScreenStackStateKey, ScreenStack.GetSerializedScreenStack());
        }

        /// <summary>
        /// What another app (the camera) returns goes to the screen that asked for it, the current one.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ScreenStack.CurrentScreen?.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnDestroy()
        {
            // Screens are destroyed before the activity leaves AppImplementation's list.
            ScreenStack.DestroyAll();
            ((AppImplementation)IocHelper.Get<IApp>()).PopActivity(this);
            base.OnDestroy();
        }

        /// <summary>
        /// Back closes the big keyboard, else goes to the previous screen unless the screen keeps it;
        /// on the first screen it leaves the app.
        /// </summary>
        public override void OnBackPressed()
        {
            // Back has three cases, in order: close the keyboard, let the screen handle or close
            // itself, and finally leave the app.
            if (IsBigBumericKeyboardShown())
            {
                HideBigBumericKeyboard();
                return;
            }

            var screen = ScreenStack.CurrentScreen;
            if (screen != null)
            {
                var e = new CancelEventArgs();
                // A screen sets Cancel to keep Back for itself, for example to close its own
                // popup.
                screen.OnBackPressed(e);
                if (e.Cancel)
                {
                    return;
                }

                ScreenStack.CloseCurrentScreen(screen, true);
                // If the same screen is still current after closing, nothing could be closed
                // because it was the first one, so the code falls through to the default Back,
                // which leaves the app.
                if (ScreenStack.CurrentScreen != screen)
                {
                    return;
                }
            }

            base.OnBackPressed();
        }

        #endregion

        /// <summary>
        /// NewInspection shows the jobs tab; InspectionDetails opens the screen of the model argument
        /// the notification carries (a view model's nested ConstructorArg).
        /// </summary>
        private void OpenTargetScreen(Intent intent, bool isShown)
        {
            // A missing extra gives null, which matches neither case, so nothing opens.
            var targetScreen = intent?.GetStringExtra(TargetScreenKey);
            if (targetScreen == "NewInspection")
            {
                IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Jobs;
                // When the activity is already showing, screens above the tab host are closed down
                // to MainViewModel. At launch, the main frame is already on top.
                if (isShown && !(ScreenStack.CurrentScreen?.DataContext is MainViewModel))
                {
                    ScreenStack.CloseCurrentScreen(ScreenStack.CurrentScreen, false, typeof(MainViewModel));
                }
            }
            else if (targetScreen == "InspectionDetails")
            {
                var arg = ViewModelPresenterHelpers.GetModelCreationArgFromIntent(intent);
                // The argument's type is nested in its view model's type. A null argument or a
                // type that is not nested gives null, and nothing opens.
                var viewModelType = arg?.GetType().DeclaringType;
                if (viewModelType == null)
                {
                    return;
                }

                if (isShown)
                {
                    // Unlike AppImplementation.ShowView, this call also asks for the view model to
                    // be created from the argument.
                    ScreenManager.PreloadScreen(viewModelType, arg, null, ShowScreenFlags.OpenNew | ShowScreenFlags.CreateViewModel);
                    ScreenStack.ShowLastPreloaded(false);
                }
                else
                {
                    ScreenStack.AddFrameOrMoveToTop(viewModelType, arg);
                }
            }
        }

        public bool CanShowRateAppDialog()
        {
            return !IsBigBumericKeyboardShown() && ScreenStack.CurrentScreen != null && ScreenStack.CurrentScreen.CanShowRateAppDialog();
        }

        #region Big numeric keyboard

        /// <summary>
        /// Shows the on-screen digit keyboard typing into the field; onClosing is called when it
        /// closes (Done, back, another field's keyboard).
        /// </summary>
        public void ShowBigBumericKeyboard(EditText target, Action onClosing)
        {
            // Hiding first runs the previous field's closing callback before the new target takes
            // over.
            HideBigBumericKeyboard();
            _BigNumericKeyboardTarget = target;
            _BigNumericKeyboardClosing = onClosing;
            _BigNumericKeyboard.Visibility = ViewStates.Visible;
        }

        public void HideBigBumericKeyboard()
        {
            if (!IsBigBumericKeyboardShown())
            {
                return;
            }

            _BigNumericKeyboard.Visibility = ViewStates.Gone;
            // The callback is taken out and the fields are cleared before it is invoked, so a
            // callback that shows the keyboard again is not undone.
            var onClosing = _BigNumericKeyboardClosing;
            _BigNumericKeyboardTarget = null;
            _BigNumericKeyboardClosing = null;
            onClosing?.Invoke();
        }

        public bool IsBigBumericKeyboardShown()
        {
            // The keyboard view is null before OnCreate, which counts as hidden.
            return _BigNumericKeyboard != null && _BigNumericKeyboard.Visibility == ViewStates.Visible;
        }

        /// <summary>
        /// A digit replaces the selection; null deletes the selection or the character before the
        /// cursor.
        /// </summary>
        private void TypeOnBigNumericKeyboard(string digit)
        {
            var target = _BigNumericKeyboardTarget;
            if (target == null)
            {
                return;
            }

            var text = target.Text ?? "";
            // The selection may run backwards, so it is normalised to start less than or equal to
            // end.
            int start = Math.Min(target.SelectionStart, target.SelectionEnd), end = Math.Max(target.SelectionStart, target.SelectionEnd);
            // With no selection, delete widens the range by the one character before the caret. At
            // position 0 the text stays unchanged.
            if (digit == null && start == end && start > 0)
            {
                start--;
            }

            // For example, with "123" and the caret at 3, delete gives start 2 and the text "12".
            // Typing 5 over the selection 1 to 2 gives "1"+"5"+"3", which is "153", with the caret
            // at 2.
            target.Text = text.Substring(0, start) + digit + text.Substring(end);
            // The caret goes right after what was typed, clamped to the new text's length.
            target.SetSelection(Math.Min(start + (digit?.Length ?? 0), target.Text.Length));
        }

        #endregion
    }
}
