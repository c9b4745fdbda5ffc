using System.Text;
using System.Web;

namespace WellaVik.Common.Helpers
{
	public static class HttpHelper
	{
		/// <summary>URL-encodes the text in the given encoding; a null encoding means UTF-8.</summary>
		public static string UrlEncode(string text, Encoding encoding)
		{
			return HttpUtility.UrlEncode(text, encoding ?? Encoding.UTF8);
		}
	}
}
