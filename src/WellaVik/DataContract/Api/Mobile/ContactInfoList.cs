/*
 * Sends a list of contacts with two flags that tell the client whether adding customer contacts
 * and adding internal contacts are enabled.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
	[DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
	public class ContactInfoList
	{
		[DataMember]
		public List<ContactInfo> Contacts { get; set; }

		[DataMember]
		public bool EnableAddCustomerContactFeature { get; set; }

		[DataMember]
		public bool EnableAddInternalContactFeature { get; set; }
	}
}
