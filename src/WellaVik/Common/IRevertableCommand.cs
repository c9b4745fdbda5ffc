/*
 * Declares a command with matching Do and Undo operations for implementers.
 */
namespace WellaVik.Common
{
	public interface IRevertableCommand
	{
		void Do();
		void Undo();
	}
}
