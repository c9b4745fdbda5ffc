/*
 * Tells the app whether to show a release popup and which link URL goes with it.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
	[DataContract]
	public class ReleaseInfo
	{
		[DataMember]
		public bool IsReleasePopupVisible { get; set; }

		[DataMember]
		public string LinkUrl { get; set; }
	}
}
