using System;
using SQLite;

namespace OrmTest
{
	public class Inspection : SqliteEntityBase
	{
		public string RoNumber { get; set; }
		public string OldRoNumber { get; set; }
		public string Vin { get; set; }
		public string ScannedVin { get; set; }
		public string TypedVin { get; set; }
		public DateTime? VinSetDtm { get; set; }
		public string Kba { get; set; }
		public string Plates { get; set; }
		public int? Mileage { get; set; }
		public InspectionStatus Status { get; set; }
		public DateTime UploadDtm { get; set; }
		public bool IsUploadStartComplete { get; set; }
		public string CmosAppointmentId { get; set; }
		public bool IsManufacturerApprovedTemplateSelected { get; set; }
		public int? ManufacturerApprovedTemplateId { get; set; }
		public int? SelectedInspectionFormTemplateId { get; set; }
		public int? VehicleInfoId { get; set; }
		public int PhaseId { get; set; }
		public int? PauseReasoneId { get; set; }

		/// <summary>
		/// The VIN as scanned or typed; the other source keeps its own value.
		/// </summary>
		public void SetVin(string vin, bool isScanned, DateTime now)
		{
			if (isScanned)
				ScannedVin = vin;
			else
				TypedVin = vin;

			Vin = vin;
			VinSetDtm = now;
		}

		/// <summary>
		/// Server id of the original of a shared inspection; null for one begun on this device.
		/// </summary>
		public int? OriginalInspectionId { get; set; }

		/// <summary>
		/// Reception data sent when the order is created: the tower (cone) number, the order type and
		/// the promised delivery.
		/// </summary>
		public string Tower { get; set; }
		public string OrderTypeKey { get; set; }
		public DateTime? DeliveryDate { get; set; }
	}
}
