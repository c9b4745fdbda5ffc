/*
 * Shows an Android alert with up to three optional buttons and reports the pressed one through a
 * DialogEventArgs callback. The static method builds and shows the dialog. The interface method
 * only turns the IView it receives into an Android Context and delegates to it.
 */
using System;
using Android.Content;
using Android.App;
using Android.Views;
using WellaVik.UiController.Interfaces;
using OrmTest;

namespace WellaVik.AndroidUI
{
    public class DialogInterop : IDialogInterop
    {                                                           
        public static void ShowDialog(Context context, string title, string message, Action<DialogEventArgs> onFinish, string yesText = null, string noText = null, string cancelText = null)
        {
            var alertDialog = new AlertDialog.Builder(context).SetMessage(message);
            
            if (!string.IsNullOrEmpty(title))
            {
                alertDialog.SetTitle(title);
            }
            
            // Back presses and outside taps don't close the dialog, so the callback fires only
            // through a button; with all three texts empty, no button is added.
            alertDialog.SetCancelable(false);

            if (!string.IsNullOrEmpty(yesText))
            {
                alertDialog.SetPositiveButton(yesText, (sender, x) =>
                {
                    if (onFinish != null)
                        onFinish(new DialogEventArgs (DialogResult.Yes));
                });
            }

            if (!string.IsNullOrEmpty(noText))
            {
                // The No choice is bound to the neutral button slot and Cancel to the negative
                // slot.
                alertDialog.SetNeutralButton(noText, (sender, x) =>
                {
                    if (onFinish != null)
                        onFinish(new  DialogEventArgs(DialogResult.No));
                });
            }

            if (!string.IsNullOrEmpty(cancelText))
            {
                alertDialog.SetNegativeButton(cancelText, (sender, x) =>
                {
                    if (onFinish != null)
                        onFinish(new DialogEventArgs(DialogResult.Cancel));
                });
            }

            alertDialog.Create().Show();
        }

        #region IDialogInterop

        void IDialogInterop.ShowDialog(IView view, string title, string message, Action<DialogEventArgs> onFinish, string yesText, string noText, string cancelText)
        {
            // Accepts a view that is itself a Context, such as an activity, or an Android View
            // whose Context is used; anything else throws InvalidOperationException.
            var context = view as Context;
            if (context == null)
            {
                var androidView = view as View;
                if (!(view is View))
                {
                    throw new InvalidOperationException();
                }

                context = androidView.Context;
            }

            ShowDialog(context, title, message, onFinish, yesText, noText, cancelText);
        }

        #endregion
    }
}
