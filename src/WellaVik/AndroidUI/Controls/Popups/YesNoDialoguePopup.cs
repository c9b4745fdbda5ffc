/*
 * Shows a message popup with up to three buttons, each of which closes the popup with its own
 * result. The constructor wires each button once to set Result and hide. ShowModal creates the
 * popup only while the caller's field is null, so later calls reuse the same instance: Setup
 * refills the message and buttons, the PopupClosed callback is replaced, and the popup is shown
 * again under parentRoot.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace WellaVik.AndroidUI.Controls.Popups
{
    /// <summary>
    /// A message with up to three buttons: success (PopupResult.Success), neutral (PopupResult.Cancel)
    /// and negative (PopupResult.Negative); a button with no text is not shown.
    /// </summary>
    public class YesNoDialoguePopup : CmPopupBase
    {
        private TextView lblMessage;

        public YesNoDialoguePopup(Context context, IAttributeSet attrs, bool isModal, string messageTitle)
            : base(context, attrs, isModal, Resource.Layout.cm_message_popup, messageTitle)
        {
            lblMessage = FindViewById<TextView>(Resource.Id.lblMessage);
            SetupButton(Resource.Id.btnSuccess, PopupResult.Success);
            SetupButton(Resource.Id.btnNeutral, PopupResult.Cancel);
            SetupButton(Resource.Id.btnNegative, PopupResult.Negative);
        }

        /// <summary>
        /// The caller's field keeps the popup between calls, so messageTitle is used only by the
        /// call that creates it.
        /// </summary>
        public static void ShowModal(ViewGroup parentRoot, ref YesNoDialoguePopup targetField, string messageTitle, string message, string successText, string negativeText, string neutralText, EventHandler<PopupClosedEventArgs> callback)
        {
            if (targetField == null)
            {
                targetField = new YesNoDialoguePopup(parentRoot.Context, null, true, messageTitle);
            }

            // The argument order differs: ShowModal takes negativeText before neutralText, and
            // Setup takes neutralText before negativeText.
            targetField.Setup(message, successText, neutralText, negativeText);
            // An assignment, so a callback from an earlier showing no longer fires.
            targetField.PopupClosed = callback;
            targetField.Show(parentRoot);
        }

        protected void Setup(string message, string successText, string neutralText, string negativeText)
        {
            lblMessage.Text = message;
            SetButtonText(Resource.Id.btnSuccess, successText);
            SetButtonText(Resource.Id.btnNeutral, neutralText);
            SetButtonText(Resource.Id.btnNegative, negativeText);
        }

        /// <summary>
        /// Null or empty text hides the button; for example, a null neutralText leaves only the
        /// success and negative buttons.
        /// </summary>
        private void SetButtonText(int buttonId, string text)
        {
            var button = FindViewById<Button>(buttonId);
            button.Text = text;
            button.Visibility = string.IsNullOrEmpty(text) ? ViewStates.Gone : ViewStates.Visible;
        }

        private void SetupButton(int buttonId, PopupResult result)
        {
            // Result is set before Hide(false), so the choice is already in place while the popup
            // closes.
            FindViewById<Button>(buttonId).Click += (s, e) =>
            {
                Result = result;
                Hide(false);
            };
        }
    }
}
