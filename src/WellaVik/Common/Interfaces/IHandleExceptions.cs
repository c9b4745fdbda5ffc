/*
 * Takes exceptions through OnException and exposes an event whose args carry a Handled flag.
 */
namespace WellaVik.Common.Interfaces
{
	public interface IHandleExceptions
	{
		event EventHandler<CsUnhandledExceptionEventArgs> UnhandledExceptionOccured;

		void OnException(Exception ex);
	}
}
