using WellaVik.DataContract.Api.Mobile.Base;
using RepairLibrary.DataContract.API.Mobile.New;
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
	/// <summary>
	/// Used as a root DataContract in cases when the service does not need to return any information to the client.
	/// </summary>
	[DataContract]
	public class EmptyDataContract : UploadResult
	{
	}
}
