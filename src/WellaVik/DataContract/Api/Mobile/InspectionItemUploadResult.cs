/*
 * Reports what is held for an uploaded inspection item: a count of its media and the comments
 * attached to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
	[DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
	public class InspectionItemUploadResult
	{
		[DataMember]
		public int MediaCount { get; set; }

		[DataMember]
		public List<InspectionItemComment> InspectionItemComments { get; set; }
	}
}
