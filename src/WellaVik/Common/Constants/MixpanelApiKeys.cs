/*
 * Holds the Mixpanel API key in a static, writable string field.
 */
namespace WellaVik.Common.Constants{
	public static class MixpanelApiKeys {
		public static string Key="YOUR_MIXPANEL_API_KEY";
	}
}
