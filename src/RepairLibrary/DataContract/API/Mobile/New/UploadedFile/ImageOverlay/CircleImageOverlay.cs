/*
 * Circle overlay for an uploaded image: a CenterX/CenterY position plus the inherited Size.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile.ImageOverlay
{
    [DataContract]
    public class CircleImageOverlay : ImageOverlayBase
    {
        [DataMember]
        public float CenterX { get; set; }
        
        [DataMember]
        public float CenterY { get; set; }
    }
}
