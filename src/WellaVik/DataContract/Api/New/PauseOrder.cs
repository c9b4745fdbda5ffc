/*
 * Holds the pause request for a repair order, together with an empty class named
 * MobileApiResponse.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    /// <summary>
    /// Has no DataContract attribute and no members.
    /// </summary>
    public class MobileApiResponse
    {
    }

    /// <summary>
    /// Derives from MobileApiRequest, so the app type travels along with the order number and the
    /// pause reason ID.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class PauseOrderInfo : MobileApiRequest
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }

        [DataMember]
        public int PauseReasonId { get; set; }
    }
}
