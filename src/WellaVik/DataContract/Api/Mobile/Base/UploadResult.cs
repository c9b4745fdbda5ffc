using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.Mobile.Base
{
    /// <summary>
    /// Base of the old upload protocol's answers.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class UploadResult : MobileApiResult
    {
    }
}
