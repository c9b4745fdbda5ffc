/*
 * Maps the app's storage to three folders, data, media and temp, under the private files folder
 * that the constructor reads once. Every path goes through GetDirectory, which creates the folder
 * when it is missing, so callers always get an existing folder. New media file names are random
 * GUIDs in the media folder, with the extension set by the kind of file.
 */
using System;
using System.IO;
using Android.Content;
using OrmTest;

namespace WellaVik.AndroidUI.Interop
{
    /// <summary>
    /// The app's folders under its private files folder: data (the databases), media (photos, videos,
    /// audio notes and signatures, each new file under a new name) and temp.
    /// </summary>
    public class DirectoryProviderImplementation : IDirectoryProvider
    {
        private readonly string _FilesDirectory;

        public DirectoryProviderImplementation(Context context)
        {
            _FilesDirectory = context.FilesDir.AbsolutePath;
        }

        public string GetDataRootDirectory()
        {
            return GetDirectory("data");
        }

        public string GetMediaRootDirectory()
        {
            return GetDirectory("media");
        }

        public string GetNewPhotoFileName()
        {
            return GetNewMediaFileName(".jpg");
        }

        public string GetNewVideoFileName()
        {
            return GetNewMediaFileName(".mp4");
        }

        public string GetNewAudioFileName()
        {
            return GetNewMediaFileName(".m4a");
        }

        public void CleanTemporaryDirectory()
        {
            // Directory.GetFiles without a search option lists only files directly in temp, so
            // subfolders and their contents remain.
            foreach (var file in Directory.GetFiles(GetDirectory("temp")))
            {
                File.Delete(file);
            }
        }

        private string GetNewMediaFileName(string extension)
        {
            // The "N" format gives 32 hex digits with no hyphens, so a new photo is named <media
            // folder>/<32 hex digits>.jpg.
            return Path.Combine(GetMediaRootDirectory(), Guid.NewGuid().ToString("N") + extension);
        }

        private string GetDirectory(string name)
        {
            // CreateDirectory does nothing to a folder that already exists and returns its info
            // either way, so this one call both finds and creates the folder.
            return Directory.CreateDirectory(Path.Combine(_FilesDirectory, name)).FullName;
        }
    }
}
