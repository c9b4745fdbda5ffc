/*
 * Requests inspection form templates in a language. The template id is nullable, so a request can
 * be sent without one.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class InspectionFormTemplateInfo
    {
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public int? InspectionFormTemplateId { get; set; }
    }
}
