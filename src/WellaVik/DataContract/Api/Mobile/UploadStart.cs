/*
 * Upload result with no extra members, serialized under the contract name StartUpload instead of
 * its class name.
 */
using System.Runtime.Serialization;
using WellaVik.DataContract.Api.Mobile.Base;

namespace WellaVik.DataContract.Api.Mobile
{
    [DataContract(Name = "StartUpload", Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class UploadStart : UploadResult
    {
        
    }
}
