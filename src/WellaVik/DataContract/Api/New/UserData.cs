/*
 * Request and response contracts for one user's data. The request names a user ID and an internal
 * key, and the reply returns the user's names, job title, initials, a status and an appointment
 * visibility flag.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    /// <summary>
    /// Does not derive from MobileApiRequest, so no app type is sent with it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class UserDataInfo
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string InternalAuthKey { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class UserDataResult : MobileApiResult
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        public string Initials { get; set; }

        [DataMember]
        public UserDataStatus Status { get; set; }

        /// <summary>
        /// Plain bool, so a reply without this element deserializes as false.
        /// </summary>
        [DataMember]
        public bool AllowSeeAppointments { get; set; }
    }
}
