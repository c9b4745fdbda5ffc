/*
 * Handles camera discovery and connection: it lists the available cameras and the connected one,
 * connects and disconnects, and raises events when these change.
 */
using System.Collections.Generic;

namespace WellaVik.Business.Logic.GoPro
{
	public interface IGoProInterop
	{
		event System.EventHandler AvailableCamListChanged;
		IReadOnlyList<IGoProCamInfo> AvailableCamList { get; }
		IGoProCamInfo ConnectedCamera { get; }
		event System.EventHandler CameraConnected;
		event System.EventHandler CameraDisconnected;
		void ConnectToCamera(IGoProCamInfo cam);
		void Disconnect();
		bool IsConnecting { get; }
		event System.EventHandler IsConnectingChanged;
	}
}
