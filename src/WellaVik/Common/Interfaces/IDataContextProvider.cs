/*
 * Exposes an untyped data context object that callers can read and replace.
 */
namespace WellaVik.Common.Interfaces
{
    public interface IDataContextProvider
    {
        object DataContext { get; set; }
    }
}
