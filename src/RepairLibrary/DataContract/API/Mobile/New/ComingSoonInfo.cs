/*
 * Carries a feature name and a rating, both as plain strings, for the mobile API.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
	[DataContract]
	public class ComingSoonInfo
    {
		[DataMember]
		public string FeatureName { get; set; }
		[DataMember]
		public string Rating { get; set; }
    }
}
