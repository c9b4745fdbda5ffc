/*
 * Holds the app's user-facing texts as compile-time constants, grouped in nested static classes by
 * screen, popup or feature, so a text is reached by its full path, such as
 * CmMessages.RoNumberAndVin.WrongYearPopup.Title. There is no state and no code; callers read the
 * constants directly and fill the texts with placeholders through string.Format, where a literal
 * brace would have to be doubled. Being const, each value is copied into the code that uses it
 * when that code is compiled, so another assembly keeps the old text until it is rebuilt.
 */
namespace WellaVik.Common.Constants
{
	/// <summary>
	/// User-facing texts. Members ending in Format, and the messages filled by string.Format, take
	/// the placeholders their callers pass.
	/// </summary>
	public static class CmMessages
	{
		/// <summary>
		/// Help.VersionLabel takes a name like this one as its first argument.
		/// </summary>
		public const string ApplicationName = "DrasaRen Plus";

		public static class AppointmentDetail
		{
			public const string WithoutSelectedJobsTypes = "No job types selected";
		}

		/// <summary>
		/// The delete confirmation's confirming button reads Delete rather than Yes, and three
		/// status captions follow it.
		/// </summary>
		public static class AudioNotes
		{
			public const string AudioSystemName = "Audio Notes";
			public const string DeleteAudioConfirmationMesaage = "Do you want to delete this audio note?";
			public const string DeleteAudioConfirmationNo = "No";
			public const string DeleteAudioConfirmationYes = "Delete";
			public const string DeleteAudioNoteHeader = "Delete Audio Note";
			public const string InitializingCaption = "Initializing...";
			public const string PleaseWaitCaption = "Please wait...";
			public const string RecordingCaption = "Recording...";
			/// <summary>{0} number of the note in its inspection.</summary>
			public const string DefaultNameFormat = "Audio note {0}";
		}

		public static class Camera
		{
			public static class FlashMode
			{
				public const string Auto = "Auto";
				public const string Off = "Off";
				public const string On = "On";
				public const string Torch = "Torch";
			}
		}

		public static class ClearDataFeature
		{
			/// <summary>
			/// Choice labels for the clear-data frequency: the member name carries the day count,
			/// and only 1, 2, 3 and 7 days have a text, next to Disabled.
			/// </summary>
			public static class Frequencies
			{
				public const string Disabled = "Disabled";
				/// <summary>
				/// Every1 reads Every day, not Every 1 days, so these texts can't all come from one
				/// format filled with the count.
				/// </summary>
				public const string Every1 = "Every day";
				public const string Every2 = "Every 2 days";
				public const string Every3 = "Every 3 days";
				public const string Every7 = "Every 7 days";
			}
		}

		/// <summary>
		/// Shared texts; some classes below keep their own equal copies, such as
		/// ManufacturerApprovedTemplateReceiptErrorPopup.Close and LogOut.JobTitle.Other, and
		/// changing one leaves the others.
		/// </summary>
		public static class Common
		{
			public const string Close = "Close";
			public const string Other = "Other";
			public const string Yes = "Yes";
		}

		public static class Crash
		{
			/// <summary>
			/// RecentCrashHeader titles the prompt and RecentCrashBody asks a yes-or-no question,
			/// so the buttons that answer it need texts of their own.
			/// </summary>
			public const string RecentCrashBody = "The app closed unexpectedly last time. Do you want to send the crash report?";
			public const string RecentCrashHeader = "Crash Report";
		}

		/// <summary>
		/// VersionLabel needs two arguments; string.Format with only the name throws
		/// FormatException, because {1} has no value.
		/// </summary>
		public static class Help
		{
			/// <summary>{0} application name, {1} version.</summary>
			public const string VersionLabel = "{0} version {1}";
		}

		public static class InspectionFormTemplate
		{
			public const string RepairShopConfigurationNotComplete = "The repair shop configuration is not complete. Please contact your administrator.";
		}

		public static class InspectionFormTemplateSelection
		{
			public const string DoneButtonCaption = "Done";
			public const string LoadingPopupText = "Loading templates...";
			public const string NextButtonCaption = "Next";
			public const string ProcessingPopupText = "Processing...";
		}

		public static class LogOut
		{
			/// <summary>
			/// Other here is a separate constant from Common.Other and Settings.Other, though all
			/// three read Other.
			/// </summary>
			public static class JobTitle
			{
				public const string Other = "Other";
				public const string Owner = "Owner";
				public const string ServiceAdvisor = "Service Advisor";
				public const string ServiceManager = "Service Manager";
				public const string Technician = "Technician";
			}
		}

		public static class ManufacturerApprovedTemplate
		{
			public const string DefaultText = "Manufacturer Approved Template";
		}

