using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Server settings sent with an answer; ApiVersion is the server's current API version.
    /// </summary>
    [DataContract]
    public class MobileApiConfiguration
    {
        [DataMember]
        public string ApiVersion { get; set; }
    }
}
