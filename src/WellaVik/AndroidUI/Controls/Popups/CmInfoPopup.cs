/*
 * Shows a non-modal popup with a single message and a single button, reusing one instance held in
 * the caller's field.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace WellaVik.AndroidUI.Controls.Popups
{
    /// <summary>
    /// A message with one button (PopupResult.Success); a tap beside it cancels.
    /// </summary>
    public class CmInfoPopup : YesNoDialoguePopup
    {
        public CmInfoPopup(Context context, IAttributeSet attrs, string title)
            : base(context, attrs, false, title)
        {
        }

        /// <summary>
        /// The title is fixed when the instance is first created. Later calls keep that title but
        /// replace the message, the button text and the PopupClosed handler before showing.
        /// </summary>
        public static void Show(ViewGroup parentRoot, ref CmInfoPopup targetField, string title, string message, string buttonText, EventHandler<PopupClosedEventArgs> onPopupClosed)
        {
            if (targetField == null)
            {
                targetField = new CmInfoPopup(parentRoot.Context, null, title);
            }

            targetField.Setup(message, buttonText, null, null);
            targetField.PopupClosed = onPopupClosed;
            targetField.Show(parentRoot);
        }
    }
}
