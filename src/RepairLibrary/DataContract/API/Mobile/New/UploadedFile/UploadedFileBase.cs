/*
 * Empty base for all uploaded file types; its KnownType list lets the serializer accept any of the
 * seven subtypes where the base is declared, so a new subtype needs an entry here.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract]
    [KnownType(typeof(UploadedImage))]
    [KnownType(typeof(UploadedVideo))]
    [KnownType(typeof(UploadedAudio))]
    [KnownType(typeof(UploadedSignature))]
    [KnownType(typeof(UploadedDeliverySignature))]
    [KnownType(typeof(UploadedTechnicianSignature))]
    [KnownType(typeof(UploadedTeamMemberSignature))]
    public class UploadedFileBase
    {

    }
}
