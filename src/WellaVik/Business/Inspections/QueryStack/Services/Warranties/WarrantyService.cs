using WellaVik.DataContract.WebApi.Warranties;
using WellaVik.DataContract.WebApi.Warranties.Dto;

namespace WellaVik.Business.Inspections.QueryStack.Services.Warranties
{
	/// <summary>
	/// Warranty history of a VIN from the server; none for an empty VIN or a failed call.
	/// </summary>
	public class WarrantyService : IWarrantyService
	{
		private readonly IWarrantyWebService _webService;

		public WarrantyService(IWarrantyWebService webService)
		{
			_webService = webService ?? throw new ArgumentNullException(nameof(webService));
		}

		public async Task<List<WarrantyDto>> GetForVehicle(string vin)
		{
			if (string.IsNullOrWhiteSpace(vin))
			{
				return new List<WarrantyDto>();
			}

			var result = await _webService.GetWarranties(vin);
			return result?.WarrantyList ?? new List<WarrantyDto>();
		}
	}
}
