using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Uses the default namespace derived from the CLR namespace.
    /// </summary>
    [DataContract]
    public class AuthenticationInfo
    {
        [DataMember]
        public string MobileApplicationVersion { get; set; }
    }

    [DataContract]
    public class AuthenticationRequestInfo
    {
        [DataMember]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Enum from the WcfClient common library, serialized by member name.
        /// </summary>
        [DataMember]
        public WellaVik.WcfClient.Common.MobileDeviceType MobileDeviceType { get; set; }

        [DataMember]
        public String UserName { get; set; }

        [DataMember]
        public String RepairShopName { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// A flag that tell's CM API that user names must be checked by their uniqueness.
        /// A 'false' value means that a set of users will be chosen from DB ignoring a 'UserName' field.
        /// </summary>
        [DataMember]
        public bool CheckUserExistence { get; set; }

        /// <summary>
        /// Carries the app version so the server can check it against ReleaseInfo.
        /// </summary>
        [DataMember]
        public string MobileApplicationVersion { get; set; }
    }
}
