/*
 * Returns the outcome of a sign-in attempt: the user's id, display name, job title, initials, a
 * status value, an internal key for other APIs and an appointments flag. These sit on top of the
 * shared MobileApiResult fields.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.LogIn
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
	public class AuthenticateUserResult : MobileApiResult
	{
		[DataMember]
		public int UserId { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public string JobTitle { get; set; }

		[DataMember]
		public string Initials { get; set; }

		[DataMember]
		public AuthenticateUserStatus Status { get; set; }

        /// <summary>
        /// Inner auth key that could be used by other API's on successful authorization.
        /// </summary>
        [DataMember]
        public string InternalAuthKey { get; set; }

        [DataMember]
        public bool AllowSeeAppointments { get; set; }
	}
}
