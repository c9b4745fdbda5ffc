/*
 * Creates a wake lock from the PowerManager resolved through IocHelper; the lock is returned
 * unacquired, so callers must acquire and release it.
 */
using Android.Content;
using Android.OS;
using WellaVik.Common.Ioc;

namespace WellaVik.AndroidUI.Helpers
{
    public static class PowerManagerHelper
    {
        public static PowerManager.WakeLock GetPowerWakeLock(WakeLockFlags flag, string lockMessage)
        {
            var powerManagerObj = IocHelper.Get<PowerManager>();
            PowerManager.WakeLock wl = powerManagerObj.NewWakeLock(flag, lockMessage);
            return wl;
        }
    }
}
