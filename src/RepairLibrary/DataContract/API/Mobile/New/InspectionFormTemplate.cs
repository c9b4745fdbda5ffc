/*
 * Describes one inspection form template in a listing: its numeric id, display name, enterprise
 * name and whether inspection type details are shown. InspectionFormTemplateListResult returns a
 * list of these.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    public class InspectionFormTemplate
    {
        [DataMember]
        public int InspectionFormTemplateId { get; set; }

        [DataMember]
        public string InspectionFormTemplateName { get; set; }

        [DataMember]
        public string EnterpriseName { get; set; }

        [DataMember]
        public bool ShowInspectionTypeDetails { get; set; }
    }
}
