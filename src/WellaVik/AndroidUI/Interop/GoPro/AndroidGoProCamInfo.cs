/*
 * Wraps one camera found by a Bluetooth scan as an entry the app can list, and drives that
 * camera's shutter once it is connected. The parent interop creates entries from scan records and
 * later calls OnConnected with the live camera, which builds the facade that the shutter members
 * read. Until then, and after OnDisconnected, Camera and CameraFacade are null, so the shutter
 * properties report false and SetShutterOpen does nothing. SetShutterOpen powers the camera on if
 * needed, waits for the shutter to become available, sends the command on a worker task, reports
 * the outcome through the parent's messages, and stamps the open time that RecordingTimeMs counts
 * from.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Interfaces;
using Com.Gopro.Wsdk.Domain.Camera;
using Com.Gopro.Wsdk.Domain.Camera.Connect;
using Com.Gopro.Wsdk.Domain.Camera.Controllers;
using Com.Gopro.Wsdk.Domain.Camera.Discover;
using Com.Gopro.Wsdk.Domain.Camera.Discover.Contract;
using Com.Gopro.Wsdk.Domain.Camera.Operation.Control;
using Java.Lang;
using Java.Util;

namespace WellaVik.AndroidUI.Interop.GoPro
{
    public class AndroidGoProCamInfo
        : IGoProCamInfo
    {
        private IBackgroundThreadRunner _BackgroundThreadRunner;
        private DateTime? _ShutterOpenDtm;
        private bool _IsBusy;

        public AndroidGoProCamInfo(
            AndroidGoProInterop parent,
            IBackgroundThreadRunner backgroundThreadRunner,
            GpScanRecord gpScanRecord)
        {
            Parent = parent;
            _BackgroundThreadRunner = backgroundThreadRunner;
            ScanRecord = gpScanRecord;
        }



        public AndroidGoProInterop Parent { get; }

        public GpScanRecord ScanRecord { get; }

        public GoProCamera Camera { get; private set; }

        public CameraFacade CameraFacade { get; private set; }

        public bool IsShutterAvailable => CameraFacade?.IsShutterAvailable ?? false;

        /// <summary>
        /// Open only when a camera is attached, it reports itself on, and the facade reports the
        /// shutter on; any missing piece gives false.
        /// </summary>
        public bool IsShutterOpen => Camera != null && Camera.CameraOn == true
                                     && CameraFacade != null &&
                                     CameraFacade.IsShutterOn == true;

        public string Name => ScanRecord?.DisplayName;

        /// <summary>
        /// Wall-clock milliseconds since SetShutterOpen last recorded an open, or 0 after a close
        /// or before any open; for example, an open recorded 2.5 s ago reads 2500.
        /// </summary>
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

        public event EventHandler IsShutterOpenChanged;

        public async Task SetShutterOpen(bool isOpen)
        {
            // With no connected camera the call returns at once, with no message.
            if (Camera == null || CameraFacade == null)
            {
                return;
                
            }

            var controlGateway = Camera.ControlGateway;



            // Power-on is sent only when opening on a camera that is not reported on; if it fails,
            // the shutter is never touched.
            if (isOpen && Camera.CameraOn != true)
            {
                var powerResult = await Task.Run(()=>controlGateway.SendPower(true));
                if (!powerResult.IsSuccess)
                {
                    Parent.ShowMessage("Can't turn the camera on");
                    return;
                }
            }

            if (controlGateway == null)
            {
                Parent.ShowMessage("GoPro shutter is unavailable");
                return;
            }

            // A close request with the shutter unavailable returns straight away instead of
            // entering the wait loop below.
            if (!isOpen)
            {
                if (!CameraFacade.IsShutterAvailable)
                {
                    return;
                }
            }

            // Polls every 500 ms and gives up when the counter reaches 0, so the wait is at most
            // 10 delays, about 5 seconds, before the failure message.
            var shutterRetry = 10;
            while (!CameraFacade.IsShutterAvailable)
            {
                await Task.Delay(500);
                shutterRetry--;
                if (shutterRetry == 0)
                {
                    Parent.ShowMessage("GoPro shutter is unavailable");
                    return;
                }
            }

            // Task.Run keeps the SDK shutter call off the caller's thread.
            var result = await Task.Run(()=>controlGateway.SetShutter(isOpen));

            if (result.IsSuccess)
            {
                Parent.ShowMessage(isOpen ? "GoPro Shutter open" : "GoPro Shutter closed");
            }
            else
            {
                Parent.ShowMessage(isOpen ? "Failed to open GoPro shutter" : "Failed to close GoPro shutter");
            }

            // The event and the timestamp follow the requested state whether or not the command
            // succeeded.
            IsShutterOpenChanged?.Invoke(this, EventArgs.Empty);

            if (isOpen)
            {
                _ShutterOpenDtm = DateTime.Now;
            }
            else
            {
                _ShutterOpenDtm = null;
            }
        }


        /// <summary>
        /// Drops both references so the shutter members fall back to their disconnected values; the
        /// entry itself stays usable for a later OnConnected.
        /// </summary>
        internal void OnDisconnected()
        {
            Camera = null;
            CameraFacade = null;
        }


        /// <summary>
        /// The facade is built from the parent's Android context and is replaced on each connect.
        /// </summary>
        internal void OnConnected(GoProCamera camera)
        {
            Camera = camera;
            CameraFacade = new CameraFacade(Parent.Context, camera);
        }

        /// <summary>
        /// Finishes the SDK camera and then clears the references; Camera must be set, which the
        /// parent's Disconnect checks first.
        /// </summary>
        internal void Disconnect()
        {
            Camera.Finish();
            OnDisconnected();
        }
    }
}
