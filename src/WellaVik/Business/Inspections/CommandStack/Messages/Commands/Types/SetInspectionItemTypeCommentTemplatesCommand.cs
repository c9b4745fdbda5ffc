/*
 * Command pairing an item type id, kept by the base, with a CommentTemplateSet. That set's
 * constructor already requires at least one template.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Types
{
    public class SetInspectionItemTypeCommentTemplatesCommand : InspectionItemTypeCommandBase
    {
        public SetInspectionItemTypeCommentTemplatesCommand(int id, CommentTemplateSet commentTemplates) : base(id)
        {
            CommentTemplates = commentTemplates;
        }

        public CommentTemplateSet CommentTemplates { get; }
    }
}
