/*
 * Holds one inspection item comment as an optional id, its text and a parameter string.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
    [DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class InspectionItemComment
    {
        /// <summary>
        /// Nullable, so a comment may carry no id.
        /// </summary>
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Parameter { get; set; }
    }
}
