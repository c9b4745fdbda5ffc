using System;
using System.Linq;
using OrmTest;
using WellaVik.Business.DataAccess.Repositories;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Types;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Types
{
    /// <summary>
    /// Writes item types from the server (their Id is the server id) and their comment templates.
    /// </summary>
    internal class InspectionItemTypeCommandsHandler : IHandleMessage<CreateInspectionItemTypeCommand>, IHandleMessage<SetInspectionItemTypeCommentTemplatesCommand>
    {
        private readonly IInspectionTypeRepository _InspectionTypeRepository;

        public InspectionItemTypeCommandsHandler(IInspectionTypeRepository inspectionTypeRepository)
        {
            _InspectionTypeRepository = inspectionTypeRepository ?? throw new ArgumentNullException(nameof(inspectionTypeRepository));
        }

        /// <summary>
        /// Creates the type, or renames the stored one of that server id.
        /// </summary>
        public void Handle(CreateInspectionItemTypeCommand cmd)
        {
            var type = _InspectionTypeRepository.GetByServerId(cmd.Id) ?? new InspectionType { ServerId = cmd.Id };
            type.Name = cmd.Name;
            type.ShowOnlyInTemplate = cmd.ShowOnlyInTemplate;
            _InspectionTypeRepository.Save(type);
        }

        /// <summary>
        /// Replaces the type's comment templates; an unknown type is an error.
        /// </summary>
        public void Handle(SetInspectionItemTypeCommentTemplatesCommand cmd)
        {
            var type = _InspectionTypeRepository.GetByServerId(cmd.Id) ?? throw new InvalidOperationException("No inspection item type " + cmd.Id);
            FillInBlankCommentTemplateLogic.SetForInspectionItemType(type.Id, cmd.CommentTemplates.CommentTemplates.Select(x =>
                new FillInBlankCommentTemplate { Text = x.Text, ServerTemplateId = x.ServerId, IsFillInBlank = x.IsFillInBlank }));
        }
    }
}
