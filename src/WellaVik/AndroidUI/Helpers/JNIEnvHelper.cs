using Android.Widget;

namespace WellaVik.AndroidUI.Helpers
{
    public static class JNIEnvHelper
    {
        /// <summary>
        /// Whether focusing the field opens the system soft keyboard (off where the app shows its own keyboard).
        /// </summary>
        public static void TextViewSetSoftInputShownOnFocus(TextView textView, bool show)
        {
            textView.ShowSoftInputOnFocus = show;
        }
    }
}
