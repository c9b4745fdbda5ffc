using WellaVik.DataContract.WebApi.Offers.Dto;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Offers
{
	/// <summary>
	/// Модель представления акционного предложения.
	/// </summary>
	public class OfferItemViewModel : DataModelBase<OfferDto>
	{
		public OfferItemViewModel(OfferDto dto)
			: base(dto)
		{ }

		/// <summary>
		/// Заголовок предложения.
		/// </summary>
		public string Name => this.DataContract.Title;
		/// <summary>
		/// Описание предложения.
		/// </summary>
		public string Description => DataContract.Description;
		/// <summary>
		/// Отформатированная цена.
		/// </summary>
		public string Price => PropertyFormattingHelper.GetFormattedPrice(DataContract.Price, false);
	}
}
