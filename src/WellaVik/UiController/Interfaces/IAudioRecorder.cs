/*
 * Starts recording audio to a named file and stops the recording.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IAudioRecorder
    {
        void Start(string fileName);

        void Stop();
    }
}
