/*
 * Keeps one inspection and its vehicle info in fields and writes each edit straight to storage.
 * When a field model ends its edit, its handler compares the text with the stored value, saves
 * through InspectionLogic and marks the model dirty. Subclasses load their data in UpdateData and
 * then call SetLoadDataImplement, which copies the inspection into the field models, settles the
 * delivery and the order type, and raises the notices. OnShow subscribes to the bus and OnHide
 * unsubscribes; the bus handlers filter events and move UI work to the UI thread.
 */
using System;
using System.Globalization;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.DataAccess.Entities.Other;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Appointments;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo;
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Business.Inspections.QueryStack.Services;
using WellaVik.Business.Inspections.QueryStack.Services.Appointments;
using WellaVik.Business.Inspections.QueryStack.Services.OrderTypes;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Business.Logic;
using WellaVik.Business.Logic.Other;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;
using WellaVik.DataContract.WebApi.TowerStatus;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Inspection.Reception;

namespace WellaVik.UiController.Models.Inspection
{
	/// <summary>
	/// Reception of a vehicle (walk-in or from an appointment) on the inspection being received: RO,
	/// VIN, plates, KBA, tower, mileage, vehicle, order type, delivery and reasons. While shown it
	/// listens for the vehicle lookups and the order creation of its inspection.
	/// </summary>
	public abstract class ReceptionViewModelBase : ViewModelBase,
		IHandleMessage<RepairOrderCreatedEvent>,
		IHandleMessage<CreateOrderInDmsFailedEvent>,
		IHandleMessage<VehicleInfoFoundEvent>,
		IHandleMessage<VehicleInfoNotFoundInDmsEvent>,
		IHandleMessage<VehicleInfoNotFoundInCmosEvent>
	{
		/// <summary>
		/// Lowest year that YearsList offers and SelectedYear accepts; the highest is next year.
		/// With the clock's year Y, the list holds Y+1 down to 1950, which is Y−1948 entries.
		/// </summary>
		public const int MinYear = 1950;

		#region Fields

		/// <summary>
		/// Protected so that subclasses can send commands; the same bus delivers the five events
		/// this class handles while it is shown.
		/// </summary>
		protected readonly IMessageBus _bus;
		protected readonly IAppointmentsQueryService _AppointmentQueryService;
		private readonly IDeliveryTimeService _DeliveryTimeService;
		private readonly IOrderTypeService _OrderTypeService;

		/// <summary>
		/// Null until SetLoadDataImplement runs. The bus handlers and OnResult check for null,
		/// while the field edit handlers assume a load has already happened.
		/// </summary>
		protected OrmTest.Inspection _Inspection;
		/// <summary>
		/// May stay null until a make, model or year is chosen; GetOrCreateVehicleInfo then makes
		/// one with the inspection's VIN.
		/// </summary>
		protected VehicleInfo _VehicleInfo;
		/// <summary>
		/// Set when the VIN or the KBA changes; this class sets it but never clears or reads it.
		/// </summary>
		protected bool _NeedCheckFormManufacturerApprovedTemplate;

		private AppointmentDetailed _AppointmentDetails;
		private bool _IsDirty;
		private bool _IsLoading;
		private DateTime? _SelectedDeliveryDate;
		private SelectableItemModel _SelectedDeliveryTime;
		/// <summary>
		/// Rebuilt by RefreshDeliveryTimes for the selected date; each item's Data is a DateTime.
		/// </summary>
		private List<SelectableItemModel> _DeliveryTimeList = new List<SelectableItemModel>();
		/// <summary>
		/// Replaced as a whole by SetLoadedDataAppintment; ReasonsCaption reads which items are
		/// ticked.
		/// </summary>
		private List<SelectableItemModel> _ReasonsList = new List<SelectableItemModel>();
		/// <summary>
		/// Replaced on the UI thread after LoadOrderTypes has fetched the types; each item's Data
		/// holds an OrderTypeDto.
		/// </summary>
		private List<SelectableItemModel> _OrderTypeList = new List<SelectableItemModel>();
		/// <summary>
		/// Id of the inspection last filled from the appointment, so a later first load of the same
		/// inspection does not fill it again. OnVinChanged resets it to 0, so the next first load
		/// fills again.
		/// </summary>
		private int _FilledFromAppointmentId;

		#endregion

		#region Constructors

		/// <summary>
		/// The base gets null for both the view and the runner; the runner then comes from
		/// IocHelper on the first thread call.
		/// </summary>
		protected ReceptionViewModelBase(IMessageBus bus, IAppointmentsQueryService appointmentQueryService, IDeliveryTimeService deliveryTimeService, IOrderTypeService orderTypeService)
			: base(null, null)
		{
			_bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_AppointmentQueryService = appointmentQueryService ?? throw new ArgumentNullException(nameof(appointmentQueryService));
			_DeliveryTimeService = deliveryTimeService ?? throw new ArgumentNullException(nameof(deliveryTimeService));
			_OrderTypeService = orderTypeService ?? throw new ArgumentNullException(nameof(orderTypeService));

			// Taken from the container rather than injected; IocHelper builds a new one on each
			// Get unless it is registered as a singleton.
			CustomerVehicleSearchViewModel = IocHelper.Get<CustomerVehicleSearchViewModel>();

			// These handlers are attached once and not detached anywhere in this class; the field
			// models belong to this object, so the handlers live exactly as long as it does.
			RoNumberFieldModel.EditFinished += RoNumberFieldModel_EditFinished;
			TypedVinFieldModel.EditFinished += TypedVinFieldModel_EditFinished;
			PlatesFieldModel.EditFinished += PlatesFieldModel_EditFinished;
			KbaFieldModel.EditFinished += KbaFieldModel_EditFinished;
			TowerFieldModel.EditFinished += TowerFieldModel_EditFinished;
			MileageFieldModel.EditFinished += MileageFieldModel_EditFinished;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised on the UI thread by the default OnOrderCreated when the bus reports an order for
		/// this inspection.
		/// </summary>
		public event EventHandler OrderCreated;

		/// <summary>
		/// Raised on the UI thread with the DMS message or, when there is none, the error code's
		/// text.
		/// </summary>
		public event EventHandler<OrderCreateFailedEventArgs> OrderCreateFailed;

		/// <summary>
		/// The argument is the list of missing field names that ValidateOrder builds.
		/// </summary>
		public event EventHandler<string> ValidationFailed;

		/// <summary>
		/// Raised on the UI thread with the number of the order that holds the tower.
		/// </summary>
		public event EventHandler<TowerInUseEventAgrs> TowerWithExistingRoFound;

		public event EventHandler<VehicleInfoSearchFailedEventArgs> VehicleInfoNotFoundInDms;

		public event EventHandler<VehicleInfoSearchFailedEventArgs> VehicleInfoNotFoundInCmos;

		/// <summary>
		/// Carries MinYear and next year as the range that is accepted.
		/// </summary>
		public event EventHandler<WrongYearEventAgrs> InvalidYearValueEntered;

		public event EventHandler InspectionWithExistingRoFound;

		#endregion

		#region Overridable

		/// <summary>
		/// A failed order creation tagged with this appointment id also reaches this screen; a null
		/// value leaves the inspection id as the only match.
		/// </summary>
		public abstract string AppointmentId { get; }

		public virtual bool ShowDeliverySignature => false;

		public virtual bool ShowConsumerInformation => true;

		/// <summary>
		/// Read on each access, so a changed user setting shows after the next notice for this
		/// property, such as the one RefreshAll raises.
		/// </summary>
		public virtual bool ShowVehicleInfo => UserSettingsLogic.Instance.EnableVehicleInformationField;

		public virtual bool IsAppointmentReception => false;

		public virtual bool ShowKba => AppStateLogic.Instance.UseKbaField;

		public virtual bool CanEditDeliveryTime => true;

		/// <summary>
		/// The subclass's load, which OnShow runs; an exception from it is only logged as a
		/// warning.
		/// </summary>
		protected abstract Task UpdateData();

		/// <summary>
		/// Saves the reception and closes the screen.
		/// </summary>
		public virtual void Apply()
		{
			// Saved once more even though each edit already saved. HasChanges then tells whether
			// any edit marked this model dirty.
			InspectionLogic.Save(_Inspection);
			Result = new DefaultViewModelResult { HasChanges = IsDirty };
			// When the screen has not set a view, the result is still set but nothing closes.
			View?.Close(false);
		}

		/// <summary>
		/// Runs on the UI thread from the bus handler, after IsLoading has been cleared.
		/// </summary>
		protected virtual void OnOrderCreated(RepairOrderCreatedEvent evt)
		{
			OrderCreated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// An appointment's reception may not take an order number another inspection has: the number
		/// is put back and InspectionWithExistingRoFound raised.
		/// </summary>
		protected virtual void RoNumberFieldModel_EditFinished(object sender, EventArgs e)
		{
			var value = RoNumberFieldModel.Value;
			// Only an appointment's reception is checked, and an empty or unchanged number passes.
			// This base method only checks the number and never writes it to the inspection.
			if (!IsAppointmentReception || string.IsNullOrEmpty(value) || value == _Inspection.RoNumber)
				return;

			// A match on any other id counts: editing inspection 5 to a number that inspection 7
			// holds puts the old number back.
			if (InspectionLogic.GetByRoNumber(value, true).Any(x => x.Id != _Inspection.Id))
			{
				// Setting Value raises a property notice but not EditFinished, so this line does
				// not run the handler again.
				RoNumberFieldModel.Value = _Inspection.RoNumber;
				InspectionWithExistingRoFound?.Invoke(this, EventArgs.Empty);
			}
		}

		protected virtual void OnPlatesChanged()
		{
			// IsPlatesEmpty reads _Inspection.Plates, so the caller has to store the plates before
			// calling this.
			IsDirty = true;
			OnPropertyChanged(nameof(IsPlatesEmpty));
		}

		/// <summary>
		/// Jobs chosen for the former vehicle no longer apply and are deleted, nor do its make, model,
		/// year and plates, so the new VIN's vehicle is looked up and its appointment fills the
		/// reception; the manufacturer's template is looked up again.
		/// </summary>
		protected virtual void OnVinChanged()
		{
			IsDirty = true;
			_NeedCheckFormManufacturerApprovedTemplate = true;
			_FilledFromAppointmentId = 0;
			DeleteJobs();
			// Only a vehicle that is already set is dropped: the plates and the vehicle link are
			// cleared, and the screen reloads the same inspection with no vehicle info.
			if (IsVehicleInfoSet)
			{
				_Inspection.Plates = null;
				_Inspection.VehicleInfoId = null;
				SaveInspection();
				// isReload true keeps the stored delivery and skips the appointment fill.
				SetLoadDataImplement(_Inspection, null, true);
			}
			OnPropertyChanged(nameof(Vin));
			OnPropertyChanged(nameof(IsHistorySectionVisible));
		}

		#endregion

		#region Properties

		public CustomerVehicleSearchViewModel CustomerVehicleSearchViewModel { get; }

		/// <summary>
		/// Each model's end of edit goes to a handler wired up in the constructor; until then Value
		/// holds the text as typed.
		/// </summary>
		public EditableFieldModel RoNumberFieldModel { get; } = new EditableFieldModel();
		public EditableFieldModel TypedVinFieldModel { get; } = new EditableFieldModel();
		public EditableFieldModel PlatesFieldModel { get; } = new EditableFieldModel();
		public EditableFieldModel KbaFieldModel { get; } = new EditableFieldModel();
		public EditableFieldModel TowerFieldModel { get; } = new EditableFieldModel();
		public EditableFieldModel MileageFieldModel { get; } = new EditableFieldModel();

		/// <summary>
		/// 0 while no inspection is loaded; the storage queries below filter on this id.
		/// </summary>
		public int InspectionId => _Inspection?.Id ?? 0;

		public AppointmentDetailed AppointmentDetails
		{
			get { return _AppointmentDetails; }
			set
			{
				// There is no equality check, so every set raises a notice, even for the same
				// value.
				_AppointmentDetails = value;
				OnPropertyChanged(nameof(AppointmentDetails));
			}
		}

		public bool IsDirty
		{
			get { return _IsDirty; }
			protected set
			{
				if (_IsDirty == value)
					return;

				_IsDirty = value;
				OnPropertyChanged(nameof(IsDirty));
			}
		}

		public bool IsLoading
		{
			get { return _IsLoading; }
			set
			{
				if (_IsLoading == value)
					return;

				_IsLoading = value;
				OnPropertyChanged(nameof(IsLoading));
			}
		}

		/// <summary>
		/// Set when a bad year is refused; this class only ever sets it to true.
		/// </summary>
		public bool IsInvalidYearPopupShown { get; set; }

		public string Vin => _Inspection?.Vin;

		public string ScannedVin
		{
			get { return _Inspection?.ScannedVin; }
			set
			{
				// Without an inspection the value is dropped rather than kept for later.
				if (_Inspection == null || _Inspection.ScannedVin == value)
					return;

				_Inspection.ScannedVin = value;
				OnPropertyChanged(nameof(ScannedVin));
				OnPropertyChanged(nameof(ScannedVinLabel));
			}
		}

		/// <summary>
		/// Shows the scan prompt text while no VIN has been scanned.
		/// </summary>
		public string ScannedVinLabel => string.IsNullOrEmpty(ScannedVin) ? CmMessages.RoNumberAndVin.VinRescanScan : ScannedVin;

		public bool IsPlatesEmpty => string.IsNullOrEmpty(_Inspection?.Plates);

		public bool IsDmsEnabled => AppStateLogic.Instance.VehicleReceptionIntegrationEnabled;

		public bool IsRoNumberInputAllowed => Settings.IsRoNumberInputAllowed;

		/// <summary>
		/// Not when the DMS gives the number.
		/// </summary>
		public bool IsRoNumberRequired => IsRoNumberInputAllowed && !IsDmsEnabled;

		public bool IsReceptonSignatureRequired => Settings.IsReceptonSignatureRequired;

		public bool IsDeliverySignatureRequired => Settings.IsDeliverySignatureRequired;

		public bool IsDeliveryDayRequired => Settings.IsDeliveryDayRequired;

		public bool IsDeliveryHourRequired => Settings.IsDeliveryHourRequired;

		public bool IsManufacturerRequired => Settings.IsBrandRequired;

		public bool IsModelRequired => Settings.IsModelRequired;

		public bool IsYearRequired => Settings.IsYearRequired;

		/// <summary>
		/// Required only when visible, which means only with the DMS integration on.
		/// </summary>
		public bool IsOrderTypeRequired => IsOrderTypeVisible && Settings.IsOrderTypeRequired;

		public bool IsTeamMemberSignatureEnabled => Settings.IsTeamMemberSignatureEnabled;

		public bool IsWarrantyHistoryEnabled => Settings.IsWarrantyHistoryEnabled;

		public bool IsOrderHistoryEnabled => Settings.IsOrderHistoryEnabled;

		public bool IsHistorySectionVisible => (IsWarrantyHistoryEnabled || IsOrderHistoryEnabled) && !string.IsNullOrEmpty(Vin);

		public bool IsConsumerInfoEmpty
		{
			get
			{
				var consumer = InspectionConsumerInfoLogic.GetForInspection(InspectionId);
				// Reads storage on each access. Landline counts too, and a whitespace-only value
				// counts as filled, because IsNullOrEmpty only catches null and "".
				return consumer == null || new[] { consumer.FirstName, consumer.LastName, consumer.Email, consumer.Phone, consumer.Landline }.All(string.IsNullOrEmpty);
			}
		}

		public int AudioCount
		{
			get
			{
				lock (DbContext.Locker)
				{
					// Both queries run under the shared DbContext lock. The item ids are loaded
					// first, then all audio files are read and counted in memory by item id.
					var items = DbContext.DB.Table<InspectionItem>().Where(x => x.InspectionId == InspectionId).ToList().Select(x => x.Id).ToList();
					return DbContext.DB.Table<MediaFile>().Where(x => x.Type == MediaFileType.Audio).ToList().Count(x => items.Contains(x.InspectionItemId));
				}
			}
		}

		public bool HasAudio => AudioCount > 0;

		public int AdditionalNotesCount => _Inspection == null ? 0 : AdditionalNotesLogic.GetForInspection(_Inspection, true).Count;

		/// <summary>
		/// Each kind of signature is a separate table, queried by inspection id.
		/// </summary>
		public bool HasSignature => HasSignatureOf<SignatureMediaFile>();

		public bool HasDeliverySignature => HasSignatureOf<DeliverySignatureMediaFile>();

		public bool HasTeamMemberSignature => HasSignatureOf<TeamMemberSignatureMediaFile>();

		/// <summary>
		/// Read from ReceptionSettingsLogic on each use, so a change in the settings applies to the
		/// next check.
		/// </summary>
		private static ReceptionSettings Settings => ReceptionSettingsLogic.Instance;

		#endregion

		#region Vehicle

		/// <summary>
		/// A make counts only when it is not the default one, while any model or year counts on its
		/// own. For example, the default make alone is not set, but the default make with a year
		/// is.
		/// </summary>
		public bool IsVehicleInfoSet => _VehicleInfo != null && (!string.IsNullOrEmpty(_VehicleInfo.Make) && !_VehicleInfo.IsMakeDefault || !string.IsNullOrEmpty(_VehicleInfo.Model) || _VehicleInfo.Year != null);

		public string ManufacturerString => _VehicleInfo?.Make;

		public string ModelString => _VehicleInfo?.Model;

		/// <summary>
		/// The invariant culture keeps the year as plain digits, which CreateItem compares with the
		/// YearsList captions.
		/// </summary>
		public string YearString => _VehicleInfo?.Year?.ToString(CultureInfo.InvariantCulture);

		public bool IsManufacturerSelected => !string.IsNullOrEmpty(ManufacturerString);

		public bool IsModelSelected => !string.IsNullOrEmpty(ModelString);

		public bool IsYearSelected => _VehicleInfo?.Year != null;

		/// <summary>
		/// A vehicle decoded by the server is not edited by hand.
		/// </summary>
		public bool CanSelectManufacturer => _VehicleInfo == null || !_VehicleInfo.FromScannedVin;

		public bool CanSelectModel => CanSelectManufacturer && IsManufacturerSelected;

		public bool CanSelectYear => CanSelectManufacturer;

		/// <summary>
		/// Rebuilt on each read; the item that matches the current value, ignoring case, comes
		/// already ticked.
		/// </summary>
		public List<SelectableItemModel> ManufacturerList => VehicleMakeLogic.GetAll().Select(x => CreateItem(x.VehicleMakeName, ManufacturerString)).ToList();

		public List<SelectableItemModel> ModelsList => VehicleMakeLogic.GetModels(ManufacturerString).Select(x => CreateItem(x.VehicleModelName, ModelString)).ToList();

		public List<SelectableItemModel> YearsList
		{
			get
			{
				var years = new List<SelectableItemModel>();
				// Counts down from next year, so the newest year comes first.
				for (var year = SystemUtilities.Now.Year + 1; year >= MinYear; year--)
				{
					years.Add(CreateItem(year.ToString(CultureInfo.InvariantCulture), YearString));
				}
				return years;
			}
		}

		/// <summary>
		/// Another make drops the model of the former one.
		/// </summary>
		public void SetManufacturerManually(SelectableItemModel item)
		{
			// An empty caption is ignored, so the make cannot be cleared through this method.
			if (item == null || string.IsNullOrEmpty(item.Caption))
				return;

			var vehicleInfo = GetOrCreateVehicleInfo();
			// The comparison ignores case: "ford" after "Ford" keeps the model but stores the new
			// spelling.
			if (!string.Equals(vehicleInfo.Make, item.Caption, StringComparison.OrdinalIgnoreCase))
			{
				vehicleInfo.Model = null;
			}
			vehicleInfo.Make = item.Caption;
			// A make chosen by hand is never the default, which makes IsVehicleInfoSet true.
			vehicleInfo.IsMakeDefault = false;
			// SaveVehicleInfo also links the inspection and raises the vehicle notices.
			SaveVehicleInfo();
		}

		public SelectableItemModel SelectedModel
		{
			set
			{
				// There is no getter, because the view only writes the choice; null is ignored.
				if (value == null)
					return;

				// GetOrCreateVehicleInfo reads _Inspection.Vin, so an inspection must be loaded
				// first.
				GetOrCreateVehicleInfo().Model = value.Caption;
				SaveVehicleInfo();
			}
		}

		/// <summary>
		/// A year that is not a number from MinYear to next year is refused with InvalidYearValueEntered.
		/// </summary>
		public SelectableItemModel SelectedYear
		{
			set
			{
				if (value == null)
					return;

				var maxYear = SystemUtilities.Now.Year + 1;
				// NumberStyles.None refuses signs, spaces and separators: "2001" passes, but "
				// 2001" and "-5" do not. With the clock's year Y, the value Y+2 is out of range.
				if (!int.TryParse(value.Caption, NumberStyles.None, CultureInfo.InvariantCulture, out var year) || year < MinYear || year > maxYear)
				{
					// The flag is set before the event is raised, so handlers already see it as
					// true.
					IsInvalidYearPopupShown = true;
					InvalidYearValueEntered?.Invoke(this, new WrongYearEventAgrs(MinYear, maxYear));
					return;
				}

				GetOrCreateVehicleInfo().Year = year;
				SaveVehicleInfo();
			}
		}

		public void ResetYear()
		{
			// When there is nothing to clear, nothing is saved and no notice is raised.
			if (_VehicleInfo?.Year == null)
				return;

			_VehicleInfo.Year = null;
			SaveVehicleInfo();
		}

		#endregion

		#region Order type, delivery, reasons

		public bool IsOrderTypeVisible => IsDmsEnabled;

		/// <summary>
		/// Empty until LoadOrderTypes finishes, and stays empty if the fetch fails.
		/// </summary>
		public bool IsOrderTypeEnabled => OrderTypeList.Count > 0;

		public List<SelectableItemModel> OrderTypeList => _OrderTypeList;

		/// <summary>
		/// Caption of the ticked item; it is null while the types are loading, even if the
		/// inspection holds a key.
		/// </summary>
		public string OrderTypeString => _OrderTypeList.FirstOrDefault(x => x.IsSelected)?.Caption;

		/// <summary>
		/// Reads the stored key, not the list, so it can be true before the list arrives.
		/// </summary>
		public bool IsOrderTypeSelected => !string.IsNullOrEmpty(_Inspection?.OrderTypeKey);

		public SelectableItemModel SelectedOrderType
		{
			set
			{
				// Ignored without an inspection, because the key is stored on the inspection.
				if (value == null || _Inspection == null)
					return;

				foreach (var item in _OrderTypeList)
				{
					item.IsSelected = item == value;
				}
				// An item whose Data is not an OrderTypeDto stores a null key.
				_Inspection.OrderTypeKey = (value.Data as OrderTypeDto)?.Key;
				SaveInspection();
				OnPropertyChanged(nameof(OrderTypeString));
				OnPropertyChanged(nameof(IsOrderTypeSelected));
			}
		}

		public bool CanEditDeliveryDate => true;

		public DateTime? SelectedDeliveryDate
		{
			get { return _SelectedDeliveryDate; }
			set
			{
				// Only the date part is kept, so picking the same day at another time changes
				// nothing.
				var date = value?.Date;
				if (_SelectedDeliveryDate == date)
					return;

				_SelectedDeliveryDate = date;
				// The order matters: RefreshDeliveryTimes clears the chosen time, and then
				// StoreDelivery saves the bare date as the delivery.
				RefreshDeliveryTimes();
				StoreDelivery();
			}
		}

		public string SelectedDeliveryDateString => PropertyFormattingHelper.GetUkFormatDateString(SelectedDeliveryDate);

		public bool IsDeliveryDateSelected => SelectedDeliveryDate != null;

		public List<SelectableItemModel> DeliveryTimeList => _DeliveryTimeList;

		/// <summary>
		/// One of DeliveryTimeList (Data holds the time).
		/// </summary>
		public SelectableItemModel SelectedDeliveryTime
		{
			get { return _SelectedDeliveryTime; }
			set
			{
				if (_SelectedDeliveryTime == value)
					return;

				_SelectedDeliveryTime = value;
				foreach (var item in _DeliveryTimeList)
				{
					item.IsSelected = item == value;
				}
				// Stores the slot's full time as the delivery, or the bare date when no slot is
				// chosen.
				StoreDelivery();
			}
		}

		public string SelectedDeliveryTimeString => _SelectedDeliveryTime?.Caption;

		public bool IsDeliveryTimeSelected => _SelectedDeliveryTime != null;

		public List<SelectableItemModel> ReasonsList => _ReasonsList;

		/// <summary>
		/// e.g. ticked "Brakes" and "Oil" give "Brakes, Oil"; with nothing ticked the caption is an
		/// empty string.
		/// </summary>
		public string ReasonsCaption => string.Join(", ", _ReasonsList.Where(x => x.IsSelected).Select(x => x.Caption));

		/// <summary>
		/// Ticking an item in place raises no notice here; this method raises the notice for the
		/// caption.
		/// </summary>
		public void RefreshReasonsCaption()
		{
			OnPropertyChanged(nameof(ReasonsCaption));
		}

		#endregion

		#region Public methods

		/// <summary>
		/// async void, because the override has to match the void hook; nothing awaits OnShow, so a
		/// failure in UpdateData is caught here.
		/// </summary>
		public override async void OnShow()
		{
			base.OnShow();
			// Adds each of the five handler interfaces only once, even when OnShow runs again.
			_bus.Subscribe(this);
			// Started before UpdateData and not awaited, so the order types can arrive before or
			// after the load.
			LoadOrderTypes();
			try
			{
				await UpdateData();
			}
			catch (Exception ex)
			{
				LogHelper.WarnException(ex);
			}
		}

		public override void OnHide()
		{
			base.OnHide();
			// One call per handled type, because Unsubscribe removes only one type's entry.
			_bus.Unsubscribe<RepairOrderCreatedEvent>(this);
			_bus.Unsubscribe<CreateOrderInDmsFailedEvent>(this);
			_bus.Unsubscribe<VehicleInfoFoundEvent>(this);
			_bus.Unsubscribe<VehicleInfoNotFoundInDmsEvent>(this);
			_bus.Unsubscribe<VehicleInfoNotFoundInCmosEvent>(this);
		}

		/// <summary>
		/// A scanned VIN or plate coming back from the scanner screens.
		/// </summary>
		public override void OnResult(object result)
		{
			base.OnResult(result);
			if (_Inspection == null)
				return;

			// Only a new VIN is taken; scanning the same VIN again changes nothing.
			if (result is VinScanningResult vin && !string.IsNullOrEmpty(vin.Vin) && vin.Vin != _Inspection.Vin)
			{
				_Inspection.SetVin(vin.Vin, true, SystemUtilities.UtcNow);
				SaveInspection();
				// ScannedVin reads the inspection, so its notices follow after SetVin.
				OnPropertyChanged(nameof(ScannedVin));
				OnPropertyChanged(nameof(ScannedVinLabel));
				OnVinChanged();
			}
			else if (result is PlateScanningResult plate && !string.IsNullOrEmpty(plate.Plate))
			{
				PlatesFieldModel.Value = plate.Plate;
				// Calls the plates handler directly, because setting Value alone does not end an
				// edit.
				PlatesFieldModel_EditFinished(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The field edited next (null: none); the others end their edit.
		/// </summary>
		public void SwitchInputFocusTo(EditableFieldModel field)
		{
			// Ending the other edits first saves each finished field before the next one starts; a
			// null field commits them all.
			foreach (var model in new[] { RoNumberFieldModel, TypedVinFieldModel, PlatesFieldModel, KbaFieldModel, TowerFieldModel, MileageFieldModel })
			{
				// Setting IsEditing to false on a field that is not being edited does nothing,
				// because the setter returns when there is no change.
				if (model != field)
					model.IsEditing = false;
			}
			if (field != null)
				field.IsEditing = true;
		}

		/// <summary>
		/// Starts typing a VIN from the value given; a scanned VIN gives way to it.
		/// </summary>
		public void EditVin(string value)
		{
			// Cleared first, so the label shows the scan prompt while the user types.
			ScannedVin = null;
			TypedVinFieldModel.Value = value;
			SwitchInputFocusTo(TypedVinFieldModel);
		}

		public bool HasJobs()
		{
			// Reads all the jobs of the inspection's items from storage on each call.
			return GetJobs().Count > 0;
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Shows the inspection and its vehicle; on a first load (not isReload) a delivery taken from
		/// the appointment is stored on an inspection that has none.
		/// </summary>
		protected void SetLoadDataImplement(OrmTest.Inspection inspection, VehicleInfo vehicleInfo, bool isReload = false)
		{
			_Inspection = inspection;
			_VehicleInfo = vehicleInfo;

			// Setting Value does not raise EditFinished, so loading does not store anything back.
			RoNumberFieldModel.Value = inspection.RoNumber;
			TypedVinFieldModel.Value = inspection.TypedVin;
			PlatesFieldModel.Value = inspection.Plates;
			KbaFieldModel.Value = inspection.Kba;
			TowerFieldModel.Value = inspection.Tower;
			MileageFieldModel.Value = inspection.Mileage?.ToString(CultureInfo.InvariantCulture);

			// A delivery taken from the appointment before the inspection was there goes to it now.
			if (!isReload && inspection.DeliveryDate == null && _SelectedDeliveryDate != null)
			{
				// Prefers the chosen slot's full DateTime: a date of the 3rd with a 09:30 slot
				// stores 09:30 on the 3rd, and without a slot it stores midnight.
				inspection.DeliveryDate = _SelectedDeliveryTime?.Data as DateTime? ?? _SelectedDeliveryDate;
				InspectionLogic.Save(inspection);
			}

			// Splits the stored delivery back into a date and a time; a time of exactly midnight
			// counts as no time chosen.
			_SelectedDeliveryDate = inspection.DeliveryDate?.Date;
			RefreshDeliveryTimes();
			var time = inspection.DeliveryDate?.TimeOfDay;
			// The stored time is matched only against the slots the service offers for that date;
			// a time that is not offered leaves no slot selected.
			_SelectedDeliveryTime = time > TimeSpan.Zero ? _DeliveryTimeList.FirstOrDefault(x => ((DateTime)x.Data).TimeOfDay == time) : null;
			if (_SelectedDeliveryTime != null)
				_SelectedDeliveryTime.IsSelected = true;
			// Ticks the type that matches the inspection's key, for the case where the list loaded
			// before the inspection.
			SelectOrderType();
			RefreshAll();

			// Fills only on a first load with appointment details already set, and only once per
			// inspection id.
			if (!isReload && AppointmentDetails != null && _FilledFromAppointmentId != inspection.Id)
			{
				_FilledFromAppointmentId = inspection.Id;
				FillFromAppointment();
			}
		}

		/// <summary>
		/// The appointment's contact goes to a reception without a customer, and its vehicle is looked
		/// up by VIN when not known yet.
		/// </summary>
		private void FillFromAppointment()
		{
			var details = AppointmentDetails;
			// The contact is copied only when there is a phone or an email; the names are passed
			// as null.
			if (IsConsumerInfoEmpty && (!string.IsNullOrEmpty(details.ClientMobile) || !string.IsNullOrEmpty(details.ClientEmail)))
			{
				_bus.Run(new ChangeInspectionCustomerCommand(_Inspection.Id, Customer.CreateOrGetNull(null, null, details.ClientEmail, details.ClientMobile, null)));
				OnPropertyChanged(nameof(IsConsumerInfoEmpty));
			}

			var vin = _Inspection.Vin;
			if (!string.IsNullOrEmpty(vin) && !IsVehicleInfoSet)
			{
				// The VIN is copied to a local before the hop. The lambda becomes async void, so
				// the runner does not await the search.
				RunOnBackgroundThread(async () => await CustomerVehicleSearchViewModel.SearchByVin(vin), nameof(FillFromAppointment));
			}
		}

		/// <summary>
		/// Takes the appointment's reasons (none ticked) and, for a reception with no delivery yet, its
		/// promised time.
		/// </summary>
		protected Task SetLoadedDataAppintment()
		{
			var details = AppointmentDetails;
			if (details == null)
				return Task.CompletedTask;

			// Ticks survive: captions that were ticked before stay ticked if the appointment still
			// lists them; null JobTypes gives an empty list.
			var selected = _ReasonsList.Where(x => x.IsSelected).Select(x => x.Caption).ToList();
			_ReasonsList = (details.JobTypes ?? new List<string>()).Select(x => new SelectableItemModel { Caption = x, IsSelected = selected.Contains(x) }).ToList();
			OnPropertyChanged(nameof(ReasonsList));
			RefreshReasonsCaption();

			// The promise date is used only when no date is chosen yet and the inspection has no
			// delivery.
			if (_SelectedDeliveryDate == null && details.PromiseDate != null && _Inspection?.DeliveryDate == null)
			{
				_SelectedDeliveryDate = details.PromiseDate.Value.Date;
				RefreshDeliveryTimes();
				// Takes the first slot in list order at or after the promise time: a 10:15 promise
				// with slots 10:00 and 10:30 gives 10:30, and with no such slot no time is chosen.
				_SelectedDeliveryTime = _DeliveryTimeList.FirstOrDefault(x => (DateTime)x.Data >= details.PromiseDate.Value);
				// Without an inspection the choice stays in the fields, and SetLoadDataImplement
				// stores it on the first load.
				if (_Inspection != null)
					StoreDelivery();
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// The field being typed is taken first; the fields the shop requires and the reception lacks
		/// are named in ValidationFailed. With no inspection (an appointment the user may not see)
		/// there is no order.
		/// </summary>
		protected bool ValidateOrder()
		{
			if (_Inspection == null)
				return false;

			SwitchInputFocusTo(null);
			var missing = new List<string>();
			// Adds the field's name when the shop requires the field and the reception lacks it.
			void Require(bool required, bool isSet, string name)
			{
				if (required && !isSet)
					missing.Add(name);
			}

			var settings = Settings;
			Require(IsRoNumberRequired, !string.IsNullOrEmpty(_Inspection.RoNumber), CmMessages.Reception.Fields.RoNumber);
			Require(settings.IsVinRequired, !string.IsNullOrEmpty(_Inspection.Vin), CmMessages.Reception.Fields.Vin);
			Require(settings.IsPlatesRequired, !string.IsNullOrEmpty(_Inspection.Plates), CmMessages.Reception.Fields.Plates);
			Require(settings.IsTowerRequired, !string.IsNullOrEmpty(_Inspection.Tower), CmMessages.Reception.Fields.Tower);
			// Mileage counts as set whenever a value is stored, including 0.
			Require(settings.IsMileageRequired, _Inspection.Mileage != null, CmMessages.Reception.Fields.Mileage);
			// The vehicle fields are required only while the vehicle section is shown.
			Require(ShowVehicleInfo && IsManufacturerRequired, IsManufacturerSelected, CmMessages.Reception.Fields.Make);
			Require(ShowVehicleInfo && IsModelRequired, IsModelSelected, CmMessages.Reception.Fields.Model);
			Require(ShowVehicleInfo && IsYearRequired, IsYearSelected, CmMessages.Reception.Fields.Year);
			Require(IsOrderTypeRequired, IsOrderTypeSelected, CmMessages.Reception.OrderTypePopupTitle);
			Require(IsDeliveryDayRequired, IsDeliveryDateSelected, CmMessages.Reception.Fields.DeliveryDate);
			Require(IsDeliveryHourRequired, IsDeliveryTimeSelected, CmMessages.Reception.Fields.DeliveryTime);
			Require(IsReceptonSignatureRequired, HasSignature, CmMessages.Reception.Fields.Signature);
			// The delivery signature applies only when the subclass shows it.
			Require(ShowDeliverySignature && IsDeliverySignatureRequired, HasDeliverySignature, CmMessages.Reception.Fields.DeliverySignature);

			if (missing.Count == 0)
				return true;

			// The names are joined with ", " in the order they were checked above.
			ValidationFailed?.Invoke(this, string.Join(", ", missing));
			return false;
		}

		#endregion

		#region Bus events

		void IHandleMessage<RepairOrderCreatedEvent>.Handle(RepairOrderCreatedEvent evt)
		{
			// Events for other inspections are ignored.
			if (_Inspection == null || evt.InspectionId != _Inspection.Id)
				return;

			// The bus calls handlers on the publisher's thread, so changes to UI state move to the
			// UI thread.
			RunOnUiThread(() =>
			{
				IsLoading = false;
				OnOrderCreated(evt);
			});
		}

		void IHandleMessage<CreateOrderInDmsFailedEvent>.Handle(CreateOrderInDmsFailedEvent evt)
		{
			// Passes when the inspection id matches, or when this reception has an appointment id
			// and that id matches.
			if (_Inspection == null || evt.InspectionId != _Inspection.Id && (AppointmentId == null || evt.FromAppointmentId != AppointmentId))
				return;

			RunOnUiThread(() =>
			{
				IsLoading = false;
				// Uses the message first, then the error code's text; when both are null the
				// message is null.
				OrderCreateFailed?.Invoke(this, new OrderCreateFailedEventArgs(evt.Message ?? evt.ErrorCode?.ToString()));
			});
		}

		/// <summary>
		/// The customer and plates of the vehicle found go to the inspection, its make, model and year
		/// to the vehicle info.
		/// </summary>
		void IHandleMessage<VehicleInfoFoundEvent>.Handle(VehicleInfoFoundEvent evt)
		{
			// Unlike the order events there is no id check, so any vehicle found while the screen
			// is shown updates this inspection.
			if (_Inspection == null)
				return;

			RunOnUiThread(() =>
			{
				SharedInspectionLogic.UpdateInspectionByRepairOrderByVin(_Inspection, evt.RepairOrder);
				var found = evt.VehicleInfo;
				if (found != null)
				{
					var vehicleInfo = GetOrCreateVehicleInfo();
					// Found values fill in only where they are present, and nulls keep the current
					// values; plates and VIN are copied only into empty fields.
					vehicleInfo.Make = found.Make ?? vehicleInfo.Make;
					vehicleInfo.Model = found.Model ?? vehicleInfo.Model;
					vehicleInfo.Year = found.Year ?? vehicleInfo.Year;
					vehicleInfo.IsMakeDefault = false;
					if (string.IsNullOrEmpty(_Inspection.Plates) && !string.IsNullOrEmpty(found.Plates))
						_Inspection.Plates = found.Plates;
					if (string.IsNullOrEmpty(_Inspection.Vin) && !string.IsNullOrEmpty(found.Vin))
						_Inspection.SetVin(found.Vin, false, SystemUtilities.UtcNow);
					// Also saves the inspection, with the plates and VIN set above.
					SaveVehicleInfo();
				}
				// Reloads the inspection from storage as a reload, so the fields show what was
				// saved, with no delivery write and no appointment fill.
				SetLoadDataImplement(InspectionLogic.GetById(_Inspection.Id), _VehicleInfo, true);
				OnPropertyChanged(nameof(IsConsumerInfoEmpty));
			});
		}

		void IHandleMessage<VehicleInfoNotFoundInDmsEvent>.Handle(VehicleInfoNotFoundInDmsEvent evt)
		{
			RunOnUiThread(() => VehicleInfoNotFoundInDms?.Invoke(this, new VehicleInfoSearchFailedEventArgs(evt.SearchProperty)));
		}

		/// <summary>
		/// With no order for the VIN anywhere, the vehicle is at least decoded from the VIN.
		/// </summary>
		void IHandleMessage<VehicleInfoNotFoundInCmosEvent>.Handle(VehicleInfoNotFoundInCmosEvent evt)
		{
			// The failure notice goes out first; the decode below runs on the bus's thread, not
			// the UI thread.
			RunOnUiThread(() => VehicleInfoNotFoundInCmos?.Invoke(this, new VehicleInfoSearchFailedEventArgs(evt.SearchProperty)));
			// Decodes only when the vehicle section is shown, a VIN exists and no vehicle is set
			// yet.
			if (_Inspection == null || !ShowVehicleInfo || string.IsNullOrEmpty(_Inspection.Vin) || IsVehicleInfoSet)
				return;

			var decoded = VehicleInfoLogic.GetFromServerAndUpdateRelatedInspection(_Inspection);
			if (decoded != null)
			{
				// The decoded info is passed straight in and replaces _VehicleInfo on the UI
				// thread.
				RunOnUiThread(() => SetLoadDataImplement(InspectionLogic.GetById(_Inspection.Id), decoded, true));
			}
		}

		#endregion

		#region Private methods

		private void TypedVinFieldModel_EditFinished(object sender, EventArgs e)
		{
			// Trimmed before the comparison, so extra spaces do not count as a change; an empty
			// entry never clears the VIN.
			var value = TypedVinFieldModel.Value?.Trim();
			if (string.IsNullOrEmpty(value) || value == _Inspection.Vin)
				return;

			_Inspection.SetVin(value, false, SystemUtilities.UtcNow);
			SaveInspection();
			OnVinChanged();
		}

		private void PlatesFieldModel_EditFinished(object sender, EventArgs e)
		{
			var value = PlatesFieldModel.Value?.Trim();
			// Null and empty count as the same value; otherwise the trimmed text is stored, even
			// when it is empty.
			if (value == _Inspection.Plates || string.IsNullOrEmpty(value) && string.IsNullOrEmpty(_Inspection.Plates))
				return;

			_Inspection.Plates = value;
			SaveInspection();
			OnPlatesChanged();
		}

		private void KbaFieldModel_EditFinished(object sender, EventArgs e)
		{
			// Not trimmed, unlike the VIN and the plates, so any change in the text, spaces
			// included, is stored.
			if (KbaFieldModel.Value == _Inspection.Kba)
				return;

			_Inspection.Kba = KbaFieldModel.Value;
			_NeedCheckFormManufacturerApprovedTemplate = true;
			SaveInspection();
		}

		private void MileageFieldModel_EditFinished(object sender, EventArgs e)
		{
			// Digits only: "12a", "-5" or a value too large for int become null and clear the
			// field, and "007" becomes 7.
			int? mileage = int.TryParse(MileageFieldModel.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var value) ? value : null;
			// Written back even when unchanged, so the field shows the parsed form, e.g. "7".
			MileageFieldModel.Value = mileage?.ToString(CultureInfo.InvariantCulture);
			if (mileage == _Inspection.Mileage)
				return;

			_Inspection.Mileage = mileage;
			SaveInspection();
		}

		/// <summary>
		/// A tower that an open order of another number holds is reported with TowerWithExistingRoFound.
		/// </summary>
		private void TowerFieldModel_EditFinished(object sender, EventArgs e)
		{
			var tower = TowerFieldModel.Value?.Trim();
			// An empty tower is stored too, but only a tower that is not empty gets checked.
			if (tower == _Inspection.Tower)
				return;

			_Inspection.Tower = tower;
			SaveInspection();
			if (string.IsNullOrEmpty(tower))
				return;

			// The number is captured now, so the check compares with the order number as it was at
			// the time of the edit.
			var roNumber = _Inspection.RoNumber;
			RunOnBackgroundThread(() =>
			{
				try
				{
					// When no service is registered, IocHelper returns null and no check runs.
					var status = IocHelper.Get<ITowerStatusWebService>()?.GetTowerStatus(tower);
					// A tower that this same order number holds is not reported.
					if (status != null && !status.IsAvailable && status.UsedByOrder != roNumber)
					{
						RunOnUiThread(() => TowerWithExistingRoFound?.Invoke(this, new TowerInUseEventAgrs(status.UsedByOrder)));
					}
				}
				catch (Exception ex)
				{
					LogHelper.WarnException(ex);
				}
			}, nameof(TowerFieldModel_EditFinished));
		}

		private void LoadOrderTypes()
		{
			// The types are loaded only with the DMS integration on, the same condition that makes
			// the field visible.
			if (!IsOrderTypeVisible)
				return;

			RunOnBackgroundThread(() =>
			{
				IList<OrderTypeDto> types;
				try
				{
					// A failed fetch is logged and leaves the previous list in place.
					types = _OrderTypeService.GetOrderTypes();
				}
				catch (Exception ex)
				{
					LogHelper.WarnException(ex);
					return;
				}

				RunOnUiThread(() =>
				{
					// The list is replaced on the UI thread, and SelectOrderType ticks the stored
					// key in the new list.
					_OrderTypeList = types.Select(x => new SelectableItemModel { Caption = x.Description, Data = x }).ToList();
					SelectOrderType();
					OnPropertyChanged(nameof(OrderTypeList));
					OnPropertyChanged(nameof(IsOrderTypeEnabled));
					OnPropertyChanged(nameof(OrderTypeString));
					OnPropertyChanged(nameof(IsOrderTypeSelected));
				});
			}, nameof(LoadOrderTypes));
		}

		private void SelectOrderType()
		{
			foreach (var item in _OrderTypeList)
			{
				// With no inspection every item is unticked.
				item.IsSelected = _Inspection != null && (item.Data as OrderTypeDto)?.Key == _Inspection.OrderTypeKey;
			}
		}

		private void RefreshDeliveryTimes()
		{
			// No date gives an empty list; each slot's caption is its 24-hour time, e.g. "14:30".
			_DeliveryTimeList = _SelectedDeliveryDate == null
				? new List<SelectableItemModel>()
				: _DeliveryTimeService.GetAvailableDeliveryTimes(_SelectedDeliveryDate)
					.Select(x => new SelectableItemModel { Caption = x.ToString("HH:mm", CultureInfo.InvariantCulture), Data = x }).ToList();
			// Any earlier choice is dropped, because it belonged to the old list.
			_SelectedDeliveryTime = null;
		}

		private void StoreDelivery()
		{
			if (_Inspection != null)
			{
				// A chosen slot's full DateTime takes precedence over the bare date.
				var time = _SelectedDeliveryTime?.Data as DateTime?;
				_Inspection.DeliveryDate = time ?? _SelectedDeliveryDate;
				SaveInspection();
			}

			// The notices go out even without an inspection, so the view still shows a choice that
			// is held for later.
			OnPropertyChanged(nameof(SelectedDeliveryDate));
			OnPropertyChanged(nameof(SelectedDeliveryDateString));
			OnPropertyChanged(nameof(IsDeliveryDateSelected));
			OnPropertyChanged(nameof(DeliveryTimeList));
			OnPropertyChanged(nameof(SelectedDeliveryTimeString));
			OnPropertyChanged(nameof(IsDeliveryTimeSelected));
			OnPropertyChanged(nameof(CanEditDeliveryTime));
		}

		private void SaveInspection()
		{
			InspectionLogic.Save(_Inspection);
			// Every save marks the model dirty, which Apply then reports.
			IsDirty = true;
		}

		private VehicleInfo GetOrCreateVehicleInfo()
		{
			// The new info takes the inspection's VIN.
			return _VehicleInfo ?? (_VehicleInfo = new VehicleInfo { Vin = _Inspection.Vin });
		}

		private void SaveVehicleInfo()
		{
			VehicleInfoLogic.Save(_VehicleInfo);
			// The inspection is linked to the info by its Id as it stands after the save.
			if (_Inspection.VehicleInfoId != _VehicleInfo.Id)
			{
				_Inspection.VehicleInfoId = _VehicleInfo.Id;
			}
			SaveInspection();
			RefreshVehicle();
		}

		private IList<InspectionItemJob> GetJobs()
		{
			lock (DbContext.Locker)
			{
				// The item ids are read first, and then all jobs are filtered in memory by item
				// id, all under the shared lock.
				var items = DbContext.DB.Table<InspectionItem>().Where(x => x.InspectionId == InspectionId).ToList().Select(x => x.Id).ToList();
				return DbContext.DB.Table<InspectionItemJob>().ToList().Where(x => items.Contains(x.InspectionItemId)).ToList();
			}
		}

		private void DeleteJobs()
		{
			foreach (var job in GetJobs())
			{
				// Deletes the jobs one by one after GetJobs has returned, outside its lock.
				DbContext.Delete<InspectionItemJob>(job.Id);
			}
		}

		private bool HasSignatureOf<T>() where T : SignatureMediaFileBase, new()
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<T>().Where(x => x.InspectionId == InspectionId).Count() > 0;
			}
		}

		private static SelectableItemModel CreateItem(string caption, string selected)
		{
			// The comparison ignores case, so a stored "FORD" ticks the list's "Ford".
			return new SelectableItemModel { Caption = caption, IsSelected = string.Equals(caption, selected, StringComparison.OrdinalIgnoreCase) };
		}

		private void RefreshVehicle()
		{
			// Notices for every property derived from _VehicleInfo, raised after it changes.
			foreach (var name in new[] { nameof(ManufacturerString), nameof(ModelString), nameof(YearString), nameof(IsManufacturerSelected), nameof(IsModelSelected), nameof(IsYearSelected), nameof(CanSelectManufacturer), nameof(CanSelectModel), nameof(CanSelectYear), nameof(IsVehicleInfoSet) })
			{
				OnPropertyChanged(name);
			}
		}

		private void RefreshAll()
		{
			RefreshVehicle();
			// Raises the delivery notices without saving anything, unlike StoreDelivery.
			StoreDeliveryNotifications();
			foreach (var name in new[] { nameof(Vin), nameof(ScannedVin), nameof(ScannedVinLabel), nameof(IsPlatesEmpty), nameof(AdditionalNotesCount), nameof(ShowConsumerInformation), nameof(ShowVehicleInfo), nameof(OrderTypeString), nameof(IsOrderTypeSelected), nameof(IsHistorySectionVisible) })
			{
				OnPropertyChanged(name);
			}
		}

		private void StoreDeliveryNotifications()
		{
			OnPropertyChanged(nameof(SelectedDeliveryDateString));
			OnPropertyChanged(nameof(IsDeliveryDateSelected));
			OnPropertyChanged(nameof(SelectedDeliveryTimeString));
			OnPropertyChanged(nameof(IsDeliveryTimeSelected));
			OnPropertyChanged(nameof(CanEditDeliveryTime));
		}

		#endregion

		#region Nested types

		/// <summary>
		/// Carries the text shown for a failed order, which may be null.
		/// </summary>
		public class OrderCreateFailedEventArgs : EventArgs
		{
			public OrderCreateFailedEventArgs(string errorMessage)
			{
				ErrorMessage = errorMessage;
			}

			public string ErrorMessage { get; }
		}

		public class TowerInUseEventAgrs : EventArgs
		{
			public TowerInUseEventAgrs(string orderNumber)
			{
				OrderNumber = orderNumber;
			}

			public string OrderNumber { get; }
		}

		public class VehicleInfoSearchFailedEventArgs : EventArgs
		{
			public VehicleInfoSearchFailedEventArgs(VehicleInfoSearchProperty searchProperty)
			{
				SearchProperty = searchProperty;
			}

			public VehicleInfoSearchProperty SearchProperty { get; }
		}

		public class WrongYearEventAgrs : EventArgs
		{
			public WrongYearEventAgrs(int minYearValue, int maxYearValue)
			{
				MinYearValue = minYearValue;
				MaxYearValue = maxYearValue;
			}

			public int MinYearValue { get; }

			public int MaxYearValue { get; }
		}

		#endregion
	}
}
