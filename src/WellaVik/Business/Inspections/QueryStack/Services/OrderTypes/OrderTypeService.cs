using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.WebApi.OrderTypes;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;

namespace WellaVik.Business.Inspections.QueryStack.Services.OrderTypes
{
	/// <summary>
	/// The order types last received from the server, shared by every instance; the first read
	/// loads them when no refresh has yet.
	/// </summary>
	public class OrderTypeService : IOrderTypeService
	{
		private static IList<OrderTypeDto> _OrderTypes;

		private readonly IOrderTypesWebService _webService;

		public OrderTypeService(IOrderTypesWebService webService)
		{
			_webService = webService ?? throw new ArgumentNullException(nameof(webService));
		}

		public IList<OrderTypeDto> GetOrderTypes()
		{
			if (_OrderTypes == null)
			{
				Refresh(_webService).GetAwaiter().GetResult();
			}

			return _OrderTypes ?? new List<OrderTypeDto>();
		}

		/// <summary>
		/// A failed call keeps the list held before.
		/// </summary>
		public static async Task Refresh(IOrderTypesWebService webService)
		{
			var result = await webService.GetOrderTypes();
			if (result?.OrderTypeList != null && result.ErrorCode == MobileApiErrorCode.Success)
			{
				_OrderTypes = result.OrderTypeList;
			}
		}
	}
}
