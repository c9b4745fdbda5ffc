/*
 * Groups four string constants, each equal to its own member name, for referring to events by
 * name.
 */
namespace WellaVik.Android.Common.Common.Constants {
    public static class Events {
        public const string Click = "Click";
        public const string Touch = "Touch";
        public const string CollectionChanged = "CollectionChanged";
        public const string PropertyChanged = "PropertyChanged";
    }
}
