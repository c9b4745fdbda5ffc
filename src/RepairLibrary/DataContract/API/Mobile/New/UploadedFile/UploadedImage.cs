/*
 * Image upload tied to a RepairId, with an order number, a file creation time and a list of
 * overlays whose subtypes ImageOverlayBase declares as known types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract]
    public class UploadedImage : UploadedFileBase
    {
        [DataMember]
        public int RepairId { get; set; }
        
        [DataMember]
        public short OrderNumber { get; set; }
        
        [DataMember]
        public List<ImageOverlay.ImageOverlayBase> OverlayList { get; set; }

        [DataMember]
        public DateTime FileCreatedDateTime { get; set; }
    }
}
