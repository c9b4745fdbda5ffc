/*
 * Opens a URI with whatever app handles a view intent, normally a browser, and logs a warning
 * instead of throwing when that fails.
 */
using System;
using Android.Content;
using Android.Net;
using WellaVik.Common.Helpers;

namespace WellaVik.AndroidUI
{
    public static class ExternalAppsInteropHelper
    {
        public static void OpenInBrowser(Context context, string uriString)
        {
            //Handle situation when no any browser available.
            global::Android.Net.Uri uri = global::Android.Net.Uri.Parse(uriString);
            Intent intent = new Intent(Intent.ActionView, uri);
            try
            {
                context.StartActivity(intent);  
            }
            catch (Exception exc)
            {
                // Every exception is swallowed here, so callers get no sign that nothing opened.
                LogHelper.Warn("Failed open URL: {0}", uriString);
                LogHelper.WarnException(exc);
            }
        }
    }
}
