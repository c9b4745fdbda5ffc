/*
 * Gives implementers a settable IsSelected flag for tracking selection state.
 */
namespace WellaVik.Common.Interfaces
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
