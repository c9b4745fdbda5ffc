/*
 * Gives implementers a string Name property that can be read and written.
 */
namespace WellaVik.Common.Interfaces
{
    public interface INamed
    {
        string Name { get; set; }
    }
}
