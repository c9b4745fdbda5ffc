/*
 * Passes the path unchanged to System.IO.File's Exists and Delete.
 */
using System.IO;

namespace WellaVik.Common.Helpers
{
	public static class FileHelper
	{
		public static bool Exists(string path)
		{
			return File.Exists(path);
		}

		public static void Delete(string path)
		{
			File.Delete(path);
		}
	}
}
