/*
 * Arrow overlay for an uploaded image: a PointX/PointY position plus the inherited Size.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile.ImageOverlay
{
    [DataContract]
    public class ArrowImageOverlay : ImageOverlayBase
    {
        [DataMember]
        public float PointX { get; set; }
        
        [DataMember]
        public float PointY { get; set; }
    }
}