		public static class ManufacturerApprovedTemplateReceiptErrorPopup
		{
			/// <summary>
			/// The two titles name which code was not recognized, KBA or VIN, and each ReEnter text
			/// offers to type that code again; Close is the third choice.
			/// </summary>
			public const string Close = "Close";
			public const string KbaNotRecognizedTitle = "KBA not recognized";
			public const string ReEnterKba = "Re-enter KBA";
			public const string ReEnterVin = "Re-enter VIN";
			public const string VinNotRecognizedTitle = "VIN not recognized";
		}

		public static class Media
		{
			/// <summary>
			/// EditPhotoView.WindowTitle and PhotoCaptionFormat below have the same text but are
			/// separate constants, and so are the two video texts.
			/// </summary>
			public static class EditPhotoView
			{
				/// <summary>{0} photo index.</summary>
				public const string WindowTitle = "Photo {0}";
			}

			public static class EditVideoView
			{
				/// <summary>{0} video index.</summary>
				public const string WindowTitle = "Video {0}";
			}

			/// <summary>
			/// Each takes one argument: string.Format(PhotoCaptionFormat, 3) gives Photo 3, and a
			/// call with no argument throws FormatException.
			/// </summary>
			public const string PhotoCaptionFormat = "Photo {0}";
			public const string VideoCaptionFormat = "Video {0}";
		}

		public static class NewRepair
		{
			public const string DeleteInspectionConfirmationCancelCaption = "Cancel";

			/// <summary>
			/// Option1 answers Body's merge question with yes, while Option2 leads back to editing
			/// the number instead of merging.
			/// </summary>
			public static class UserTypesRONumberMatchingExistingRONumber
			{
				public const string Body = "An inspection with this RO number already exists. Do you want to merge with it?";
				public const string Header = "RO number already used";
				public const string Option1 = "Merge";
				public const string Option2 = "Edit RO number";
			}
		}

		public static class PlateRecognizer
		{
			public const string PlateRecognitionError = "The plate could not be recognized.";
		}

		public static class PushNotification
		{
			public const string DismissButton = "Dismiss";

			public static class Android
			{
				public const string TakeActionButton = "Take action";
			}
		}

		public static class RateAlert
		{
			/// <summary>
			/// Three answers to the rate prompt: rate now, with its Android label, no thanks, and
			/// remind me later.
			/// </summary>
			public const string AndroidRateButtonLabel = "Rate now";
			public const string CancelButtonLabel = "No, thanks";
			public const string Message = "If you enjoy the app, please take a moment to rate it.";
			public const string MessageTitle = "Rate the app";
			public const string RemindButtonLabel = "Remind me later";
		}

		public static class Reception
		{
			public const string AppointmentReasonPopupTitle = "Appointment reasons";
			/// <summary>
			/// The not-found texts come in title and message pairs, one pair for a lookup by plates
			/// and one for a lookup by VIN.
			/// </summary>
			public const string InfoByPlatesNotFoundInDmsPopupMessage = "No vehicle information was found in the DMS for these plates.";
			public const string InfoByPlatesNotFoundInDmsPopupTitle = "Plates not found";
			public const string InfoByVinNotFoundInDmsPopupMessage = "No vehicle information was found in the DMS for this VIN.";
			public const string InfoByVinNotFoundInDmsPopupTitle = "VIN not found";
			/// <summary>{0} error.</summary>
			public const string OrderCreationErrorMessage = "The order could not be created: {0}";
			public const string OrderCreationErrorTitle = "Order creation failed";
			public const string OrderTypePopupTitle = "Order type";
			public const string PlateReentryConfirmation = "Do you want to enter the plates again?";
			public const string SelectTimePopupTitle = "Select time";
			/// <summary>{0} order number.</summary>
			public const string TowerInUsePopupMessage = "This tower is already used by order {0}.";
			public const string TowerInUsePopupTitle = "Tower in use";

			/// <summary>Names of the reception fields in the validation message.</summary>
			public static class Fields
			{
				public const string DeliveryDate = "Delivery date";
				public const string DeliverySignature = "Delivery signature";
				public const string DeliveryTime = "Delivery time";
				public const string Make = "Make";
				public const string Mileage = "Mileage";
				public const string Model = "Model";
				public const string Plates = "Plates";
				public const string RoNumber = "RO number";
				public const string Signature = "Customer signature";
				public const string Tower = "Tower";
				public const string Vin = "VIN";
				public const string Year = "Year";
			}
		}

		public static class RepairTypeCategory
		{
			public const string RecentlyUsed = "Recently Used";
		}

		public static class RequestAuthentication
		{
			public const string BodyDeviceOffine = "The device is offline. Please check your connection and try again.";
			public const string HeaderDeviceOffine = "Device offline";
		}

