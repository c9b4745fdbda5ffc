/*
 * Lists the job variants of one operation for an inspection item and lets the user drill down to
 * the jobs of a chosen variant. The items base class calls GetItems, which fetches DTOs through
 * IEstimatesService using the inspection item, group and operation ids from the ConstructorArg,
 * and wraps each one through CreateItemModel. RequestShowJobsScreen builds a
 * JobsViewModel.ConstructorArg from this screen's context plus the chosen variant and raises
 * ShowJobsScreenRequested. When a DefaultViewModelResult comes back, OnResult folds its change
 * flag into IsDirty and keeps it as this screen's own Result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.QueryStack.Estimates;
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Inspection.Estimates.Jobs;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.JobVariants
{
    public class JobVariantsViewModel : ItemsViewModelBase<JobVariantDto, JobVariantItemViewModel>
    {
        #region Fields

        readonly IEstimatesService _EstimatesService;

        /// <summary>
        /// Stored without a null check; every context property dereferences it, so a null arg fails
        /// on first property access rather than in the constructor.
        /// </summary>
        readonly ConstructorArg _Arg;

        bool _IsDirty;

        #endregion //Fields

        #region Constructors

        public JobVariantsViewModel(IEstimatesService estimatesService, ConstructorArg arg)
        {
            _EstimatesService = estimatesService ?? throw new ArgumentNullException(nameof(estimatesService));

            _Arg = arg;
        }

        #endregion //Constructors

        #region Properties

        internal int InspectionItemId => _Arg.InspectionItemId;
        internal string GroupId => _Arg.GroupId;
        internal string OperationId => _Arg.OperationId;
        public bool IsReadonly => _Arg.IsReadonly;
        public string Subtitle => _Arg.OperationDescription;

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

        /// <summary>
        /// Carries the argument for the next screen; this view model only raises the request and
        /// does not open the screen itself.
        /// </summary>
        public event EventHandler<JobsViewModel.ConstructorArg> ShowJobsScreenRequested;

        #endregion //Events

        #region Methods

        protected override IList<JobVariantDto> GetItems()
        {
            return _EstimatesService.GetJobVariants(InspectionItemId, GroupId, OperationId);
        }

        protected override JobVariantItemViewModel CreateItemModel(JobVariantDto dto)
        {
            return new JobVariantItemViewModel(dto);
        }

        public void RequestShowJobsScreen(JobVariantItemViewModel model)
        {
            var arg = GetJobsScreenArg(model);

            // With no subscriber the null-conditional invoke drops the request silently.
            ShowJobsScreenRequested?.Invoke(this, arg);
        }

        public void Apply()
        {
            // Unlike JobsViewModel.Apply, this sets no Result itself; only a result already stored
            // by OnResult stays in place.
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
                // The compound OR keeps the flag sticky: a child result with HasChanges true
                // followed by one with false leaves IsDirty true.
                IsDirty |= viewingResult.HasChanges;
                // Forwards the child's result as this screen's own, so changes made on the jobs
                // screen still surface from here.
                Result = result;
            }
        }

        /// <summary>
        /// Copies this screen's context and adds the chosen variant's id and description; the
        /// description becomes the jobs screen's Subtitle.
        /// </summary>
        public JobsViewModel.ConstructorArg GetJobsScreenArg(JobVariantItemViewModel item)
        {
            var result = new JobsViewModel.ConstructorArg
            {
                InspectionItemId = InspectionItemId,
                IsReadonly = IsReadonly,
                GroupId = GroupId,
                OperationId = OperationId,
                JobVariantId = item.JobVariantId,
                JobVariantDescription = item.Description,
            };

            return result;
        }

        #endregion //Methods

        #region **ConstructorArgs**

        /// <summary>
        /// Marked for data-contract serialization; each DataMember is a context value read through
        /// this screen's properties, with OperationDescription shown as Subtitle.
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
            public string OperationId { get; set; }

            [DataMember]
            public string OperationDescription { get; set; }

            #endregion //Properties
        }

        #endregion //**ConstructorArgs**
    }
}
