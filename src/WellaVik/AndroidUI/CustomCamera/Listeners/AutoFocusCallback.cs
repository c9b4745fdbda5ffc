/*
 * Passes each result from Android's legacy camera autofocus callback to a managed delegate, so
 * callers can react to focus completion without subclassing.
 */
using System;
using Android.Hardware;

namespace WellaVik.AndroidUI.CustomCamera.Listeners
{
    public class AutoFocusCallback : Java.Lang.Object, global::Android.Hardware.Camera.IAutoFocusCallback
    {
        /// <summary>
        /// Receives the success flag and the camera exactly as Android reports them.
        /// </summary>
        private readonly Action<bool, Camera> _onFocusCalled;

        public AutoFocusCallback(Action<bool, Camera> onFocusCalled)
        {
            _onFocusCalled = onFocusCalled;
        }

        public void OnAutoFocus(bool success, global::Android.Hardware.Camera camera)
        {
            _onFocusCalled(success, camera);
        }
    }
}
