/*
 * Result of completing an upload, with an id and a file size as ints plus the inherited result
 * fields.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadFileCompleteResult : MobileApiResult
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int FileSize { get; set; }

    }
}
