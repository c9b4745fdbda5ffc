/*
 * Turns a file path into a content URI from the app's FileProvider so the file can be handed to
 * other apps. If no file exists at the path, an empty one is created first.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Net;
using Java.IO;

namespace WellaVik.AndroidUI.Helpers
{
    public static class FileUriHelper
    {                                                                                                           
        public static Uri GetUriFromFilePath(Context context, string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            var file = new File(filePath);

            try
            {
                file.CreateNewFile();
            }
            catch (IOException e)
            {
                var exceptionText = e.ToString();
                System.Diagnostics.Debugger.Break();
            }   

            // This authority must match a FileProvider declared in the manifest as the package
            // name plus .provider.
            string providerAuthority = context.PackageName + ".provider";

            var filePathUri = FileProvider.GetUriForFile(context, providerAuthority, file);
            
            return filePathUri;
        }
    }
}
