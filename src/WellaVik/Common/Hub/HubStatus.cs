/*
 * Lists the connection states a hub can report; None is value zero and the default.
 */
namespace WellaVik.Common.Hub
{
    public enum HubStatus
    {
        None,
        Disconnected,
        Connected,
        Connecting,
        Reconnecting,
        PendingConnection,
        Pause
    }
}
