/*
 * Stores one user's preferences as a single row keyed by an indexed user id. The row holds the
 * picked template and history user, preview size, default make, saved GoPro camera names, default
 * priorities, flash modes and many on/off switches. CreateDefault gives a fresh unsaved row (Id 0,
 * UserId 0) with green, yellow and other as the priorities for full, single and unselected items.
 * It also turns video flash off and shows recently used and the vehicle information field; every
 * other field, photo flash included, keeps its type default.
 */
using SQLite;
using WellaVik.Business.DataAccess.Entities.Enums;

namespace OrmTest
{
	/// <summary>
	/// Settings of one user; the row with UserId 0 is the template for new users.
	/// </summary>
	public class UserSettings : SqliteEntityBase
	{
		[Indexed]
		public int UserId { get; set; }
		public int SelectedInspectionFormTemplateId { get; set; }
		public int SelectedHistoryUserId { get; set; }
		public int PhotoPreviewHeight { get; set; }
		public int PhotoPreviewWidth { get; set; }
		public string DefaultMake { get; set; }
		public string SavedGoProCamNamesCsv { get; set; }
		public InspectionItemPriority DefaultPriorityForFullInspection { get; set; }
		public InspectionItemPriority DefaultPriorityForSingleItem { get; set; }
		public InspectionItemPriority DefaultPriorityForUnselectedItems { get; set; }
		public FlashMode PhotoFlashMode { get; set; }
		public FlashMode VideoFlashMode { get; set; }
		/// <summary>
		/// Nullable, so a row can tell an unset choice apart from an explicit false.
		/// </summary>
		public bool? EnableLiveStreamFeature { get; set; }
		public bool AutomaticallySetManufacturerTemplate { get; set; }
		public bool EnableVehicleInformationField { get; set; }
		public bool UsePreviousInspectionForm { get; set; }
		public bool ShowRecentlyUsed { get; set; }
		public bool UseCustomRoKeyboard { get; set; }
		public bool CustomizeNotificationsForEachUpload { get; set; }
		public bool UseManufacturerFormIfAvailable { get; set; }
		public bool ShowOnlyOpenRo { get; set; }
		public bool UseCustomPhotoCamera { get; set; }
		public bool ShowPreviewResolutionSwitcher { get; set; }
		public bool UseCustomVideoCamera { get; set; }
		public bool UseAutoFocusAssist { get; set; }
		public bool UseNumericKeyboardForComments { get; set; }
		public bool UseNumericTowerKeyboard { get; set; }
		public bool ShowKbaField { get; set; }
		public bool UseAbcKeyboardForKba { get; set; }

		public static UserSettings CreateDefault()
		{
			return new UserSettings
			{
				DefaultPriorityForFullInspection = InspectionItemPriority.Green,
				DefaultPriorityForSingleItem = InspectionItemPriority.Yellow,
				DefaultPriorityForUnselectedItems = InspectionItemPriority.Other,
				VideoFlashMode = FlashMode.Off,
				ShowRecentlyUsed = true,
				EnableVehicleInformationField = true
			};
		}
	}
}
