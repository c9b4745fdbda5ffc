/*
 * Declares a single Destroy operation for objects that are torn down explicitly.
 */
namespace WellaVik.Common.Interfaces
{
    public interface IDestroyable
    {
        void Destroy();
    }
}
