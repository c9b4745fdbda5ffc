/*
 * A command with no data that asks for the push key to be refreshed.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push
{
    public class RefreshPushKeyCommand : CommandBase
    {
    }
}
