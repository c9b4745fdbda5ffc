/*
 * Requests the repair type list in the given language code.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class RepairTypeListInfo
    {
        [DataMember]
        public string LanguageCode { get; set; }
    }
}
