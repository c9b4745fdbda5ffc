/*
 * Supplies the order history list with the past orders for the VIN held in its constructor
 * argument, fetched from the order history service.
 */
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.QueryStack.Services.OrderHistory;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.AndroidUI.Views.Inspection.OrderHistory
{
	/// <summary>
	/// Past repair orders of one vehicle, loaded off the UI thread each time the screen shows.
	/// </summary>
	public class OrderHistoryViewModel : ItemsViewModelBase<OrderHistoryDto, OrderHistoryItemViewModel>
	{
		private readonly IOrderHistoryService _OrderHistoryService;
		/// <summary>
		/// ConstructorArg is a data contract whose only member is the VIN, so it can be serialized.
		/// </summary>
		private readonly ConstructorArg _Arg;

		public OrderHistoryViewModel(IOrderHistoryService orderHistoryService, ConstructorArg arg)
		{
			_OrderHistoryService = orderHistoryService ?? throw new ArgumentNullException(nameof(orderHistoryService));
			_Arg = arg;
		}

		/// <summary>
		/// A null argument gives a null VIN, which is passed on to the service unchanged.
		/// </summary>
		public string Vin => _Arg?.Vin;

		protected override bool AsyncLoad => true;

		protected override IList<OrderHistoryDto> GetItems()
		{
			// Blocks on the service's task until the list arrives.
			return _OrderHistoryService.GetOrdersHistory(Vin).GetAwaiter().GetResult();
		}

		[DataContract]
		public class ConstructorArg
		{
			public ConstructorArg(string vin)
			{
				Vin = vin;
			}

			[DataMember]
			public string Vin { get; private set; }
		}
	}
}
