/*
 * Converts between dp and pixels using the display density, which is read from the application
 * context on first use and cached.
 */
using Android.App;
using Android.Util;

namespace WellaVik.Android.Common.Helpers
{
    public static class MeasureHelper
    {
        static float density;

        static float GetDensity()
        {
            float density = Application.Context.Resources.DisplayMetrics.Density;
            return density;
        }
        public static float Density
        {
            get
            {
                if (density == 0f)
                {
                    density = GetDensity();
                }
                return density;
            }
        }

        /// <summary>
        /// At density 3, 30 px is 10 dp, and 10 dp is 30 px.
        /// </summary>
        public static float ConvertPixelsToDPI(float pixels)
        {
            return pixels / Density;
        }

        public static float ConvertDPIToPixels(float dpi)
        {
            return dpi * Density;
        }
    }
}
