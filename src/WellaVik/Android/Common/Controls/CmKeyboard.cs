using System;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Android.Widget;

namespace WellaVik.Android.Common.Controls
{
    /// <summary>
    /// The system soft keyboard for one field at a time.
    /// </summary>
    public static class CmKeyboard
    {
        private static EditText _Target;

        public static bool IsShown
        {
            get { return _Target != null; }
        }

        public static void Show(EditText editText)
        {
            editText.RequestFocus();
            GetInputMethodManager(editText).ShowSoftInput(editText, ShowFlags.Implicit);
            _Target = editText;
        }

        public static void Hide()
        {
            var target = _Target;
            if (target == null)
            {
                return;
            }

            _Target = null;
            GetInputMethodManager(target).HideSoftInputFromWindow(target.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Hides the keyboard, then runs the action on the UI thread after the delay.
        /// </summary>
        public static void HideThenAction(Action action, int delayMs = default)
        {
            Hide();
            new Handler(Looper.MainLooper).PostDelayed(action, delayMs);
        }

        private static InputMethodManager GetInputMethodManager(EditText editText)
        {
            return (InputMethodManager)editText.Context.GetSystemService(Context.InputMethodService);
        }
    }
}
