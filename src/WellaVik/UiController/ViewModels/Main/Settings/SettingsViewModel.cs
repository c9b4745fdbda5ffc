/*
 * The settings menu builds a fixed list of entries in its constructor. Each entry holds a caption,
 * the type of the screen it opens and that screen's argument, which is null for screens without
 * one.
 */
using System.Collections.Generic;
using WellaVik.Common.Constants;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Main.Settings.DataModels;
using WellaVik.UiController.ViewModels.Main.Settings.GoPro;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
	/// <summary>
	/// The settings menu: an entry for each settings screen, opened by SettingsItemModel.Goto.
	/// </summary>
	public class SettingsViewModel : ViewModelBase
	{
		public SettingsViewModel()
		{
			// The list order is the menu order. FlashAndLightViewModel appears twice, and only
			// IsPhotoRelated tells the photo entry from the video entry.
			Items = new List<SettingsItemModel>
			{
				new SettingsItemModel(CmMessages.Settings.Camera, typeof(CameraSettingsViewModel), null),
				new SettingsItemModel(CmMessages.Settings.FlashAndLightScreen.PhotoTitle, typeof(FlashAndLightViewModel), new FlashAndLightViewModel.ConstructorArg { IsPhotoRelated = true }),
				new SettingsItemModel(CmMessages.Settings.FlashAndLightScreen.VideoTitle, typeof(FlashAndLightViewModel), new FlashAndLightViewModel.ConstructorArg { IsPhotoRelated = false }),
				new SettingsItemModel(CmMessages.Settings.GoPro, typeof(GoProCamSettingsViewModel), null),
				new SettingsItemModel(CmMessages.Settings.DefaultMake, typeof(DefaulMakeViewModel), null),
				new SettingsItemModel(CmMessages.Settings.Vehicle, typeof(VehicleSettingsViewModel), null),
				new SettingsItemModel(CmMessages.Settings.Priority, typeof(PrioritySettingsViewModel), null),
				new SettingsItemModel(CmMessages.Settings.Keyboards, typeof(KeyboardsSettingsViewModel), null),
				new SettingsItemModel(CmMessages.Settings.Storage, typeof(StorageSettingsViewModel), null),
				new SettingsItemModel(CmMessages.Settings.Other, typeof(OtherSettingsViewModel), null),
			};
		}

		/// <summary>
		/// Get-only, so the menu cannot be replaced after construction.
		/// </summary>
		public IList<SettingsItemModel> Items { get; }
	}
}
