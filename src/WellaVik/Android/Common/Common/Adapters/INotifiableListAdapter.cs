/*
 * Declares a contract with one parameterless Refresh method that list adapters implement.
 */
namespace WellaVik.Android.Common.Common.Adapters {
    public interface INotifiableListAdapter
    {
        void Refresh();
    }
}
