/*
 * Abstracts the Mixpanel client; MixpanelHelper passes Track properties as alternating key and
 * value strings.
 */
namespace WellaVik.Common.Interfaces
{
    public interface IMixpanelAPI
    {
        void Init();

        void Track(string theEvent, params string[] props);

        void UpdateSuperProperties();

        void StartTimeEvent(string theEvent);

        void EndTimeEvent(string theEvent);
    }
}
