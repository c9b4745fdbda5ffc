/*
 * Edits the parts quantity of one inspection item and saves it through a message bus together with
 * the parts price it already had. The first OnShow reads the price and quantity from the
 * parts-and-labor query service, unless a restored screen state has already filled them. Only the
 * quantity is exposed for editing; the price is kept in a field and sent back unchanged.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items;
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Items;
using WellaVik.Business.Inspections.QueryStack.Services.Inspections;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using System.Runtime.Serialization;

namespace WellaVik.UiController.ViewModels.Inspection
{
    public class InspectionItemPartsViewModel : ViewModelBase
    {
        private readonly IPartsAndLaborInfoQueryService _PartsAndLaborInfoQueryService;
        private readonly IMessageBus _Bus;
        private readonly ConstructorArg _Arg;
        private int? _PartsQuantity;
        /// <summary>
        /// Not bound to the view; it is held only so Save can send it back with the quantity.
        /// </summary>
        private decimal? _PartsPrice;
        private bool _IsDirty;
        /// <summary>
        /// Set by the first load or by a restore; it stops OnShow from reloading over those values.
        /// </summary>
        private bool _Isloaded;

        public InspectionItemPartsViewModel(IView view, ConstructorArg arg, IMessageBus bus, IBackgroundThreadRunner asyncInterop, IPartsAndLaborInfoQueryService partsAndLaborInfoQueryService)
          : base(view, asyncInterop)
        {
            Contract.Requires.NotNull(arg, nameof(arg));
            Contract.Requires.NotNull(bus, nameof(bus));
            Contract.Requires.NotNull(partsAndLaborInfoQueryService, nameof(partsAndLaborInfoQueryService));
            _Arg = arg;
            _Bus = bus;
            _PartsAndLaborInfoQueryService = partsAndLaborInfoQueryService;
        }
        public bool IsReadonly
        {
            get => _Arg.IsReadonly;
        }

        public bool IsDirty
        {
            get => _IsDirty;
            // Only this class sets the flag; changing PartsQuantity sets it to true.
            private set
            {
                if (_IsDirty == value)
                    return;
                _IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        public int? PartsQuantity
        {
            get => _PartsQuantity;
            set
            {
                // An equal value returns early. For example, going from 2 to 3 notifies and marks
                // dirty, but assigning 3 again does nothing.
                if (_PartsQuantity == value)
                    return;
                _PartsQuantity = value;
                OnPropertyChanged(nameof(PartsQuantity));
                IsDirty = true;
            }
        }

        public override void OnShow()
        {
            base.OnShow();
            if (_Isloaded)
                return;
            LoadDataImplement();
            _Isloaded = true;
            // Loading sets PartsQuantity through its setter, which dirties the screen, so the flag
            // is reset here.
            IsDirty = false;
        }

        public override void OnSaveScreenState(IModelStateInterop stateInterop)
        {
            base.OnSaveScreenState(stateInterop);
            ScreenState screenState = new ScreenState();
            screenState.PartsPrice = _PartsPrice;
            // Price, quantity and dirty flag are all kept, so unsaved edits survive a round trip.
            screenState.PartsQuantity = PartsQuantity;
            screenState.IsDirty = IsDirty;
            stateInterop.SaveState(screenState);
        }

        public override void OnRestoreSavedState(IModelStateInterop stateInterop)
        {
            base.OnRestoreSavedState(stateInterop);
            ScreenState screenState = stateInterop.ReadSavedState<ScreenState>();
            if (screenState == null)
                return;
            _PartsPrice = screenState.PartsPrice;
            PartsQuantity = screenState.PartsQuantity;
            // Must come after the PartsQuantity assignment, whose setter sets IsDirty to true.
            IsDirty = screenState.IsDirty;
            _Isloaded = true;
        }

        public void Save()
        {
            // Nothing edited: no command is sent and Result stays unchanged.
            if (!IsDirty)
                return;
            // A null price becomes a null Money; otherwise, for example, 45.00 becomes new
            // Money(45.00).
            PartsInfo partsInfo = new PartsInfo(!_PartsPrice.HasValue ? null : new Money(_PartsPrice.Value), PartsQuantity);
            _Bus.Run(new SetInspectionItemPartsInfoCommand(_Arg.InspectionItemId, partsInfo));
            // Resetting the flag makes a second Save without edits send nothing.
            IsDirty = false;
            Result = new DefaultViewModelResult() { HasChanges = true };
        }

        private void LoadDataImplement()
        {
            PartsAndLaborInfoDto forInspectionItem = _PartsAndLaborInfoQueryService.GetForInspectionItem(_Arg.InspectionItemId);
            _PartsPrice = forInspectionItem?.Parts?.Price?.Ammount;
            // The quantity goes through its setter so the view is notified; the price goes
            // straight to the field.
            PartsQuantity = forInspectionItem?.Parts?.Quantity;
        }

        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int InspectionItemId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }

        /// <summary>
        /// Snapshot type written and read by the state interop.
        /// </summary>
        [DataContract]
        public class ScreenState
        {
            [DataMember]
            public int? PartsQuantity { get; set; }

            [DataMember]
            public decimal? PartsPrice { get; set; }

            [DataMember]
            public bool IsDirty { get; set; }
        }
    }
}
