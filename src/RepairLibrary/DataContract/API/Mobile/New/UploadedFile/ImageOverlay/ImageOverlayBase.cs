/*
 * Base of the image overlays; its KnownType attributes let the serializer read Arrow and Circle
 * subtypes from a list typed as this base.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile.ImageOverlay
{
    [DataContract]
    [KnownType(typeof(ArrowImageOverlay))]
    [KnownType(typeof(CircleImageOverlay))]
    public class ImageOverlayBase
    {
        [DataMember]
        public float Size { get; set; }
    }
}
