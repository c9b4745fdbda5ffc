// Stand-in for Microsoft.AppCenter.AppCenter (not served here): only the member the app calls.
// Starting connects to nothing; Configured tells that it was called.
using System;

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static bool Configured { get; private set; }

		public static void Start(string appSecret, params Type[] services)
		{
			Configured = true;
		}
	}
}
