/*
 * Edits two vehicle flags on the user settings. Changes go straight into Settings, and on hide the
 * base Apply saves them. Vehicle info for the inspection being edited is refreshed only if the
 * information-field flag changed during this showing.
 */
using WellaVik.UiController.ViewModels.Main.Settings.DataModels;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
	public class VehicleSettingsViewModel : SettingsViewModelBase
	{
		#region Constructor
		
		public VehicleSettingsViewModel()
		{
		}

		#endregion
		
		#region Properties
		
		public bool EnableVehicleInformationField
		{
			get { return Settings.EnableVehicleInformationField; }
			set
			{
				if (Settings.EnableVehicleInformationField == value)
					return;
				
				Settings.EnableVehicleInformationField = value;
				// The change is marked even if the flag is later switched back, so the refresh
				// still runs.
				IsEnableVehicleInformationFieldChanged = true;
				OnPropertyChanged("EnableVehicleInformationField");
			}
		}
		
		public bool AutomaticallySetManufacturerTemplate
		{
			get { return Settings.AutomaticallySetManufacturerTemplate; }
			set
			{
				if (Settings.AutomaticallySetManufacturerTemplate == value)
					return;
				
				Settings.AutomaticallySetManufacturerTemplate = value;
				OnPropertyChanged("AutomaticallySetManufacturerTemplate");
			}
		}

		private bool IsEnableVehicleInformationFieldChanged { get; set; }
		
		#endregion

		#region Methods

		public override void OnShow()
		{
			base.OnShow();
			
			// Reset on every show so that a change from an earlier visit does not trigger another
			// refresh.
			IsEnableVehicleInformationFieldChanged = false;
		}

		protected override void Apply()
		{
			// Settings are saved before the refresh runs.
			base.Apply();
			
			if (IsEnableVehicleInformationFieldChanged)
				VehicleInfoLogic.RefreshInfoForCurrentlyEditedInspection();
		}
		
		#endregion
	}
}
