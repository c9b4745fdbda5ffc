/*
 * An empty data contract whose namespace has to match the XML namespace the serializer expects.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
	[DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
	public class ContactInfo
	{
	}
}
