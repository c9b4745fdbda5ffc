/*
 * Settings returned to the mobile client: a file chunk size held as a 64-bit count, and the
 * subscribe, publish and secret keys for PubNub.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class GlobalSettings
    {
        [DataMember]
        public long FileChunkSize { get; set; }

        [DataMember]
        public string PubNubSubscribeKey { get; set; }

        [DataMember]
        public string PubNubPublishKey { get; set; }

        [DataMember]
        public string PubNubSecretKey { get; set; }
    }
}
