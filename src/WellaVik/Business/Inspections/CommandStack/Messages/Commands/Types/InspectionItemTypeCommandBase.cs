/*
 * Abstract base holding a read-only item type id for the type commands. Only subclasses can
 * construct it.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Types
{
    public abstract class InspectionItemTypeCommandBase : CommandBase
    {
        protected InspectionItemTypeCommandBase(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
