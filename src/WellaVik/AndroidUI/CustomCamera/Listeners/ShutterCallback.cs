/*
 * Plays the standard system click sound when Android signals the shutter moment of a legacy camera
 * capture.
 */
using Android.Content;
using Android.Hardware;
using Android.Media;

namespace WellaVik.AndroidUI.CustomCamera.Listeners
{
    public class ShutterCallback : Java.Lang.Object, global::Android.Hardware.Camera.IShutterCallback
    {
        private readonly Context _context;

        public ShutterCallback(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// The explicit implementation means only calls through the callback interface, as Android
        /// makes them, reach this method.
        /// </summary>
        void Camera.IShutterCallback.OnShutter()
        {
            var audio = (AudioManager)_context.GetSystemService(Context.AudioService);
            audio.PlaySoundEffect(SoundEffect.Standard);
        }
    }
}
