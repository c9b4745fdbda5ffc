namespace WellaVik.Common.Hub
{
    public interface IHubProxy
    {
        /// <summary>
        /// Starts the connection only when the current Status calls for it, so repeated calls are
        /// allowed.
        /// </summary>
        void StartIfNeeded();
        void Stop();
        void Pause();

        HubStatus Status { get; }
    }
}
