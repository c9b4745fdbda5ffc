using System;
using System.Drawing;
using Android.Graphics;
using WellaVik.Android.Common.Common.ImageSources;

namespace WellaVik.Android.Common.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// The pixel size of the image without decoding its pixels.
        /// </summary>
        public static SizeF DecodeBitmapBoundsFromResource(IBitmapSource source)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            source.Decode(options);
            return new SizeF(options.OutWidth, options.OutHeight);
        }

        /// <summary>
        /// Decodes the image down-sampled by the largest power of two that keeps both sides at least
        /// reqWidth x reqHeight; the sample size used comes back per axis.
        /// </summary>
        public static Bitmap DecodeSampledBitmapFromResource(IBitmapSource source, int reqWidth, int reqHeight, out int sampleSizeX, out int sampleSizeY)
        {
            var size = DecodeBitmapBoundsFromResource(source);
            int inSampleSize = 1;

            while (size.Width / (inSampleSize * 2) >= reqWidth && size.Height / (inSampleSize * 2) >= reqHeight)
            {
                inSampleSize *= 2;
            }

            sampleSizeX = inSampleSize;
            sampleSizeY = inSampleSize;

            return source.Decode(new BitmapFactory.Options { InSampleSize = inSampleSize });
        }
    }
}
