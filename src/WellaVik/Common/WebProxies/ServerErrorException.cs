/*
 * An exception that carries only a message; its type sets it apart from other failures.
 */
namespace WellaVik.Common.WebProxies
{
    public class ServerErrorException : Exception
    {
        public ServerErrorException(string message)
            : base(message)
        {
        }
    }
}
