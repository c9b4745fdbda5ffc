/*
 * Returns the outcome of a password-reset request as a user id, a token and a status enum,
 * alongside the shared MobileApiResult fields.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.LogIn
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
	public class RequestPasswordResetResult : MobileApiResult
	{
		[DataMember]
		public int UserId { get; set; }

		[DataMember]
		public string Token { get; set; }

		[DataMember]
		public RequestPasswordResetStatus Status { get; set; }
	}
}
