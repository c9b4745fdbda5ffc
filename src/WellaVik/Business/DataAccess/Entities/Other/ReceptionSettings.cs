namespace WellaVik.Business.DataAccess.Entities.Other
{
	/// <summary>
	/// The shop's required customer fields at reception (one row, from the shop info).
	/// </summary>
	public class ReceptionSettings : OrmTest.SqliteEntityBase
	{
		public bool IsNameRequired { get; set; }
		public bool IsLastNameRequired { get; set; }
		public bool IsEmailRequired { get; set; }
		public bool IsMobileRequired { get; set; }

		/// <summary>
		/// The order and vehicle fields the shop requires, and its reception features.
		/// </summary>
		public bool IsVinRequired { get; set; }
		public bool IsPlatesRequired { get; set; }
		public bool IsBrandRequired { get; set; }
		public bool IsModelRequired { get; set; }
		public bool IsYearRequired { get; set; }
		public bool IsMileageRequired { get; set; }
		public bool IsTowerRequired { get; set; }
		public bool IsOrderTypeRequired { get; set; }
		public bool IsDeliveryDayRequired { get; set; }
		public bool IsDeliveryHourRequired { get; set; }
		public bool IsReceptonSignatureRequired { get; set; }
		public bool IsDeliverySignatureRequired { get; set; }
		public bool IsRoNumberInputAllowed { get; set; }
		public bool IsTeamMemberSignatureEnabled { get; set; }
		public bool IsWarrantyHistoryEnabled { get; set; }
		public bool IsOrderHistoryEnabled { get; set; }
	}
}
