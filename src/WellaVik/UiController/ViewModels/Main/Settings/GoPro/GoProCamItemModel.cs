/*
 * One row in the GoPro camera settings list, holding a fixed name and its connected and
 * autoconnect flags. Select passes the row back to its parent, which decides whether to connect or
 * disconnect.
 */
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Main.Settings.GoPro
{
	public class GoProCamItemModel : ModelBase
	{
		private GoProCamSettingsViewModel _Parent;

		public GoProCamItemModel(GoProCamSettingsViewModel parent, string name, bool connected, bool autoconnect)
		{
			Contract.Requires.NotNull(parent, nameof(parent));
			Contract.Requires.NotNullOrEmpty(name, nameof(name));

			_Parent = parent;
			Name = name;
			Connected = connected;
			Autoconnect = autoconnect;
		}

		public string Name { get; }

		public bool Connected { get; }

		public bool Autoconnect { get; }

		public void Select()
		{
			_Parent.Select(this);
		}
	}
}
