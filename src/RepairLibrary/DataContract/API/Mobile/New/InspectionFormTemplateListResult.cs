/*
 * Returns the template list along with the error code, configuration and message inherited from
 * MobileApiResult.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class InspectionFormTemplateListResult : MobileApiResult
    {
        [DataMember]
        public List<InspectionFormTemplate> InspectionFormTemplateList { get; set; }
    }
}
