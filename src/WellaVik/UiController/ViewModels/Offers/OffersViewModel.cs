/*
 * Screen model for the offer list. On show it subscribes to the offers sync-finished event, fills
 * the list from what the service already holds, and asks the bus for a refresh. When the event
 * arrives, the list is rebuilt from the service and both busy flags are cleared on the UI thread.
 * Refresh is ignored while a load or refresh is pending, because only that event clears the flags.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Offers;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Offers;
using WellaVik.Business.Inspections.QueryStack.Services.Offers;
using WellaVik.DataContract.WebApi.Offers.Dto;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Offers
{
	public class OffersViewModel : ViewModelBase,
		IHandleMessage<OffersSyncFinishedEvent>
	{
		#region Fields
		private readonly IOfferService _offerService;
		private readonly IMessageBus _Bus;

		private bool _IsLoading;
		private IList<OfferItemViewModel> _Items;
		private bool _IsRefreshing;
		#endregion

		#region Constructor, Destructor
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="bus">Шина обмена сообщениями.</param>
		/// <param name="offerService">Сервис взаимодействия с данными предложений акций.</param>
		public OffersViewModel(IMessageBus bus, IOfferService offerService)
			: base()
		{
			_Bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_offerService = offerService ?? throw new ArgumentNullException(nameof(offerService));
		}
		#endregion

		#region Properties
		public bool IsLoading
		{
			get => _IsLoading;
			private set
			{
				// Equal values are skipped so no change notice is raised for them.
				if (_IsLoading == value)
				{
					return;
				}

				_IsLoading = value;
				OnPropertyChanged(nameof(IsLoading));
			}
		}
		/// <summary>
		/// Список предложений.
		/// </summary>
		public IList<OfferItemViewModel> Items
		{
			get => _Items;
			private set
			{
				// This is a reference comparison, so each new list built by LoadDataImplement
				// notifies even if it holds the same offers.
				if (_Items == value)
				{
					return;
				}

				_Items = value;
				OnPropertyChanged(nameof(Items));
			}
		}

		public bool IsRefreshing
		{
			get => _IsRefreshing;
			private set
			{
				if (_IsRefreshing == value)
				{
					return;
				}

				_IsRefreshing = value;
				OnPropertyChanged(nameof(IsRefreshing));
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Действия, выполняемые после открытия экрана.
		/// </summary>
		public override void OnShow()
		{
			base.OnShow();

			_Bus.Subscribe<OffersSyncFinishedEvent>(this);
			Load();
		}
		/// <summary>
		/// Действия, выполняемые после закрытия экрана.
		/// </summary>
		public override void OnHide()
		{
			// Unsubscribing before the base hide stops sync events from being handled once hiding
			// starts.
			_Bus.Unsubscribe<OffersSyncFinishedEvent>(this);

			base.OnHide();
		}

		/// <summary>
		/// Загрузить данные на экран.
		/// </summary>
		public void Load()
		{
			// IsLoading stays true until Handle receives the sync event; until then Refresh
			// returns without doing anything.
			IsLoading = true;

			_Bus.Run(new RefreshOffersCommand());
			// Items are filled immediately from the service's current data, then rebuilt when the
			// sync finishes.
			LoadDataImplement();
		}
		/// <summary>
		/// Обновить данные на экране.
		/// </summary>
		public void Refresh()
		{
			// Prevents overlapping syncs. For example, during the first Load, IsLoading is true,
			// so a pull-to-refresh returns at once.
			if (IsRefreshing || IsLoading)
			{
				return;
			}

			IsRefreshing = true;

			_Bus.Run(new RefreshOffersCommand());
		}
		#endregion

		#region Private Methods
		/// <summary>
        /// Загрузка данных.
        /// </summary>
        private void LoadDataImplement()
		{
			IList<OfferDto> offers = _offerService.GetOffers();
			// A new item view model and a new list are created on every call.
			Items = offers.Select(CreateItemModel).ToList();
		}
		private OfferItemViewModel CreateItemModel(OfferDto dto)
		{
			return new OfferItemViewModel(dto);
		}
		#endregion

		#region IHandleMessage implementations
		void IHandleMessage<OffersSyncFinishedEvent>.Handle(OffersSyncFinishedEvent msg)
		{
			RunOnUiThread(() =>
			{
				LoadDataImplement();
				// Both flags are cleared together because one event ends either a Load or a
				// Refresh.
				IsLoading = false;
                IsRefreshing = false;
			});
		}
		#endregion
	}
}
