/*
 * Base class for settings screens. OnShow fetches UserSettingsLogic.Instance, and OnHide saves
 * through Apply unless a subclass turns NeedApplyOnHide off. Subclasses read and change Settings,
 * which is null until OnShow has run.
 */
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
	public abstract class SettingsViewModelBase : ViewModelBase
	{
		#region Fields
		
		private UserSettings _Settings;
		
		#endregion
		
		#region Properties
		
		public override void OnShow()
		{
			base.OnShow();
			
			_Settings = UserSettingsLogic.Instance;
		}

		public override void OnHide()
		{
			base.OnHide();
			
			if (NeedApplyOnHide)
				Apply();
		}
		
		protected UserSettings Settings
		{
			get { return _Settings; }
		}

		protected virtual bool NeedApplyOnHide
		{
			get { return true; }
		}
		
		#endregion
		
		protected virtual void Apply()
		{
			UserSettingsLogic.Save();
		}
	}
}
