/*
 * Lets callers report a changed property by passing its name as a string.
 */
namespace WellaVik.Common.Interfaces
{
    public interface INotifiable
    {
        void OnPropertyChanged(string propertyName);
    }
}
