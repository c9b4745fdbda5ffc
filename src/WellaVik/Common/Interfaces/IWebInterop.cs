/*
 * Downloads the resource at a URL to an output file path given by the caller.
 */
namespace WellaVik.Common.Interfaces
{
	public interface IWebInterop
	{
		void DownloadFile(string url, string outputFilePath);
	}
}
