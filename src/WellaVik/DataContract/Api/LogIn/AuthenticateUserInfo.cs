using System.Runtime.Serialization;
using WellaVik.WcfClient.Common;

namespace WellaVik.DataContract.Api.LogIn
{
	/// <summary>
	/// Sign-in payload; it carries the password in plain form as a property.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
	public class AuthenticateUserInfo
	{
		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string Password { get; set; }

		[DataMember]
		public string RepairShopName { get; set; }

        [DataMember]
        public string MobileApplicationVersion { get; set; }

        /// <summary>
        /// Sent together with the app version, letting the service know which client is calling.
        /// </summary>
        [DataMember]
        public MobileDeviceType MobileDeviceType { get; set; }

        /// <summary>
        /// Inner auth key that is obtained by using another API.
        /// If is not null, AuthenticateUser methods will try to authorize using this key.
        /// </summary>
        [DataMember]
        public string InternalAuthKey { get; set; }
	}
}
