/*
 * A command that carries a push token. Its handler ignores a null, empty or unchanged token.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push
{
    public class UpdatePushKeyCommand : CommandBase
    {
        public UpdatePushKeyCommand(string token)
        {
            Token = token;
        }

        /// <summary>
        /// Token has a public setter, so it can change after the command is constructed.
        /// </summary>
        public string Token { get; set; }
    }
}
