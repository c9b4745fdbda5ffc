/*
 * An exception that carries only a message and no inner exception.
 */
namespace WellaVik.Common.WebProxies
{
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message)
            : base(message)
        {
        }
    }
}
