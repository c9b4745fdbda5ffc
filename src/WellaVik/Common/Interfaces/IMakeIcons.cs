/*
 * Declares a single parameterless Init call for implementers to carry out setup.
 */
namespace WellaVik.Common.Interfaces
{
    public interface IMakeIcons
    {
        void Init();
    }
}
