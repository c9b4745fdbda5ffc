/*
 * IGoProInterop with no discovery. The camera list stays empty, connecting adopts whichever entry
 * is passed in, and disconnecting clears it. IsConnecting is fixed at false, and neither
 * IsConnectingChanged nor AvailableCamListChanged is ever raised.
 */
using System;
using System.Collections.Generic;
using WellaVik.Business.Logic.GoPro;

namespace WellaVik.AndroidUI.Interop.GoPro
{
    class FakeGoProInterop : IGoProInterop
    {
        public FakeGoProInterop()
        {
            AvailableCamList = new List<IGoProCamInfo>{};
        }
        public void Init()
        {
            
        }

        public IReadOnlyList<IGoProCamInfo> AvailableCamList { get; }
        public IGoProCamInfo ConnectedCamera { get; private set; }
        public bool IsConnecting { get; } = false;
        public event EventHandler AvailableCamListChanged;
        public event EventHandler CameraConnected;
        public event EventHandler CameraDisconnected;
        public event EventHandler IsConnectingChanged;

        /// <summary>
        /// There is no busy guard and no check for an entry already connected, so each call raises
        /// CameraConnected.
        /// </summary>
        public void ConnectToCamera(IGoProCamInfo cam)
        {
            ConnectedCamera = cam;
            CameraConnected?.Invoke(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            ConnectedCamera = null;
            CameraDisconnected?.Invoke(this, EventArgs.Empty);

        }
    }
}
