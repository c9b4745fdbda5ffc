/*
 * A command with no data that requests a manual data refresh.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands
{
    public class ManualDataRefreshCommand : CommandBase
    {
    }
}
