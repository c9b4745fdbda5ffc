/*
 * Carries a password-reset request: the email address, a language code, the repair shop name, and
 * the app version and device type, the same identifying fields sent when signing in.
 */
using System.Runtime.Serialization;
using WellaVik.WcfClient.Common;

namespace WellaVik.DataContract.Api.LogIn
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
	public class RequestPasswordResetInfo
	{
		[DataMember]
		public string EmailAddress { get; set; }

		[DataMember]
		public string LanguageCode { get; set; }

		[DataMember]
		public string RepairShopName { get; set; }

        [DataMember]
        public string MobileApplicationVersion { get; set; }

        [DataMember]
        public MobileDeviceType MobileDeviceType { get; set; }
	}
}
