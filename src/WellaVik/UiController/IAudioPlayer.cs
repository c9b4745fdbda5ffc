/*
 * Plays and stops an audio file, raising an event when playback finishes.
 */
using System;

namespace WellaVik.UiController
{
    public interface IAudioPlayer
    {
        void StartPlayback(string fileName);

        void StopPlayback();

        event EventHandler PlaybackFinished;
    }
}
