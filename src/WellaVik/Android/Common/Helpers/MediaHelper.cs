/*
 * Starts the device's default camera app for a photo or a video, and maps a media content URI to a
 * file path. TakePhoto and CaptureVideo first check that some activity can handle the capture
 * intent, and they do nothing if none can. Their results return through the activity's
 * OnActivityResult under request codes from CmCustomCamera. The two path lookups fill a
 * MediaFileInterfaceConsts with either image or video columns and share one private query routine.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using WellaVik.AndroidUI.CustomCamera;
using WellaVik.AndroidUI.Helpers;
using WellaVik.Common.Helpers;

namespace WellaVik.Android.Common.Helpers
{
    public static class MediaHelper
    {
        public static void TakePhoto(Activity targetActivity, string fileName)
        {
            LogHelper.Info("Starting take photo with DEFAULT camera");
            
            var intent = new Intent(MediaStore.ActionImageCapture);
            // MatchDefaultOnly limits the check to activities that accept default-category
            // intents, which are the ones StartActivityForResult can launch.
            var list = targetActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            if (list != null && list.Count > 0)
            {
                var imageUri = FileUriHelper.GetUriFromFilePath(targetActivity, fileName);
                // ExtraOutput asks the camera app to write the full-size photo to this URI instead
                // of returning only a thumbnail.
                intent.PutExtra(MediaStore.ExtraOutput, imageUri);
                targetActivity.StartActivityForResult(intent, CmCustomCamera.NATIVE_PHOTO_CAMERA_REQUEST_CODE);
            }
        }

        public static void CaptureVideo(Activity targetActivity, int? maxLength)
        {
            LogHelper.Info("Starting capture video with DEFAULT camera");
            
            var intent = new Intent(MediaStore.ActionVideoCapture);
            var list = targetActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            if (list != null && list.Count > 0)
            {
                if (maxLength != null && maxLength.HasValue)
                {
                    // ExtraDurationLimit is read in seconds; without it the camera app applies its
                    // own limit.
                    intent.PutExtra(MediaStore.ExtraDurationLimit, maxLength.Value);
                }

                targetActivity.StartActivityForResult(intent, CmCustomCamera.NATIVE_VIDEO_CAMERA_REQUEST_CODE);
            }
        }

        public static string GetImageRealPathFromURI(Activity activity, Uri contentUri)
        {
            var mediaInterfaceConsts = new MediaFileInterfaceConsts
            {
                MediaType = @"PHOTO",
                Data = MediaStore.Images.ImageColumns.Data,
                Uri = MediaStore.Images.Media.ExternalContentUri,
                Id = MediaStore.Images.ImageColumns.Id
            };
            return GetRealPathFromURI(mediaInterfaceConsts, activity, contentUri);
        }

        public static string GetVideoRealPathFromURI(Activity activity, Uri contentUri)
        {
            var mediaInterfaceConsts = new MediaFileInterfaceConsts
            {
                MediaType = @"VIDEO",
                Uri = MediaStore.Video.Media.ExternalContentUri,
                Id = MediaStore.Video.VideoColumns.Id,
                Data = MediaStore.Video.VideoColumns.Data
            };
            return GetRealPathFromURI(mediaInterfaceConsts, activity, contentUri);
        }

        private static string GetRealPathFromURI(MediaFileInterfaceConsts interfaceConsts, Activity activity, Uri contentUri)
        {
            ICursor cursor = null;

            try
            {
                string sortOrder = null;

                // With no URI, the query runs over the whole external image or video collection,
                // newest id first, so the first row is the most recent item.
                if (contentUri == null)
                {
                    LogHelper.Info(string.Format(@"[{0}] contentUri is null, setting to default", interfaceConsts.MediaType));
                    contentUri = interfaceConsts.Uri;
                    sortOrder = interfaceConsts.Id + " DESC";
                }

                var projection = new List<string> {interfaceConsts.Id, interfaceConsts.Data};


                // Only Gingerbread uses ManagedQuery; every other version queries the
                // ContentResolver directly.
                if (Build.VERSION.SdkInt == BuildVersionCodes.Gingerbread)
                {
                    cursor = activity.ManagedQuery(contentUri, projection.ToArray(), null, null, sortOrder);
                }
                else
                {
                    cursor = activity.ContentResolver.Query(contentUri, projection.ToArray(), null, null, sortOrder);
                }

                if (cursor == null)
                {
                    return null;
                }

                // This throws if the provider did not return the data column.
                var dataColumnIndex = cursor.GetColumnIndexOrThrow(interfaceConsts.Data);

                // An empty result gives null rather than an exception.
                if (!cursor.MoveToFirst())
                {
                    return null;
                }

                return cursor.GetString(dataColumnIndex);
            }

            finally
            {
                // The finally block closes the cursor on every path, including the early returns
                // and exceptions.
                if (cursor != null)
                {
                    cursor.Close();
                }
            }
        }
    }
}
