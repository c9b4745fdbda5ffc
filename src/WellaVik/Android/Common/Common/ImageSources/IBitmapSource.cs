/*
 * Declares one method that yields an Android Bitmap from given BitmapFactory.Options decoding
 * settings.
 */
namespace WellaVik.Android.Common.Common.ImageSources
{
    using global::Android.Graphics;

    public interface IBitmapSource
    {
        Bitmap Decode(BitmapFactory.Options opts);
    }
}
