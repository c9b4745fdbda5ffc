using System.IO;
using System.Net.Http;
using WellaVik.Common.Interfaces;

namespace WellaVik.AndroidUI.Interop
{
	/// <summary>
	/// Downloads over HTTP; a failed answer throws and leaves no file.
	/// </summary>
	public class WebInteropImplementation : IWebInterop
	{
		private static readonly HttpClient _Client = new HttpClient();

		public void DownloadFile(string url, string outputFilePath)
		{
			using (var response = _Client.GetAsync(url).GetAwaiter().GetResult())
			{
				response.EnsureSuccessStatusCode();
				using (var file = File.Create(outputFilePath))
				{
					response.Content.CopyToAsync(file).GetAwaiter().GetResult();
				}
			}
		}
	}
}
