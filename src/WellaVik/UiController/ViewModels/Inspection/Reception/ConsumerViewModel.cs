/*
 * Edits the customer contact details of one inspection and saves them back through the message
 * bus. LoadDataImplement reads the customer and the inspection by the inspection id and fills the
 * editable fields. Save sends a ChangeInspectionCustomerCommand built from those fields. When the
 * mobile number is edited, a customer/vehicle search by phone runs in the background. While the
 * screen is shown, the view model listens for VehicleInfoFoundEvent. It applies the found repair
 * order to the loaded inspection and then reloads the fields on the UI thread.
 */
using System.Runtime.Serialization;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo;
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Business.Inspections.QueryStack.Services.CustomerSearch;
using WellaVik.Business.Inspections.QueryStack.Services.Inspections;
using WellaVik.Common.Helpers;
using static WellaVik.Common.Helpers.Contract;
using WellaVik.Common.Interfaces;
using WellaVik.DataContract.Api.Mobile.New;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;

namespace WellaVik.UiController.ViewModels.Inspection.Reception
{
    public class ConsumerViewModel : ConsumerViewModelBase, IHandleMessage<VehicleInfoFoundEvent>
    {
        #region Fields

        private readonly ConstructorArg _Arg;
        private readonly ICustomerQueryService _CustomerQueryService;

        /// <summary>
        /// Set by LoadDataImplement and later passed to the VehicleInfoFoundEvent handler, so
        /// events that arrive before the first load see null.
        /// </summary>
        protected OrmTest.Inspection _Inspection;
        protected Customer _Customer;

        #endregion

        #region Constructors
        public ConsumerViewModel(IView screen, ConstructorArg arg, IBackgroundThreadRunner backgroundThreadRunner, IMessageBus bus, ICustomerQueryService customerQueryService)
            : base(screen, backgroundThreadRunner, bus)
        {
            Contract.Requires.NotNull(arg, "arg");
            Contract.Requires.NotNull(customerQueryService, "customerQueryService");

            _Arg = arg;

            _CustomerQueryService = customerQueryService;
        }
        #endregion

        #region Overrides

        public override bool IsReadonly => _Arg.IsReadonly;

        /// <summary>
        /// The subscription lives only between OnShow and OnHide, so a hidden screen does not react
        /// to vehicle search results.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();
            _Bus.Subscribe<VehicleInfoFoundEvent>(this);
        }

        public override void OnHide()
        {
            base.OnHide();
            _Bus.Unsubscribe<VehicleInfoFoundEvent>(this);
        }

        /// <summary>
        /// Nothing is sent for an unchanged or read-only form. After a successful send, the dirty
        /// flag is cleared and Result reports HasChanges so the caller knows to refresh.
        /// </summary>
        public override void Save()
        {
            if (!IsDirty || IsReadonly)
                return;

            // Customer.CreateOrGetNull receives all five contact fields as currently edited.
            _Bus.Run(new ChangeInspectionCustomerCommand(_Arg.InspectionId, Customer.CreateOrGetNull(FirstName, LastName, Email, Mobile, Landline)));

            IsDirty = false;
            Result = new Models.Base.DefaultViewModelResult()
            {
                HasChanges = true,
            };
        }
        #endregion

        #region Implementation of LoadViewModelBase
        protected override void LoadDataImplement()
        {
            _Customer = _CustomerQueryService.GetForInspection(_Arg.InspectionId);
            _Inspection = OrmTest.InspectionLogic.GetById(_Arg.InspectionId);

            // Missing customers and missing fields become empty strings, so the bound fields are
            // never null.
            FirstName = _Customer?.FirstName ?? string.Empty;
            LastName = _Customer?.LastName ?? string.Empty;
            Email = _Customer?.Email ?? string.Empty;
            Mobile = _Customer?.Mobile ?? string.Empty;
            Landline = _Customer?.Landline ?? string.Empty;

            // Cleared after all fields are assigned, so a freshly loaded form does not count as an
            // unsaved edit.
            IsDirty = false;
        }

        protected override void OnMobileChanged()
        {
            base.OnMobileChanged();
            // Skips the search when the number still equals the stored one. With no stored
            // customer, the comparison is "" against null and the search is started, but the
            // search itself ignores blank input.
            if (Mobile == _Customer?.Mobile)
                return;

            RunOnBackgroundThread(async () =>
            {
                await CustomerVehicleSearchViewModel.SearchByMobile(Mobile);
            }, nameof(OnMobileChanged));
        }
        #endregion

        #region Implementation of IMessageBus
        /// <summary>
        /// The bus may call this off the UI thread, so only the inspection update runs here and the
        /// reload that touches bound fields is marshalled to the UI thread.
        /// </summary>
        void IHandleMessage<VehicleInfoFoundEvent>.Handle(VehicleInfoFoundEvent evt)
        {
            OrmTest.SharedInspectionLogic.UpdateInspectionByRepairOrderByVin(_Inspection, evt.RepairOrder);

            RunOnUiThread(LoadDataImplement);
        }
        #endregion

        /// <summary>
        /// Marked for data-contract serialization so the argument can be stored and passed with the
        /// screen's navigation state.
        /// </summary>
        [DataContract]
        public class ConstructorArg
        {
            [DataMember]
            public int InspectionId { get; set; }

            [DataMember]
            public bool IsReadonly { get; set; }
        }
    }
}
