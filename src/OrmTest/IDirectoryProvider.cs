/*
 * Supplies data and media root paths, new photo, video and audio file names, and
 * temporary-directory cleanup.
 */
namespace OrmTest
{
	public interface IDirectoryProvider
	{
		string GetDataRootDirectory();
		string GetMediaRootDirectory();
		string GetNewPhotoFileName();
		string GetNewVideoFileName();
		string GetNewAudioFileName();

		void CleanTemporaryDirectory();
	}
}
