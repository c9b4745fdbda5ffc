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
	}
}
