/*
 * A screen model for a list of an inspection's item types. A derived class fills Types in
 * LoadDataImplement and sets _EditedInspection. Each row is subscribed so that the row being
 * edited becomes CurrentlyEdited. Priority changes, deletions and child screens that report
 * changes write to the inspection's items and set IsDirty. A change to Filter schedules a search
 * on a background search worker that calls the derived SearchImplement.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Types
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using global::OrmTest;
    using global::WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates;
    using global::WellaVik.Business.Inspections.QueryStack.Estimates;
    using global::WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
    using global::WellaVik.Business.Logic;
    using global::WellaVik.Business.Logic.Inspections.Estimates;
    using global::WellaVik.Common.Interfaces;
    using global::WellaVik.Common.Ioc;
    using global::WellaVik.Infrastructure.Messaging;
    using global::WellaVik.UiController.Models.Base;
    using global::WellaVik.UiController.Models.Inspection;
    using global::WellaVik.UiController.ViewModels.Inspection.Estimates.Operations;

    /// <summary>
    /// Base of the screens that list item types of an inspection (searchable by name): choosing a
    /// priority on a row creates the inspection's item of that type or changes its priority, and a
    /// row with an item opens its comments, estimate, parts and jobs.
    /// </summary>
    public abstract class InspectionTypeSearchViewModelBase : ViewModelBase
    {
        private readonly IEstimatesService _EstimatesService;
        /// <summary>
        /// Created on the first filter change, not in the constructor.
        /// </summary>
        private SimpleSearchWorker _SearchWorker;
        private bool _IsDirty;
        private IList<InspectionTypeModel> _Types;
        private InspectionTypeModel _CurrentlyEdited;

        protected string _Filter;
        /// <summary>
        /// Set by the derived LoadDataImplement; null before the first load, which is why the VIN
        /// reads use a null check.
        /// </summary>
        protected Inspection _EditedInspection;

        protected InspectionTypeSearchViewModelBase(IEstimatesService estimatesService)
            : base(null, null)
        {
            _EstimatesService = estimatesService;
        }

        public abstract int InspectionId { get; }

        /// <summary>
        /// Assigning the same text does nothing; a new text is announced before the search is
        /// scheduled.
        /// </summary>
        public virtual string Filter
        {
            get => _Filter;
            set
            {
                if (_Filter == value)
                    return;
                _Filter = value;
                OnPropertyChanged(nameof(Filter));
                OnFilterChanged();
            }
        }

        public virtual bool IsDirty
        {
            get => _IsDirty;
            set
            {
                if (_IsDirty == value)
                    return;
                _IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        public IList<InspectionTypeModel> Types
        {
            get => _Types;
            // Raises a notice on every assignment, even of the same list, so a reload always
            // refreshes the view.
            protected set
            {
                _Types = value;
                OnPropertyChanged(nameof(Types));
            }
        }

        /// <summary>
        /// The row whose priority or evidence is being edited.
        /// </summary>
        public InspectionTypeModel CurrentlyEdited
        {
            get => _CurrentlyEdited;
            set
            {
                if (_CurrentlyEdited == value)
                    return;
                _CurrentlyEdited = value;
                OnPropertyChanged(nameof(CurrentlyEdited));
            }
        }

        public InspectionItemPriority DefaultPriority => GetDefaultPriority();

        public bool InspectionHasVin => !string.IsNullOrEmpty(_EditedInspection?.Vin);

        public override void OnShow()
        {
            base.OnShow();
            // Reloads synchronously with the current filter each time the screen is shown, so
            // changes made on child screens are picked up.
            LoadDataImplement(_Filter, false);
        }

        /// <summary>
        /// A row without an item gets one with the priority; a row with one changes its priority,
        /// dropping the jobs and parts info the new priority can't have.
        /// </summary>
        public void SetPriority(InspectionTypeModel typeModel, InspectionItemPriority priority)
        {
            if (typeModel.InspectionItem == null)
            {
                CreateInspectionItemForTypeModel(typeModel, priority);
            }
            else
            {
                // The row decides from the new priority whether its jobs are kept; when not, they
                // are deleted from the store by item id.
                if (typeModel.ShouldDeleteJobsAfterPriorityChange(priority))
                    InspectionItemJobLogic.DeleteJobsByInspectionItemId(typeModel.InspectionItem.Id);
                if (typeModel.ShouldDeletePartsInfoAfterPriorityChange(priority))
                {
                    // The stored parts info is deleted and the row's flag and quantity are reset
                    // so it shows no parts at once.
                    InspectionItemPartsInfoLoigc.DeleteByInspectionItemId(typeModel.InspectionItem.Id);
                    typeModel.HasPartsInfo = false;
                    typeModel.PartsQuantity = 0;
                }
                // The row is updated before the stored item, and IsDirty is set on both paths.
                typeModel.Priority = priority;
                InspectionItemLogic.SetPriority(typeModel.InspectionItem, priority);
            }
            IsDirty = true;
        }

        /// <summary>
        /// Expects a row that has an item; afterwards the row shows as having none.
        /// </summary>
        public void DeleteInspectionItem(InspectionTypeModel typeModel)
        {
            InspectionItemLogic.Delete(typeModel.InspectionItem);
            typeModel.InspectionItem = null;
            IsDirty = true;
        }

        public virtual bool GetIsPartsInfoScreenApplicable(InspectionTypeModel typeModel) => typeModel.IsPartsInfoScreenApplicable;

        public virtual bool GetIsEstimateScreenApplicable(InspectionTypeModel typeModel) => typeModel.IsEstimateScreenApplicable;

        /// <summary>
        /// Job selection needs a VIN on the edited inspection as well as the row's own
        /// applicability.
        /// </summary>
        public virtual bool GetIsJobSelectionScreenApplicable(InspectionTypeModel typeModel) => InspectionHasVin && typeModel.IsJobSelectionScreenApplicable;

        /// <summary>
        /// The one job group of the row's catalogue; a missing or stale catalogue is fetched first
        /// for a row with an item. Null when there is not exactly one group.
        /// </summary>
        public GroupDto GetSingleGroup(InspectionTypeModel typeModel)
        {
            var group = _EstimatesService.GetSingleGroup(_EditedInspection?.Vin, typeModel.DataContract.Name, typeModel.InspectionItemId);
            // Only a row with an item can have its catalogue refreshed; a row without one returns
            // null at once.
            if (group == null && typeModel.InspectionItemId.HasValue)
            {
                IocHelper.Get<IMessageBus>().Run(new RefreshJobGroupHierarchyCommand(typeModel.InspectionItemId.Value));
                // The second lookup reads the catalogue that the refresh command just rebuilt; a
                // null result is returned as is.
                group = _EstimatesService.GetSingleGroup(_EditedInspection?.Vin, typeModel.DataContract.Name, typeModel.InspectionItemId);
            }
            return group;
        }

        public void ShowComments(InspectionTypeModel typeModel)
        {
            // The Value read throws InvalidOperationException for a row without an item, so the
            // comments, estimate, parts and jobs screens are for rows with items only.
            ShowView<InspectionItemBlankableCommentsViewModel>(new InspectionItemBlankableCommentsViewModel.ConstructorArg { InspectionItemId = typeModel.InspectionItemId.Value, IsReadonly = typeModel.IsReadonly });
        }

        public void ShowEstimate(InspectionTypeModel typeModel)
        {
            ShowView<InspectionItemEstimateViewModel>(new InspectionItemEstimateViewModel.ConstructorArg { InspectionItemId = typeModel.InspectionItemId.Value, IsReadonly = typeModel.IsReadonly });
        }

        public void ShowParts(InspectionTypeModel typeModel)
        {
            ShowView<InspectionItemPartsViewModel>(new InspectionItemPartsViewModel.ConstructorArg { InspectionItemId = typeModel.InspectionItemId.Value, IsReadonly = typeModel.IsReadonly });
        }

        public void ShowJobs(InspectionTypeModel typeModel)
        {
            // Uses the row's own group lookup; without exactly one group nothing opens.
            var group = typeModel.GetSingleGroup();
            if (group == null)
                return;
            ShowView<OperationsViewModel>(new OperationsViewModel.ConstructorArg
            {
                InspectionItemId = typeModel.InspectionItemId.Value,
                IsReadonly = typeModel.IsReadonly,
                GroupId = group.Id,
                GroupDescription = group.Description,
                SkipGroupsScreen = true
            });
        }

        public override void OnResult(object result)
        {
            base.OnResult(result);
            // Any child screen's result with HasChanges, such as a signature's Apply, marks this
            // list as changed.
            if (result is DefaultViewModelResult viewModelResult && viewModelResult.HasChanges)
                IsDirty = true;
        }

        protected abstract InspectionItemPriority GetDefaultPriority();

        protected abstract void SearchImplement(string filter);

        protected abstract void LoadDataImplement(string filter, bool isAsync);

        protected virtual void OnFilterChanged()
        {
            // The worker gets the background runner from the container and SearchImplement as its
            // callback.
            if (_SearchWorker == null)
                _SearchWorker = new SimpleSearchWorker(IocHelper.Get<IBackgroundThreadRunner>(), SearchImplement);
            _SearchWorker.ScheduleSearch(Filter);
        }

        protected virtual void CreateInspectionItemForTypeModel(InspectionTypeModel typeModel, InspectionItemPriority priority)
        {
            // InspectionId comes from the derived class, and the new item is stored on the row so
            // it now counts as having one.
            typeModel.InspectionItem = InspectionItemLogic.Create(InspectionId, typeModel.DataContract.Id, priority);
        }

        protected virtual InspectionTypeModel CreateInspectionTypeModel(InspectionTypeDetailed dataContract, int index)
        {
            var typeModel = new InspectionTypeModel(dataContract, index, this);
            // Every row built here is watched, so editing any row updates CurrentlyEdited.
            typeModel.PropertyChanged += InspectionTypeModel_PropertyChanged;
            typeModel.DefaultPriority = DefaultPriority;
            return typeModel;
        }

        protected virtual void InspectionTypeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var typeModel = (InspectionTypeModel)sender;
            // Only a move into a non-None edit state changes CurrentlyEdited; a row returning to
            // None leaves it as it was.
            if (e.PropertyName == nameof(InspectionTypeModel.EditState) && typeModel.EditState != InspectionTypeRowEditState.None)
                CurrentlyEdited = typeModel;
        }

        private void ShowView<TViewModel>(object arg) where TViewModel : class
        {
            // Opens the screen from this screen's View through the app, with arg as the new
            // screen's constructor argument.
            IocHelper.Get<IApp>().ShowView<TViewModel>(View, arg);
        }
    }
}
