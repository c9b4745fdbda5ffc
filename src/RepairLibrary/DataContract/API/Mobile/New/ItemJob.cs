/*
 * An item job with a string id and a description.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
	/// <summary>
	/// The pinned namespace equals the default one built from this CLR namespace, so the wire
	/// contract stays fixed if the type moves.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
	public class ItemJob
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Description { get; set; }
	}
}
