// Stand-in for Microsoft.AppCenter.Analytics (not served here): only the member the app calls.
// Events go nowhere; nothing is recorded or sent.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
		}
	}
}
