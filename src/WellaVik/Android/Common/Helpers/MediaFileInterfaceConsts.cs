/*
 * Value struct holding three strings and an Android Uri; assignment copies the fields and shares
 * the Uri reference.
 */
namespace WellaVik.Android.Common.Helpers
{
    using global::Android.Net;

    internal struct MediaFileInterfaceConsts
    {
        internal string MediaType;
        internal string Id;
        internal string Data;

        internal Uri Uri;
    }
}
