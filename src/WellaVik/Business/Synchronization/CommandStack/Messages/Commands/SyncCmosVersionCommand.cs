/*
 * A command with no data; its handler fetches and stores the version string.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands
{
    public class SyncCmosVersionCommand : CommandBase
    {
    }
}
