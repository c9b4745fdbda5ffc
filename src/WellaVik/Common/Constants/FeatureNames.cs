namespace WellaVik.Common.Constants
{
	/// <summary>
	/// Represents certain features which may be conditionally available.
	/// </summary>
	public static class FeatureNames
	{
		/// <summary>
		/// Values are display-style names compared as exact strings; changing spacing or case
		/// changes which feature matches.
		/// </summary>
		public const string AddInternalContact = "Add Internal Contact";
		public const string AddCustomerContact = "Add Customer Contact";
		public const string SeeItemsByPriorityLevel = "See Items by Priority Level";
	}
}
