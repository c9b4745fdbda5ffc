using System;
using WellaVik.DataContract.Other;

namespace OrmTest
{
	/// <summary>
	/// The app-wide state: one row, reached through AppStateLogic.Instance.
	/// </summary>
	public class AppState : SqliteEntityBase
	{
		public string DeviceId { get; set; }
		public string VersionString { get; set; }
		public string CurrentAccountName { get; set; }
		public string PushNotificationsDeviceKey { get; set; }
		public DateTime PushUpdatedDate { get; set; }
		public DateTime? LastRateAppPromptDateTime { get; set; }
		public RateAppState RateAppState { get; set; }
		public int SuccessfullySentInspectionsCount { get; set; }
		public int SignatureAgreementId { get; set; }
		public int CleanStorageDaysFrequency { get; set; }
		public bool AllowEditEstimates { get; set; }
		public bool AllowSeeAppointments { get; set; }
		public bool EnableElectronicDeliverySignature { get; set; }
		public bool EnableItemJobs { get; set; }
		public bool EnableLiveStreamFeature { get; set; }
		public bool IsAddOnlyModeEnabled { get; set; }
		public bool IsPartsSupplierFeatureEnabled { get; set; }
		public bool ShowConsumerInformationToTechnicians { get; set; }
		public bool UseKbaField { get; set; }
		public bool UseManufacturerApprovedTemplateFeature { get; set; }
		public bool VehicleReceptionIntegrationEnabled { get; set; }
		public int DeliverySignatureAgreementId { get; set; }
		/// <summary>
		/// Set while the app runs, cleared when it closes properly: still set at start means the last run crashed.
		/// </summary>
		public bool IsSessionRunning { get; set; }
		/// <summary>
		/// Bytes of one upload chunk, as the server's GlobalSettings give it; 0 until an answer came.
		/// </summary>
		public long FileChunkSize { get; set; }
	}
}
