namespace OrmTest
{
	public static class UserLogic
	{
		/// <summary>
		/// The signed-in user; null until one signs in.
		/// </summary>
		public static User CurrentUser { get; private set; }

		/// <summary>
		/// Local id of the signed-in user; 0 when nobody is signed in.
		/// </summary>
		public static int CurrentUserId { get { return CurrentUser?.Id ?? 0; } }
	}
}
