/*
 * A command with no data; its handler clears the push key on the server and locally.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push
{
    public class RemovePushKeyCommand : CommandBase
    {
    }
}
