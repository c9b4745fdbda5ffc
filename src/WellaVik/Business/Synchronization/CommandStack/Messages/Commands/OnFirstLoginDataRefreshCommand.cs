/*
 * A command with no data that signals a refresh on first login.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands
{
	public class OnFirstLoginDataRefreshCommand : CommandBase
    {
    }
}
