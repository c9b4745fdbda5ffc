/*
 * Lists the operations of one group for an inspection item and lets the user drill down to the job
 * variants of a chosen operation. GetItems fetches OperationDto values for the inspection item and
 * group from IEstimatesService, and each is wrapped as an OperationItemViewModel.
 * RequestShowJobVariantsScreen raises ShowJobVariantsScreenRequested with a
 * JobVariantsViewModel.ConstructorArg built from this screen's context and the chosen row. Results
 * that come back as DefaultViewModelResult are folded into IsDirty and kept as this screen's
 * Result, and Apply simply closes the view.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.QueryStack.Estimates;
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Inspection.Estimates.JobVariants;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.Operations
{
    public class OperationsViewModel : ItemsViewModelBase<OperationDto, OperationItemViewModel>
    {
        #region Fields

        readonly IEstimatesService _EstimatesService;

        readonly ConstructorArg _Arg;

        bool _IsDirty;

        #endregion //Fields

        #region Constructors

        public OperationsViewModel(IEstimatesService estimatesService, ConstructorArg arg)
        {
            _EstimatesService = estimatesService ?? throw new ArgumentNullException(nameof(estimatesService));

            // Stored without a null check; the context properties dereference it, so a null arg
            // fails on first access.
            _Arg = arg;
        }

        #endregion //Constructors

        #region Properties

        internal int InspectionItemId => _Arg.InspectionItemId;

        internal string GroupId => _Arg.GroupId;

        public bool IsReadonly => _Arg.IsReadonly;

        public string Subtitle => _Arg.GroupDescription;

        /// <summary>
        /// Copied from ConstructorArg; unlike GroupId and IsReadonly, it is not passed on into the
        /// next screen's argument.
        /// </summary>
        public bool SkipGroupsScreen => _Arg.SkipGroupsScreen;

        public bool IsDirty
        {
            get => _IsDirty;

            set
            {
                // Equal values return early, so PropertyChanged is raised only on a real change.
                if (_IsDirty == value) return;

                _IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        #endregion //Properties

        #region Events

        public event EventHandler<JobVariantsViewModel.ConstructorArg> ShowJobVariantsScreenRequested;

        #endregion //Events

        #region Methods

        protected override IList<OperationDto> GetItems()
        {
            return _EstimatesService.GetOperations(InspectionItemId, GroupId);
        }

        protected override OperationItemViewModel CreateItemModel(OperationDto dto)
        {
            return new OperationItemViewModel(dto);
        }

        public void RequestShowJobVariantsScreen(OperationItemViewModel model)
        {
            var arg = GetJobVariantsScreenArg(model);

            // With no subscriber the null-conditional invoke drops the request silently.
            ShowJobVariantsScreenRequested?.Invoke(this, arg);
        }

        public void Apply()
        {
            // Closes without writing Result, so whatever OnResult stored from the job variants
            // screen remains the outcome.
            Close();
        }

        void Close()
        {
            View.Close(false);
        }

        public override void OnResult(object result)
        {
            base.OnResult(result);

            if (result is DefaultViewModelResult viewingResult)
            {
                // The compound OR keeps the flag sticky: results of true and then false leave
                // IsDirty true, because a later false never clears it.
                IsDirty |= viewingResult.HasChanges;
                // Only DefaultViewModelResult values replace Result; any other result type goes to
                // the base handler alone.
                Result = result;
            }
        }

        /// <summary>
        /// The group context is copied from this screen; OperationId and OperationDescription come
        /// from the chosen row, and the description becomes that screen's Subtitle.
        /// </summary>
        public JobVariantsViewModel.ConstructorArg GetJobVariantsScreenArg(OperationItemViewModel item)
        {
            var result = new JobVariantsViewModel.ConstructorArg
            {
                InspectionItemId = InspectionItemId,
                IsReadonly = IsReadonly,
                GroupId = GroupId,
                OperationId = item.OperationId,
                OperationDescription = item.Description,
            };

            return result;
        }

        #endregion //Methods

        #region **ConstructorArgs**

        /// <summary>
        /// Data-contract argument; GroupDescription is shown as Subtitle and SkipGroupsScreen is
        /// exposed unchanged.
        /// </summary>
        [DataContract]
        public class ConstructorArg
        {
            #region Constructors

            public ConstructorArg()
            {
            }

            #endregion //Constructors

            #region Properties

            [DataMember]
            public int InspectionItemId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }

            [DataMember]
            public string GroupId { get; set; }

            [DataMember]
            public string GroupDescription { get; set; }

            [DataMember]
            public bool SkipGroupsScreen { get; set; }

            #endregion //Properties
        }

        #endregion //**ConstructorArgs**
    }
}
