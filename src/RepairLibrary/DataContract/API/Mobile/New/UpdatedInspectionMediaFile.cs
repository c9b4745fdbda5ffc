/*
 * Media file of an updated inspection, with its id, key, file type, overlay flag, URL and optional
 * duration.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UpdatedInspectionMediaFile
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Serialized under the name Key, not OldId.
        /// </summary>
        [DataMember(Name = "Key")]
        public Guid OldId { get; set; }

        [DataMember]
        public FileType FileType { get; set; }

        [DataMember]
        public bool HasOverlays { get; set; }

        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Serialized as Duration; it is null when no value is set.
        /// </summary>
        [DataMember(Name = "Duration")]
        public int? DurationSeconds { get; set; }
    }
}
