namespace WellaVik.UI.UiController.Helpers
{
	public static class DescriptionHelper
	{
		/// <summary>
		/// "RO 10041", or the blank mark without an order number.
		/// </summary>
		public static string GetHistoryDescription(string roNumber)
		{
			return string.IsNullOrWhiteSpace(roNumber) ? PropertyFormattingHelper.GetBlancableString(roNumber) : "RO " + roNumber;
		}
	}
}
