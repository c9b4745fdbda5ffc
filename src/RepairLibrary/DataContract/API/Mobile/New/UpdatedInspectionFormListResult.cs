/*
 * Returns the updated inspection forms along with the inherited error code, configuration and
 * message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UpdatedInspectionFormListResult : MobileApiResult
    {
		[DataMember]
		public List<UpdatedInspectionForm> UpdatedInspectionFormList { get; set; }
    }
}
