/*
 * Decodes a bitmap from an app resource id through BitmapFactory.DecodeResource. The Resources
 * instance and id are fixed at construction, and each Decode call takes the caller's options.
 */
using Android.Content.Res;
using Android.Graphics;

namespace WellaVik.Android.Common.Common.ImageSources
{
    public class ResourceBitmapSource : IBitmapSource
    {
        public Resources Resources { get; private set; }

        public int ResourceId { get; private set; }

        public ResourceBitmapSource(Resources resources, int resourceId)
        {
            Resources = resources;
            ResourceId = resourceId;

        }

        public Bitmap Decode(BitmapFactory.Options opts)
        {
            return BitmapFactory.DecodeResource(Resources, ResourceId, opts);
        }
    }
}
