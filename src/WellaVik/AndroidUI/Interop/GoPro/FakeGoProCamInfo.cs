/*
 * Camera entry that needs no device: the shutter is always available, and SetShutterOpen records
 * the requested state on a thread-pool task, raises IsShutterOpenChanged, and stamps the open time
 * read by RecordingTimeMs. Name is never assigned, so it stays null.
 */
using System;
using WellaVik.Business.Logic.GoPro;

namespace WellaVik.AndroidUI.Interop.GoPro
{
    class FakeGoProCamInfo : IGoProCamInfo
    {
        public bool IsShutterAvailable { get; } = true;
        public bool IsShutterOpen { get; set; }

        private DateTime? _ShutterOpenDtm;

        public event EventHandler IsShutterOpenChanged;
        public string Name { get; }
        public System.Threading.Tasks.Task SetShutterOpen(bool isOpen)
        {
            // The state change and the event happen on a pool thread, so handlers run off the UI
            // thread, and the timestamp is set only after they return.
            return System.Threading.Tasks.Task.Run(() =>
             {
                 IsShutterOpen = isOpen;
                 IsShutterOpenChanged?.Invoke(this, EventArgs.Empty);

                 if (isOpen)
                 {
                     _ShutterOpenDtm = DateTime.Now;
                 }
                 else
                 {
                     _ShutterOpenDtm = null;
                 }
             });
            
        }

        public long RecordingTimeMs
        {
            get
            {
                if (_ShutterOpenDtm == null)
                {
                    return 0;
                }

                return (long)(DateTime.Now - _ShutterOpenDtm.Value).TotalMilliseconds;
            }
        }
    }
}
