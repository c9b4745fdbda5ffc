/*
 * Decodes a bitmap from the file path given at construction, passing the caller's options straight
 * to BitmapFactory.DecodeFile.
 */
using Android.Content.Res;
using Android.Graphics;

namespace WellaVik.Android.Common.Common.ImageSources
{
    public class FileBitmapSource : IBitmapSource
    {
        public string FileName { get; private set; }

        public FileBitmapSource(string fileName)
        {
            FileName = fileName;

        }

        public Bitmap Decode(BitmapFactory.Options options)
        {
            return BitmapFactory.DecodeFile(FileName, options);
        }
    }
}
