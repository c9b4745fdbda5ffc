/*
 * Lists the jobs of one job variant and lets the user select or unselect them, sending each change
 * to the message bus. GetItems fetches jobs for the four ids in the ConstructorArg, and
 * CreateItemModel subscribes to every row's ToggleSelectionRequested so that taps reach
 * ToggleItemSelection. Each toggle flips the row's DTO flag, marks the screen dirty and runs a
 * SelectJobCommand or UnselectJobCommand. Apply reports a DefaultViewModelResult with HasChanges
 * when anything was toggled and then closes the view; this is the result type
 * JobVariantsViewModel.OnResult accumulates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates;
using WellaVik.Business.Inspections.QueryStack.Estimates;
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.Jobs
{
    public class JobsViewModel : ItemsViewModelBase<JobDto, JobItemViewModel>
    {
        #region Fields

        readonly IMessageBus _Bus;
        readonly IEstimatesService _EstimatesService;

        readonly ConstructorArg _Arg;

        bool _IsDirty;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Both services are null-checked here, but arg is not; the context properties dereference
        /// it later.
        /// </summary>
        public JobsViewModel(IMessageBus bus, IEstimatesService estimatesService, ConstructorArg arg)
        {
            _Bus = bus ?? throw new ArgumentNullException(nameof(bus));
            _EstimatesService = estimatesService ?? throw new ArgumentNullException(nameof(estimatesService));

            _Arg = arg;
        }

        #endregion //Constructors

        #region Properties

        internal int InspectionItemId => _Arg.InspectionItemId;
        internal string GroupId => _Arg.GroupId;
        internal string OperationId => _Arg.OperationId;
        internal string JobVariantId => _Arg.JobVariantId;
        public bool IsReadonly => _Arg.IsReadonly;
        public string Subtitle => _Arg.JobVariantDescription;

        public bool IsDirty
        {
            get => _IsDirty;

            set
            {
                if (_IsDirty == value) return;

                _IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        #endregion //Properties

        #region Methods

        protected override IList<JobDto> GetItems()
        {
            return _EstimatesService.GetJobs(InspectionItemId, GroupId, OperationId, JobVariantId);
        }

        protected override JobItemViewModel CreateItemModel(JobDto dto)
        {
            var model = new JobItemViewModel(dto);

            // Every row built by the base class is wired to this screen here, so its toggle
            // requests are handled centrally.
            model.ToggleSelectionRequested += Item_ToggleSelectionRequested;

            return model;
        }

        void Item_ToggleSelectionRequested(object sender, EventArgs e)
        {
            // The cast holds because this private handler is subscribed only in CreateItemModel,
            // and only to JobItemViewModel instances.
            ToggleItemSelection((JobItemViewModel)sender);
        }

        public void Apply()
        {
            // Without any toggle, Result is left untouched and no change is reported.
            if (IsDirty)
            {
                Result = new DefaultViewModelResult
                {
                    HasChanges = true,
                };
            }

            Close();
        }

        void Close()
        {
            View.Close(false);
        }

        void ToggleItemSelection(JobItemViewModel item)
        {
            // Read-only screens ignore toggles entirely, with no flag change, no dirty mark and no
            // command.
            if (IsReadonly) return;

            // The flag is flipped first, so the branch below tests the new state: a job that was
            // unselected is now selected and gets a SelectJobCommand.
            item.IsSelected = !item.IsSelected;
            // Set on any toggle, even one that undoes an earlier toggle, so selecting and then
            // unselecting a job still reports changes.
            IsDirty = true;

            if (item.IsSelected)
            {
                // Selecting sends the job's description as well, while unselecting needs only the
                // ids.
                _Bus.Run(
                    new SelectJobCommand(
                        InspectionItemId,
                        item.JobId,
                        item.Description));
            }
            else
            {
                _Bus.Run(
                    new UnselectJobCommand(
                        InspectionItemId,
                        item.JobId));
            }
        }

        #endregion //Methods

        #region **ConstructorArgs**

        /// <summary>
        /// Data-contract argument built by JobVariantsViewModel.GetJobsScreenArg;
        /// JobVariantDescription is shown as Subtitle.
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
            public string JobVariantId { get; set; }

            [DataMember]
            public string JobVariantDescription { get; set; }

            #endregion //Properties
        }

        #endregion //**ConstructorArgs**
    }
}
