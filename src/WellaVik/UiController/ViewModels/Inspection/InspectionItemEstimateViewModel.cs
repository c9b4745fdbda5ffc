/*
 * Edits the parts price, labor price and labor time of one inspection item and writes them back
 * through a message bus. On the first OnShow the values come from the parts-and-labor query
 * service, unless a restored screen state has already supplied them. Each property setter marks
 * the screen dirty when its value changes, and OnShow clears that flag after loading so loaded
 * values don't count as edits. Save sends a parts command and a labor command, keeping the parts
 * quantity that was loaded or restored, and reports changes through Result.
 */
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using OrmTest;

using System.Runtime.Serialization;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items;
using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Items;
using WellaVik.Business.Inspections.QueryStack.Services.Inspections;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;

namespace WellaVik.UiController.ViewModels.Inspection
{
    public class InspectionItemEstimateViewModel : ViewModelBase
    {
        private readonly IPartsAndLaborInfoQueryService _PartsAndLaborInfoQueryService;
        private readonly IMessageBus _Bus;
        private readonly InspectionItemEstimateViewModel.ConstructorArg _Arg;
        private decimal? _PartsPrice;
        private decimal? _LaborPrice;
        private double? _LaborTime;
        /// <summary>
        /// Quantity is not editable here; it is carried so that the parts command sends back the
        /// value that was read.
        /// </summary>
        private int? _PartsQuantity;
        private bool _IsDirty;
        /// <summary>
        /// Set by the first load or by a restore; either way OnShow will not reload over those
        /// values.
        /// </summary>
        private bool _Isloaded;

        public InspectionItemEstimateViewModel(IView view, ConstructorArg arg, IMessageBus bus, IBackgroundThreadRunner asyncInterop, IPartsAndLaborInfoQueryService partsAndLaborInfoQueryService)
          : base(view, asyncInterop)
        {
            // Construction fails at once on a missing argument, bus or query service.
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
            set
            {
                // Notifies only on an actual change of the flag.
                if (_IsDirty == value)
                    return;
                _IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        public decimal? PartsPrice
        {
            get => _PartsPrice;
            set
            {
                // Equal values return early. For example, PartsPrice going from null to 12.50 sets
                // IsDirty, while assigning 12.50 again does nothing.
                if (_PartsPrice == value)
                    return;
                _PartsPrice = value;
                IsDirty = true;
                OnPropertyChanged(nameof(PartsPrice));
            }
        }

        public decimal? LaborPrice
        {
            get => _LaborPrice;
            set
            {
                if (_LaborPrice == value)
                    return;
                _LaborPrice = value;
                IsDirty = true;
                OnPropertyChanged(nameof(LaborPrice));
            }
        }

        public double? LaborTime
        {
            get => _LaborTime;
            set
            {
                if (_LaborTime == value)
                    return;
                _LaborTime = value;
                IsDirty = true;
                OnPropertyChanged(nameof(LaborTime));
            }
        }

        public override void OnShow()
        {
            base.OnShow();
            // Already loaded or restored: the current values are kept.
            if (_Isloaded)
                return;
            LoadDataImplement();
            _Isloaded = true;
            // Loading goes through the setters, which set IsDirty, so the flag is cleared
            // afterwards.
            IsDirty = false;
        }

        public override void OnSaveScreenState(IModelStateInterop stateInterop)
        {
            base.OnSaveScreenState(stateInterop);
            // The snapshot includes the hidden quantity and the dirty flag, so unsaved edits
            // survive a save and restore round trip.
            ScreenState screenState = new ScreenState();
            screenState.PartsPrice = PartsPrice;
            screenState.PartsQuantity = _PartsQuantity;
            screenState.LaborPrice = LaborPrice;
            screenState.LaborTime = LaborTime;
            screenState.IsDirty = IsDirty;
            stateInterop.SaveState(screenState);
        }

        public override void OnRestoreSavedState(IModelStateInterop stateInterop)
        {
            base.OnRestoreSavedState(stateInterop);
            ScreenState screenState = stateInterop.ReadSavedState<ScreenState>();
            // With no saved state, OnShow will load from the query service as usual.
            if (screenState == null)
                return;
            PartsPrice = screenState.PartsPrice;
            LaborPrice = screenState.LaborPrice;
            LaborTime = screenState.LaborTime;
            // Must follow the setters above, which each set IsDirty to true.
            IsDirty = screenState.IsDirty;
            _PartsQuantity = screenState.PartsQuantity;
            _Isloaded = true;
        }

        public void Save()
        {
            // Nothing changed: no command is sent and Result is left as it was.
            if (!IsDirty)
                return;
            PartsInfo partsInfo = new PartsInfo(Money.FromAmmount(PartsPrice), _PartsQuantity);
            LaborInfo laborInfo = new LaborInfo(Money.FromAmmount(LaborPrice), LaborTime);
            // Both commands are sent on every save, even if only one group of values changed.
            _Bus.Run(new SetInspectionItemPartsInfoCommand(_Arg.InspectionItemId, partsInfo));
            _Bus.Run(new SetInspectionItemLaborInfoCommand(_Arg.InspectionItemId, laborInfo));
            Result = new DefaultViewModelResult() { HasChanges = true };
        }

        private void LoadDataImplement()
        {
            PartsAndLaborInfoDto forInspectionItem = _PartsAndLaborInfoQueryService.GetForInspectionItem(_Arg.InspectionItemId);
            // A missing DTO, parts or price at any step of the chain yields null.
            PartsPrice = forInspectionItem?.Parts?.Price?.Ammount;
            _PartsQuantity = forInspectionItem?.Parts?.Quantity;
            LaborPrice = forInspectionItem?.Labor?.Price?.Ammount;
            LaborTime = forInspectionItem?.Labor?.TimeInHours;
        }

        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int InspectionItemId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }

        private class LoadingData
        {
            public InspectionItem InspectionItem { get; internal set; }

            public WellaVik.Business.DataAccess.Entities.Inspection.Other.InspectionItemPartsInfo InspectionItemPartsInfo { get; internal set; }
        }

        /// <summary>
        /// Private snapshot type written and read by the state interop.
        /// </summary>
        [DataContract]
        private class ScreenState
        {
            [DataMember]
            public decimal? PartsPrice { get; set; }

            [DataMember]
            public int? PartsQuantity { get; set; }

            [DataMember]
            public decimal? LaborPrice { get; set; }

            [DataMember]
            public double? LaborTime { get; set; }

            [DataMember]
            public bool IsDirty { get; set; }
        }
    }
}
