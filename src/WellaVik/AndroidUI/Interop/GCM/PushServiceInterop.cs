using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using PushSharp.Client;
using WellaVik.Business.Logic.Push;

namespace WellaVik.AndroidUI.Interop.GCM
{
    /// <summary>
    /// The device's push service (GCM through PushSharp): the key is the registration id GCM gave
    /// this app (empty until it registered).
    /// </summary>
    public class PushServiceInterop : IPushServiceInterop
    {
        private readonly Context _Context;

        public PushServiceInterop(Context context)
        {
            _Context = context;
        }

        public Task<string> GetPushKey()
        {
            return Task.FromResult(PushClient.GetRegistrationId(_Context));
        }

        public Task<bool> IsPushServiceAvailable()
        {
            try
            {
                PushClient.CheckDevice(_Context);
                return Task.FromResult(true);
            }
            catch (InvalidOperationException)
            {
                return Task.FromResult(false);
            }
        }

        public Task<bool> AreNotificationsEnabled()
        {
            return Task.FromResult(((NotificationManager)_Context.GetSystemService(Context.NotificationService)).AreNotificationsEnabled());
        }
    }
}
