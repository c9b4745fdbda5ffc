/*
 * Connects the app to GoPro cameras through the camera SDK, using Bluetooth LE discovery, with one
 * camera connected at a time. The discoverer is created in the constructor with this object as its
 * listener, and each discovery callback rebuilds the list of camera entries. ConnectToCamera ends
 * discovery for the chosen record, connects on a worker task, swaps in the new connected entry,
 * starts status updates, and listens for a local disconnect broadcast. Disconnect undoes those
 * steps. A broadcast disconnect clears the entry and reconnects to the entry with the same name.
 * IsConnecting keeps a connect and a disconnect from overlapping, and ShowMessage shows every
 * user-facing result as a toast and writes it to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using Com.Gopro.Wsdk.Domain.Camera;
using Com.Gopro.Wsdk.Domain.Camera.Connect;
using Com.Gopro.Wsdk.Domain.Camera.Connect.Model;
using Com.Gopro.Wsdk.Domain.Camera.Discover;
using Com.Gopro.Wsdk.Domain.Camera.Discover.Contract;
using Java.Interop;
using Java.Lang;
using Java.Util;
using Exception = System.Exception;

namespace WellaVik.AndroidUI.Interop.GoPro
{
    public class AndroidGoProInterop : Java.Lang.Object
        ,IGoProInterop
        ,IDiscoveryListener
        , IConnectionListener,
        Com.Gopro.Wsdk.Domain.Camera.ICameraObserver
    {
        private IBackgroundThreadRunner _BackgroundThreadRunner;
        private AndroidGoProCamInfo _ConnectedCamera;
        private MyBroadcastReceiver _DisconnectReceiver;
        private GpCameraDiscoverer _GpCameraDiscoverer;
        private GpCameraConnector _GpConnector;
        private bool _IsConnecting;
        private string _StatusUpdatingString;

        public AndroidGoProInterop(Context context, IBackgroundThreadRunner backgroundThreadRunner)
        {
            Contract.Requires.NotNull(context, nameof(context));
            Contract.Requires.NotNull(backgroundThreadRunner, nameof(backgroundThreadRunner));

            Context = context;
            _BackgroundThreadRunner = backgroundThreadRunner;
            _GpCameraDiscoverer = new GpCameraDiscoverer(Context, EnumSet.Of(GpNetworkType.Ble), this);

            _GpConnector = new GpCameraConnector(context);
            _DisconnectReceiver = new MyBroadcastReceiver(this);
        }

        public Context Context { get; }

        /// <summary>
        /// The setter raises IsConnectingChanged only when the value actually flips.
        /// </summary>
        public bool IsConnecting
        {
            get => _IsConnecting;
            private set
            {
                if (_IsConnecting == value)
                {
                    return;
                }


                _IsConnecting = value;
                IsConnectingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsConnectingChanged;

        /// <summary>
        /// Replaced as a whole on each discovery callback, so entries from an older list are
        /// different objects from the current ones.
        /// </summary>
        private List<AndroidGoProCamInfo> _AvailableCamList = new List<AndroidGoProCamInfo>();
        public IReadOnlyList<IGoProCamInfo> AvailableCamList => _AvailableCamList;

        public IGoProCamInfo ConnectedCamera => _ConnectedCamera;

        public event EventHandler AvailableCamListChanged;
        public event EventHandler CameraConnected;
        public event EventHandler CameraDisconnected;

        public void Init()
        {
            
        }

        /// <summary>
        /// A call made while another connect or disconnect runs is dropped. The entry must be an
        /// AndroidGoProCamInfo, or the contract check throws after IsConnecting has been set.
        /// </summary>
        public async void ConnectToCamera(IGoProCamInfo cam)
        {
            if (IsConnecting)
            {
                return;
            }

            IsConnecting = true;
            var androidGoProCamInfo = cam as AndroidGoProCamInfo;
            Contract.Requires.NotNull(androidGoProCamInfo, nameof(androidGoProCamInfo));
            GpConnectionRequest connectionRequest = _GpCameraDiscoverer.Finish(androidGoProCamInfo.ScanRecord);
            try
            {
                // This object is passed as the connection listener, so SDK status codes reach
                // OnConnectionStatusChanged while the connect runs.
                var response =
                    await Task.Run(
                        () =>
                            _GpConnector.Connect(connectionRequest, this));

                if (response.IsSuccess && response.Camera != null)
                {
                    // The previous entry is detached and CameraDisconnected is raised before the
                    // new entry is set, so listeners see a disconnect and then a connect.
                    if (_ConnectedCamera != null)
                    {
                        _ConnectedCamera.OnDisconnected();
                        _ConnectedCamera = null;
                        CameraDisconnected?.Invoke(this, EventArgs.Empty);
                    }
                    GoProCamera camera = response.Camera;

                    _ConnectedCamera = androidGoProCamInfo;
                    _ConnectedCamera.OnConnected(response.Camera);
                    // The returned token is kept so Disconnect can stop the same status
                    // subscription.
                    _StatusUpdatingString = camera.StartStatusUpdating();
                    camera.RegisterObserver(this);

                    // Routes the SDK's disconnect broadcast to OnDisconnectReceived through
                    // MyBroadcastReceiver.
                    LocalBroadcastManager.GetInstance(Context).RegisterReceiver(_DisconnectReceiver, new IntentFilter("gopro.intent.action.DISCONNECTED_ALL"));

                    CameraConnected?.Invoke(this, EventArgs.Empty);
                    ShowMessage("Connected to: " + _ConnectedCamera.Name);
                }
                else
                {
                    ShowMessage("GoPro error: " + response.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                ShowMessage("GoPro error: " + e.Message);
            }

            // Reached after success, SDK error or exception alike, so IsConnecting always clears
            // once the attempt ends.
            IsConnecting = false;
        }

        /// <summary>
        /// Returns without effect when nothing is connected, the entry has no camera, or another
        /// operation is running.
        /// </summary>
        public void Disconnect()
        {
            if (_ConnectedCamera == null)
            {
                return;
            }

            if (_ConnectedCamera.Camera == null)
            {
                return;
            }

            if (IsConnecting)
            {
                return;
            }

            IsConnecting = true;
            var camName = _ConnectedCamera.Name;
            // Status updates and the observer are released before _ConnectedCamera.Disconnect,
            // because that call clears the Camera reference these lines use.
            _ConnectedCamera.Camera.StopStatusUpdating(_StatusUpdatingString);
            _ConnectedCamera.Camera.UnregisterObserver(this);
            _ConnectedCamera.Disconnect();
            _ConnectedCamera = null;
            CameraDisconnected?.Invoke(this, EventArgs.Empty);
            ShowMessage("Disonnected from: " + camName);
            IsConnecting = false;
        }

        /// <summary>
        /// Every record gets a fresh entry, so a previously connected entry is not carried over
        /// into the new list.
        /// </summary>
        public void OnDiscoveredRecordsChanged(GpCameraDiscoverer p0, System.Collections.IList scanRecordList)
        {
            _AvailableCamList = scanRecordList.Cast<GpScanRecord>().Select(x => new AndroidGoProCamInfo(this, _BackgroundThreadRunner, x))
                .ToList();
            AvailableCamListChanged?.Invoke(this, EventArgs.Empty);
        }


        private void OnDisconnectReceived()
        {
            if (_ConnectedCamera == null)
            {
                return;
            }

            var camName = _ConnectedCamera.Name;
            _ConnectedCamera.OnDisconnected();
            _ConnectedCamera = null;
            CameraDisconnected?.Invoke(this, EventArgs.Empty);
            ShowMessage("Disconnected from: " + camName);

            if (_AvailableCamList != null)
            {
                // Reconnects by display name against the current list. ConnectToCamera is not
                // awaited, so this returns before the new connection is made.
                var itemCam = _AvailableCamList.FirstOrDefault(x => x.Name == camName);
                if (itemCam != null)
                {
                    ConnectToCamera(itemCam);
                }
            }
        }

        private class MyBroadcastReceiver : BroadcastReceiver
        {
            private AndroidGoProInterop _Parent;

            public MyBroadcastReceiver(AndroidGoProInterop parent)
            {
                _Parent = parent;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                _Parent.OnDisconnectReceived();
            }
        }

        /// <summary>
        /// The int is cast to the local enum only to name it in the message; a code with no
        /// matching member prints as its number.
        /// </summary>
        public void OnConnectionStatusChanged(int statusCode)
        {
            ConnectionStatus connectionStatus = (ConnectionStatus)statusCode;
            ShowMessage($"GoPro status: {connectionStatus}");
        }

        enum ConnectionStatus
        {
            Unknown = 0,
            Connecting = 1,
            Connected = 2,
            Disconnected = 3,
            AuthError = 4,
            Timeout = 5,

            WifiPairingError = 6,
            WifiPairingWrongPin = 7,
            WifiConfigNotAvailable = 8,

            ConnectFailed = 20,//general connect failure reason: IO error, Bad packet, Camera closed, etc.

            BleUnavailable = 21,
            BlePairingError = 22,
            BleCameraNotFound = 23,

            Busy = 30, //another connection attempt is in progress

            InvalidParameters = 100, //Invalid input parameters

        }

        /// <summary>
        /// The toast is posted through the background runner onto the UI thread, so ShowMessage may
        /// be called from any thread.
        /// </summary>
        internal void ShowMessage(string msg)
        {
            _BackgroundThreadRunner.RunOnUiThread(() => Toast.MakeText(Context, msg, ToastLength.Long).Show(),
                nameof(ShowMessage));
            System.Console.WriteLine("[GoPro] " + msg);
        }

        /// <summary>
        /// Both observer callbacks are required by the implemented interfaces; nothing is done for
        /// Wi-Fi pairing requests or data changes.
        /// </summary>
        public void OnWifiPairingNeeded(IWifiPairingHelper wifiPairingHelper, int p1)
        {
        }

        public void OnDataChanged(GoProCamera p0, CameraFacade p1, EnumSet p2)
        {
        }
    }
}
