/*
 * Turns Android pinch gestures into .NET events and keeps the latest scale factor, clamped to the
 * range 1 to 5. Each callback raises its event before deferring to the base listener.
 */
using System;
using Android.Views;

namespace WellaVik.AndroidUI.Listeners
{
    public class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
    {

        public float ScaleFactor { get; set; } = 1f;

        public ScaleListener()
        {
        }

        public event EventHandler<ScaleGestureDetector.ScaleEventArgs> Scaled;

        public event EventHandler<ScaleGestureDetector.ScaleBeginEventArgs> ScaleStarted;

        public event EventHandler<ScaleGestureDetector.ScaleEndEventArgs> ScaleEnded;

        public override bool OnScale(ScaleGestureDetector detector)
        {
            ScaleFactor = detector.ScaleFactor;
            // Keeps the factor in range, so 0.9 becomes 1 and 6.2 becomes 5.
            ScaleFactor = Math.Max(1f, Math.Min(ScaleFactor, 5.0f));

            Scaled?.Invoke(this, new ScaleGestureDetector.ScaleEventArgs(true, detector));
            // The base returns false, so the detector keeps building on its earlier movement.
            return base.OnScale(detector);
        }

        public override bool OnScaleBegin(ScaleGestureDetector detector)
        {
            ScaleStarted?.Invoke(this, new ScaleGestureDetector.ScaleBeginEventArgs(true, detector));

            // The base returns true, which lets the detector go on with this gesture.
            return base.OnScaleBegin(detector);
        }

        public override void OnScaleEnd(ScaleGestureDetector detector)
        {

            ScaleEnded?.Invoke(this, new ScaleGestureDetector.ScaleEndEventArgs(detector));

            base.OnScaleEnd(detector);
        }
    }
}
