/*
 * Warranty history for the VIN in the constructor argument. GetItems fetches the list from the
 * warranty service, and the ItemsViewModelBase base turns it into WarrantyItemViewModel rows.
 */
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.QueryStack.Services.Warranties;
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Warranties
{
	/// <summary>
	/// Warranty history of one vehicle, loaded off the UI thread each time the screen shows.
	/// </summary>
	public class WarrantyViewModel : ItemsViewModelBase<WarrantyDto, WarrantyItemViewModel>
	{
		private readonly IWarrantyService _WarrantyService;
		private readonly ConstructorArg _Arg;

		public WarrantyViewModel(IWarrantyService warrantyService, ConstructorArg arg)
		{
			_WarrantyService = warrantyService ?? throw new ArgumentNullException(nameof(warrantyService));
			_Arg = arg;
		}

		/// <summary>
		/// Null when the screen was opened without an argument, and that null is passed on to the
		/// service.
		/// </summary>
		public string Vin => _Arg?.Vin;

		protected override bool AsyncLoad => true;

		protected override IList<WarrantyDto> GetItems()
		{
			// Blocks until the service's task completes; a failure from the service is rethrown
			// here.
			return _WarrantyService.GetForVehicle(Vin).GetAwaiter().GetResult();
		}

		[DataContract]
		public class ConstructorArg
		{
			/// <summary>
			/// The setter is private, so the VIN is fixed once constructed; the DataMember
			/// attribute still lets the argument be serialized.
			/// </summary>
			public ConstructorArg(string vin)
			{
				Vin = vin;
			}

			[DataMember]
			public string Vin { get; private set; }
		}
	}
}
