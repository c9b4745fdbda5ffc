using WellaVik.DataContract.WebApi.OrderHistory;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;

namespace WellaVik.Business.Inspections.QueryStack.Services.OrderHistory
{
	/// <summary>
	/// Past orders of a VIN from the server; none for an empty VIN or a
	/// failed call.
	/// </summary>
	public class OrderHistoryService : IOrderHistoryService
	{
		private readonly IOrderHistoryWebService _webService;

		public OrderHistoryService(IOrderHistoryWebService webService)
		{
			_webService = webService ?? throw new ArgumentNullException(nameof(webService));
		}

		public async Task<List<OrderHistoryDto>> GetOrdersHistory(string vin)
		{
			if (string.IsNullOrWhiteSpace(vin))
			{
				return new List<OrderHistoryDto>();
			}

			var result = await _webService.GetOrderHistory(vin);
			return result?.OrderList ?? new List<OrderHistoryDto>();
		}
	}
}
