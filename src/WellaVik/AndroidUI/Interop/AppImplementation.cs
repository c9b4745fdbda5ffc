using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Main;
using OrmTest;

namespace WellaVik.AndroidUI.Interop
{
    /// <summary>
    /// IApp on Android: opens screens in the host activity, keeps the activities in front (the
    /// newest resumed one is current) and opens the app's store page.
    /// </summary>
    public class AppImplementation : IApp
    {
        private readonly List<Activity> _Activities = new List<Activity>();

        public AppImplementation(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The application's context.
        /// </summary>
        public Context Context { get; }

        public Activity CurrentActivity
        {
            get
            {
                lock (_Activities)
                {
                    return _Activities.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// A current activity goes on top; otherwise it is kept under the others.
        /// </summary>
        public void PushActivity(Activity activity, bool isCurrent)
        {
            lock (_Activities)
            {
                _Activities.Remove(activity);
                _Activities.Insert(isCurrent ? _Activities.Count : 0, activity);
            }
        }

        public void PopActivity(Activity activity)
        {
            lock (_Activities)
            {
                _Activities.Remove(activity);
            }
        }

        public void ShowView<TViewModel>(IView view, object args, bool animate = true) where TViewModel : class
        {
            ShowView(typeof(TViewModel), view, args, animate);
        }

        /// <summary>
        /// Opens the view model's screen on top of the host activity of the calling view (else of the
        /// current one).
        /// </summary>
        public void ShowView(Type viewModelType, IView view, object args, bool animate = true)
        {
            var host = ((view as global::Android.Views.View)?.Context ?? CurrentActivity) as HostActivity
                ?? throw new InvalidOperationException("No host activity shows " + viewModelType);
            host.ScreenManager.PreloadScreen(viewModelType, args, null, ShowScreenFlags.OpenNew);
            host.ScreenStack.ShowLastPreloaded(animate);
        }

        public void GoToStore()
        {
            GoToStore(CurrentActivity ?? Context);
        }

        /// <summary>
        /// Ends the app: every activity is finished. An inactive shop instead gets its screen on top
        /// (once), from which support can be written to.
        /// </summary>
        public void KillApp(KillAppReason reason)
        {
            LogHelper.Warn("Killing the app: {0}", reason);
            if (reason == KillAppReason.InactiveShop)
            {
                IocHelper.Get<IBackgroundThreadRunner>().RunOnUiThread(() =>
                {
                    if (CurrentActivity is HostActivity host && !(host.ScreenStack.CurrentScreen?.DataContext is InactiveShopViewModel))
                    {
                        ShowView(typeof(InactiveShopViewModel), null, null, false);
                    }
                }, "KillApp");
                return;
            }

            List<Activity> activities;
            lock (_Activities)
            {
                activities = _Activities.ToList();
            }
            activities.Reverse();
            activities.ForEach(x => x.Finish());
        }

        /// <summary>
        /// Opens the app's page in the store app, or in the browser where no store app is.
        /// </summary>
        public static void GoToStore(Context context)
        {
            var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + context.PackageName));
            if (context.PackageManager.QueryIntentActivities(intent, global::Android.Content.PM.PackageInfoFlags.MatchDefaultOnly).Count == 0)
            {
                intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + context.PackageName));
            }
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }
    }
}
