/*
 * Extends EditText with a key handler that, when CloseKeyboardOnEnterKey is set, turns the Enter
 * key into hiding the soft keyboard and dropping the focus. Every other key, and Enter while the
 * flag is off, goes through the platform's usual handling.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace WellaVik.Android.Common.Controls.Other
{
    /// <summary>
    /// The app's text input: with CloseKeyboardOnEnterKey the Enter key hides the soft keyboard and
    /// leaves the field instead of moving on.
    /// </summary>
    public class CmEditText : EditText
    {
        public CmEditText(Context context)
            : base(context)
        {
            KeyPress += CmEditText_KeyPress;
        }

        public CmEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            KeyPress += CmEditText_KeyPress;
        }

        public bool CloseKeyboardOnEnterKey { get; set; }

        private void CmEditText_KeyPress(object sender, KeyEventArgs e)
        {
            // Setting Handled to false passes the key on to EditText's default handling.
            if (!CloseKeyboardOnEnterKey || e.KeyCode != Keycode.Enter)
            {
                e.Handled = false;
                return;
            }

            if (e.Event.Action == KeyEventActions.Down)
            {
                var inputMethodManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                inputMethodManager?.HideSoftInputFromWindow(WindowToken, HideSoftInputFlags.None);
                ClearFocus();
            }

            // Both the down and the up event of Enter are consumed, so the field never receives
            // Enter as input. Only the down event does the work, so one press hides the keyboard
            // once.
            e.Handled = true;
        }
    }
}
