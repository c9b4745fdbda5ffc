/*
 * Wraps a remembered user as a selectable list item captioned with the user's name, or with the
 * email when the name is null.
 */
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Main.LogOut.ListItems
{
	public class SavedTeamMemberModel : SelectableItemModel
	{
		public SavedTeamMemberModel(OrmTest.User dataContract)
		{
			DataContract = dataContract;
			Caption = dataContract.Name ?? dataContract.Email;
		}

		public OrmTest.User DataContract { get; private set; }
	}
}
