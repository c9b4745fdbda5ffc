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

        /// <summary>
        /// The receiver gets each message the channel delivers while connected.
        /// </summary>
        void Subscribe(Action<object> receiver);
        void Unsubscribe(Action<object> receiver);
    }
}
