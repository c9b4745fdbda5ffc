/*
 * Response with two lists: the shop's item types and its form templates. Each item type has an id,
 * a name, a ShowOnlyInTemplate flag and its comment templates. A form template has an id, names
 * and named systems. Each system lists type details that point at an item type by the integer
 * TypeId plus a details string, so templates refer to types by number rather than holding copies.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.TypesAndTemplates
{
    /// <summary>
    /// The shop's item types (with their comment templates) and form templates.
    /// </summary>
    [DataContract]
    public class TemplatesAndTypesResultDataContract : MobileApiResult
    {
        [DataMember]
        public List<InspectionItemTypeDataContract> Types { get; set; }

        [DataMember]
        public List<InspectionFormTemplateDataContract> Templates { get; set; }
    }

    [DataContract]
    public class InspectionItemTypeDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool ShowOnlyInTemplate { get; set; }

        [DataMember]
        public List<RepairTypeComment> CommentTemplates { get; set; }
    }

    [DataContract]
    public class InspectionFormTemplateDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string EnterpriseName { get; set; }

        /// <summary>
        /// A list member that is absent from the payload stays null after DataContract
        /// deserialization, so readers must check it before iterating.
        /// </summary>
        [DataMember]
        public List<InspectionFormTemplateSystemDataContract> Systems { get; set; }
    }

    [DataContract]
    public class InspectionFormTemplateSystemDataContract
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<InspectionItemTypeDetailsDataContract> Types { get; set; }
    }

    [DataContract]
    public class InspectionItemTypeDetailsDataContract
    {
        [DataMember]
        public int TypeId { get; set; }

        [DataMember]
        public string Details { get; set; }
    }
}
