/*
 * Lets the user pick how often stored media is cleaned, and clean it on demand. OnShow builds the
 * frequency options and selects the one matching the stored day count. Choosing an option writes
 * it to AppStateLogic and saves it at once. Apply is overridden to do nothing, so hiding this
 * screen does not save user settings. ClearData deletes media files on a background thread and
 * raises CleaningCompleted back on the UI thread, while IsProcessing stops overlapping runs.
 */
using System;
using System.Linq;
using WellaVik.Business.Logic;
using WellaVik.Common;
using WellaVik.Common.Constants;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Main.Settings.DataModels;
using System.Collections.Generic;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
	public class StorageSettingsViewModel : SettingsViewModelBase
	{
		#region Constructor
		
		public StorageSettingsViewModel()
		{
		}

		#endregion
		
		#region Events

		public event EventHandler CleaningCompleted;

		#endregion
		
		#region Methods

		public override void OnShow()
		{
			base.OnShow();

			SetupItems();
		}

		#endregion

		#region Properties
		
		public IList<ValuableSelectableItemModel<int>> Items { get; private set; }

		private ValuableSelectableItemModel<int> _SelectedFrequency;
		public ValuableSelectableItemModel<int> SelectedFrequency
		{
			get { return _SelectedFrequency; }
			set
			{
				if (_SelectedFrequency == value)
					return;

				if (_SelectedFrequency != null)
					_SelectedFrequency.IsSelected = false;

				_SelectedFrequency = value;

				if (_SelectedFrequency != null)
				{
					_SelectedFrequency.IsSelected = true;
					
					// The stored value is a day count. For example, choosing the Every7 item
					// stores 7, and Disabled stores 0. A null selection stores nothing.
					AppStateLogic.Instance.CleanStorageDaysFrequency = _SelectedFrequency.Value;
					AppStateLogic.Save();
				}
				
				OnPropertyChanged("SelectedFrequency");
			}
		}

		private bool _IsProcessing;
		public bool IsProcessing
		{
			get { return _IsProcessing; }
			private set
			{
				if (_IsProcessing == value)
					return;

				_IsProcessing = value;
				OnPropertyChanged("IsProcessing");
			}
		}
		
		#endregion

		#region Methods

		protected override void Apply()
		{
		}

		public void ClearData()
		{
			// A second call while cleaning is running returns silently.
			if (IsProcessing)
				return;

			IsProcessing = true;

			RunOnBackgroundThread(() =>
			{
				ClearDataLogic.DeleteMediaFilesManually();
				
				RunOnUiThread(() =>
				{
					IsProcessing = false;
					
					// The sender is the view, not this model, and the event args are null.
					if (CleaningCompleted != null)
						CleaningCompleted(View, null);
				}, "ClearData");
				

			}, "ClearData");
		}

		private void SetupItems()
		{
			Items = new List<ValuableSelectableItemModel<int>>();

			Items.Add(new ValuableSelectableItemModel<int>(CmMessages.ClearDataFeature.Frequencies.Disabled, 0));
			Items.Add(new ValuableSelectableItemModel<int>(CmMessages.ClearDataFeature.Frequencies.Every1, 1));
			Items.Add(new ValuableSelectableItemModel<int>(CmMessages.ClearDataFeature.Frequencies.Every2, 2));
			Items.Add(new ValuableSelectableItemModel<int>(CmMessages.ClearDataFeature.Frequencies.Every3, 3));
			Items.Add(new ValuableSelectableItemModel<int>(CmMessages.ClearDataFeature.Frequencies.Every7, 7));

			// If the stored count is not one of 0, 1, 2, 3 or 7, nothing is selected. A match also
			// goes through the setter, which writes back and saves the same value.
			SelectedFrequency = Items.FirstOrDefault(x => x.Value == AppStateLogic.Instance.CleanStorageDaysFrequency);
		}
		
		#endregion
	}
}
