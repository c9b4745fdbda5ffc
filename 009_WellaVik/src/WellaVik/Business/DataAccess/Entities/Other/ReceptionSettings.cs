namespace WellaVik.Business.DataAccess.Entities.Other
{
	/// <summary>
	/// The shop's reception settings: required fields and features (one row, from the shop info).
	/// </summary>
	public class ReceptionSettings : OrmTest.SqliteEntityBase
	{
		public bool IsNameRequired { get; set; }
		public bool IsLastNameRequired { get; set; }
		public bool IsEmailRequired { get; set; }
		public bool IsMobileRequired { get; set; }
		public bool IsRoNumberInputAllowed { get; set; }
		public bool IsReceptonSignatureRequired { get; set; }
		public bool IsDeliverySignatureRequired { get; set; }
		public bool IsDeliveryDayRequired { get; set; }
		public bool IsDeliveryHourRequired { get; set; }
		public bool IsBrandRequired { get; set; }
		public bool IsModelRequired { get; set; }
		public bool IsYearRequired { get; set; }
		public bool IsOrderTypeRequired { get; set; }
		public bool IsTeamMemberSignatureEnabled { get; set; }
		public bool IsWarrantyHistoryEnabled { get; set; }
		public bool IsOrderHistoryEnabled { get; set; }
	}
}