		public static class RoAndVin
		{
			/// <summary>
			/// The first popup only informs and has a message alone, while the second asks a
			/// question and so carries its own Yes and No texts.
			/// </summary>
			public static class PopUpMessageVinWithoutRepairOrderData
			{
				public const string Message = "No repair order data was found for this VIN.";
			}

			public static class PopUpMessageWhenMoreVehicleInformationNeeded
			{
				public const string Message = "More vehicle information is needed. Do you want to enter it now?";
				public const string NoText = "No";
				public const string YesText = "Yes";
			}
		}

		public static class RoNumberAndVin
		{
			public const string DeleteJobsConfirmation = "The selected jobs will be deleted. Do you want to continue?";
			/// <summary>
			/// DmsWillAssign and ToBeAssigned are separate texts; which one appears is up to the
			/// code that shows it.
			/// </summary>
			public const string DmsWillAssign = "DMS will assign";
			public const string EnterNewVin = "Enter new VIN";
			public const string ToBeAssigned = "To be assigned";
			public const string VehicleInfoReentryConfirmation = "Do you want to enter the vehicle information again?";
			public const string VinCodeAndVehicleInfoReentryConfirmation = "Do you want to enter the VIN and the vehicle information again?";
			/// <summary>
			/// The three choices of the VIN rescan prompt: cancel, edit, or scan again.
			/// </summary>
			public const string VinRescanCancel = "Cancel";
			public const string VinRescanEdit = "Edit";
			public const string VinRescanScan = "Scan";

			/// <summary>
			/// DeliverySignature and Signature below hold parallel texts for clearing each
			/// signature, and both confirm with Clear.
			/// </summary>
			public static class DeliverySignature
			{
				public const string ClearSignatureConfirmationHeader = "Clear delivery signature";
				public const string ClearSignatureConfirmationMessage = "Do you want to clear the delivery signature?";
				public const string ClearSignatureConfirmationYesCaption = "Clear";
			}

			/// <summary>
			/// This class has a title and an empty-list text, while the top-level
			/// CmMessages.SelectMakePopup holds only Hint, so a reference must name the right
			/// class.
			/// </summary>
			public static class SelectMakePopup
			{
				public const string NoMakesMessage = "No makes available";
				public const string Title = "Select make";
			}

			public static class SelectModelPopup
			{
				public const string Hint = "Model";
				public const string NoModelMessage = "No models available";
				public const string Title = "Select model";
			}

			public static class SelectYearPopup
			{
				public const string Hint = "Year";
				public const string NoYearMessage = "No years available";
				public const string Title = "Select year";
			}

			public static class Signature
			{
				public const string ClearSignatureConfirmationHeader = "Clear signature";
				public const string ClearSignatureConfirmationMessage = "Do you want to clear the signature?";
				public const string ClearSignatureConfirmationYesCaption = "Clear";
			}

			public static class ValidationErrorPopup
			{
				/// <summary>{0} validation message.</summary>
				public const string Message = "Please check the entered values: {0}";
				public const string Ok = "OK";
				public const string Title = "Validation error";
			}

			public static class WrongYearPopup
			{
				/// <summary>{0} first valid year, {1} last valid year.</summary>
				public const string Message = "The year must be between {0} and {1}.";
				public const string SelectYearOption = "Select year";
				public const string Title = "Wrong year";
			}
		}

		/// <summary>
		/// Both formats take one argument each; string.Format(PlatesFormat, value) puts the value
		/// after the colon and space.
		/// </summary>
		public static class SelectCustomerPopup
		{
			public const string Title = "Select customer";
			public const string MobileFormat = "Mobile: {0}";
			public const string PlatesFormat = "Plates: {0}";
		}

		public static class SelectMakePopup
		{
			public const string Hint = "Make";
		}

		public static class SelectVehiclePopup
		{
			public const string Title = "Select vehicle";
			/// <summary>
			/// This has the same text as SelectCustomerPopup.PlatesFormat but is a separate
			/// constant, so the two can drift apart after a change.
			/// </summary>
			public const string PlatesFormat = "Plates: {0}";
			public const string VinFormat = "VIN: {0}";
		}

		public static class Settings
		{
			public static class FlashAndLightScreen
			{
				public const string PhotoTitle = "Photo flash";
				public const string VideoTitle = "Video light";
			}

			public const string Camera = "Camera";
			public const string DefaultMake = "Default make";
			public const string Keyboards = "Keyboards";
			public const string Priority = "Default priorities";
			public const string Vehicle = "Vehicle information";
			public const string Storage = "Storage";
			public const string GoPro = "GoPro cameras";
			public const string Other = "Other";
		}

		public static class UploadNotifications
		{
			/// <summary>{0} contact number.</summary>
			public const string NewContactFormat = "New contact {0}";
			public const string TeamMemberNoneValue = "None";
		}

		public static class VinScanner
		{
			public const string Cancel = "Cancel";
		}
	}
}
