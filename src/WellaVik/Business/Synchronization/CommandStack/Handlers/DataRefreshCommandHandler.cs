/*
 * Handles the three refresh commands with one sequence. After the start event, each step runs in a
 * fixed order inside Run, which logs any exception so the later steps still go, and the end event
 * is published in finally. Types and templates are written through bus commands, and pause reasons
 * and phases are replaced in the database directly. The remaining steps call other logic or send
 * further commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Commands;
using WellaVik.Business.DataAccess.Entities.Inspection;
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.DataAccess.Repositories;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Templates;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Types;
using WellaVik.Business.Inspections.CommandStack.Messages.OrderTypes;
using WellaVik.Business.Inspections.CommandStack.Model.Templates;
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Business.Logic;
using WellaVik.Business.Logic.Inspections.Estimates;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events;
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Messaging;
using WellaVik.WcfClient.Clients.Interfaces;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers
{
    /// <summary>
    /// Refreshes the shop's data from the server (types and templates, note templates, job keywords,
    /// pause reasons, phases, shared inspections) between DataRefreshStarted and DataRefreshEnded; a
    /// step that fails is logged and the others still run.
    /// </summary>
    internal class DataRefreshCommandHandler :
        IHandleMessage<ManualDataRefreshCommand>,
        IHandleMessage<OnLoginDataRefreshCommand>,
        IHandleMessage<OnFirstLoginDataRefreshCommand>
    {
        /// <summary>
        /// Used both to publish the start and end events and to run the commands for types,
        /// templates, shared inspections and order types.
        /// </summary>
        private readonly IMessageBus _Bus;
        private readonly ITypesAndTemplatesClient _TypesAndTemplatesClient;
        private readonly IEstimateJobClient _EstimateJobClient;
        private readonly IInspectionFormTemplateRepository _InspectionFormTemplateRepository;

        public DataRefreshCommandHandler(IMessageBus bus, ITypesAndTemplatesClient typesAndTemplatesClient, IEstimateJobClient estimateJobClient,
            IInspectionFormTemplateRepository inspectionFormTemplateRepository)
        {
            _Bus = bus ?? throw new ArgumentNullException(nameof(bus));
            _TypesAndTemplatesClient = typesAndTemplatesClient ?? throw new ArgumentNullException(nameof(typesAndTemplatesClient));
            _EstimateJobClient = estimateJobClient ?? throw new ArgumentNullException(nameof(estimateJobClient));
            _InspectionFormTemplateRepository = inspectionFormTemplateRepository ?? throw new ArgumentNullException(nameof(inspectionFormTemplateRepository));
        }

        public void Handle(ManualDataRefreshCommand cmd)
        {
            Refresh();
        }

        public void Handle(OnLoginDataRefreshCommand cmd)
        {
            Refresh();
        }

        public void Handle(OnFirstLoginDataRefreshCommand cmd)
        {
            Refresh();
        }

        private void Refresh()
        {
            // Listeners see this before any step, and DataRefreshEnded follows even if a step or
            // the bus throws.
            _Bus.Publish(new DataRefreshStartedEvent());
            try
            {
                Run(RefreshTypesAndTemplates);
                Run(FillInBlankOtherNoteTemplateLogic.RefreshFromServer);
                // A missing response or keyword list throws before Replace, so Run logs it and the
                // stored keywords stay as they were.
                Run(() => JobKeywordLogic.Replace(_EstimateJobClient.GetItemJobKeywords(new MobileApiRequest())?.Keywords ?? throw new InvalidOperationException("No job keywords")));
                Run(RefreshPauseReasonsAndPhases);
                Run(() => _Bus.Run(new RefreshSharedInspectionsCommand()));
                Run(VehicleMakeLogic.RefreshFromServer);
                Run(() => _Bus.Run(new RefreshOrderTypesCommand()));
            }
            finally
            {
                _Bus.Publish(new DataRefreshEndedEvent());
            }
        }

        /// <summary>
        /// Catches every exception a step throws, logs it and returns, so a failed step never stops
        /// the steps after it.
        /// </summary>
        private static void Run(Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                LogHelper.WarnException(ex);
            }
        }

        /// <summary>
        /// Writes every type and template through their commands and drops the shop's templates the
        /// server no longer has; a user without a template gets the first one.
        /// </summary>
        private void RefreshTypesAndTemplates()
        {
            // Set before the request and cleared in finally, so the flag and the refreshed event
            // end the same way whether the server call succeeds or throws.
            InspectionFormTemplateLogic.IsRefreshing = true;
            _Bus.Publish(new TypesAndTemplatesRefreshStartedEvent());
            try
            {
                var result = _TypesAndTemplatesClient.Get();
                // A failed answer throws here: Run in Refresh logs it, finally still clears the
                // flag, and nothing stored is changed.
                if (result == null || result.ErrorCode != MobileApiErrorCode.Ok)
                    throw new InvalidOperationException("Types and templates not received: " + result?.ErrorCode);

                foreach (var type in result.Types ?? new List<WcfClient.Dto.TypesAndTemplates.InspectionItemTypeDataContract>())
                {
                    _Bus.Run(new CreateInspectionItemTypeCommand(type.Id, type.Name, type.ShowOnlyInTemplate));
                    // Comment templates are sent only when the type has at least one; for an empty
                    // or missing list, no command is sent.
                    if (type.CommentTemplates?.Count > 0)
                        _Bus.Run(new SetInspectionItemTypeCommentTemplatesCommand(type.Id,
                            new CommentTemplateSet(type.CommentTemplates.Select(x => new CommentTemplate(x.Text, x.Id, x.IsFillInBlank)))));
                }

                var templates = result.Templates ?? new List<WcfClient.Dto.TypesAndTemplates.InspectionFormTemplateDataContract>();
                foreach (var template in templates)
                {
                    _Bus.Run(new CreateOrChangeInspectionFormTemplateCommand(template.Id, template.Name, template.EnterpriseName,
                        (template.Systems ?? new List<WcfClient.Dto.TypesAndTemplates.InspectionFormTemplateSystemDataContract>()).Select(s =>
                            new InspectionFormTemplateSystem(s.Name, (s.Types ?? new List<WcfClient.Dto.TypesAndTemplates.InspectionItemTypeDetailsDataContract>())
                                .Select(t => new InspectionItemTypeDetails(t.TypeId, t.Details))))));
                }

                // Manufacturer-approved templates are never dropped; any other template is dropped
                // when no received template has its ServerTemplateId. With received ids 3 and 5
                // and stored ids 3 and 4, the template with 4 is deleted. A missing Templates list
                // deletes every non-approved template.
                foreach (var stale in _InspectionFormTemplateRepository.GetAll().Where(x => !x.IsManufacturerApprovedTemplate && templates.All(t => t.Id != x.ServerTemplateId)))
                    _InspectionFormTemplateRepository.Delete(stale);

                // Runs after the deletions, so a selection pointing at a dropped template is
                // replaced by any remaining template, or by 0 when none is left.
                if (InspectionFormTemplateLogic.GetById(UserSettingsLogic.Instance.SelectedInspectionFormTemplateId) == null)
                {
                    UserSettingsLogic.Instance.SelectedInspectionFormTemplateId = InspectionFormTemplateLogic.GetAnyTemplate()?.Id ?? 0;
                    UserSettingsLogic.Save();
                }
            }
            finally
            {
                InspectionFormTemplateLogic.IsRefreshing = false;
                _Bus.Publish(new TypesAndTemplatesRefreshedEvent());
            }
        }

        private static void RefreshPauseReasonsAndPhases()
        {
            var client = new CM4LibraryMobileClient();
            var pauseReasons = client.GetPauseReasonList();
            var phases = client.GetPhaseList();
            // Both lists are fetched and checked before anything is deleted, so a failed call
            // leaves the stored pause reasons and phases as they were.
            if (pauseReasons?.PauseReasons == null || phases?.PhaseList == null)
                throw new InvalidOperationException("Pause reasons or phases not received");

            DbContext.RunDbOperation(() =>
            {
                DbContext.DeleteAll<PauseReason>();
                DbContext.DeleteAll<Phase>();
                // Pause reasons get their position in the received list as Index (0, 1, 2 and so
                // on), while phases keep the Index the server sends; both query services sort by
                // it.
                int index = 0;
                foreach (var reason in pauseReasons.PauseReasons)
                    DbContext.Insert(new PauseReason { Id = reason.Id, Name = reason.Name, Index = index++ });
                foreach (var phase in phases.PhaseList)
                    DbContext.Insert(new Phase { Id = phase.Id, Name = phase.Name, Index = phase.Index });
            });
        }
    }
}
