using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
	[DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
	public class InspectionFormInfo
	{
		/// <summary>
		///   The ID identifying the base inspection items that this inspection will be 
		///   linked to.
		/// </summary>
		/// <remarks>
		///   This is a nullable value for backwards-compatability with older versions
		///   of the service (we can't leave this out after all, since older service
		///   versions include this in the SOAP model. WCF doesn't ignore missing
		///   elements. 
		/// </remarks>
		[DataMember]
		public System.Guid? InspectionFormTemplateId { get; set; }

		/// <summary>
		/// Vehicle details attached to the uploaded inspection.
		/// </summary>
		[DataMember]
		public VinQueryResult VehicleInfo { get; set; }

		[DataMember]
		public List<ContactInfo> UploadNotificationContacts { get; set; }

		[DataMember]
		public List<string> Notes { get; set; }

		/// <summary>
		/// Nullable, so the reading can be left unsent.
		/// </summary>
		[DataMember]
		public int? Mileage { get; set; }

        [DataMember]
        public string KBA { get; set; }
	}
}
