using System;
using Android.App;
using Android.Runtime;

namespace WellaVik.AndroidUI
{
    /// <summary>
    /// The app's process: sets the app up before any activity or service runs.
    /// </summary>
    [Application(Name = "com.wellavik.androidui.MainApplication", Label = "@string/app_name")]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Initialization.InitialSetup(this, true);
        }
    }
}
