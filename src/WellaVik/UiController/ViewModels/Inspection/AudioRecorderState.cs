/*
 * Numbered states for an audio recorder, including initialization that was canceled.
 */
namespace WellaVik.UiController.ViewModels.Inspection;

public enum AudioRecorderState
{
    None = 0,
    Initializing = 1,
    Recording = 2,
    Ready = 3,
    InitializingCanceled = 4,
}
