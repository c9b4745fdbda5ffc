/*
 * Contact message sent from the mobile app, holding the sender email, device type, message text,
 * an attached log string and an internal-only routing flag.
 */
using System.Runtime.Serialization;
using WellaVik.WcfClient.Common;

namespace RepairLibrary.DataContract.API.Mobile.New
{
	[DataContract]
	public class ContactUsInfo
	{
		[DataMember]
		public string UserEmail { get; set; }
		[DataMember]
		public MobileDeviceType DeviceType { get; set; }
		[DataMember]
		public string Message { get; set; }
		[DataMember]
		public string Log { get; set; }
		[DataMember]
		public bool SendOnlyToInternalContacts { get; set; }
	}
}
