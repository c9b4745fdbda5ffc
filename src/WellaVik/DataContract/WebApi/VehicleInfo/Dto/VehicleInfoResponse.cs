/*
 * Returns the looked-up customer and vehicle as CustomerDataResult; its one member goes on the
 * wire as Customer, not InfoDto.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.VehicleInfo.Dto
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration", 
		Name = "CustomerDataResult")]
	public class VehicleInfoResponse : MobileApiResult
	{
		[DataMember(Name = "Customer")]
        public ApiCustomerAndVehicleDto InfoDto { get; set; }
	}
}
