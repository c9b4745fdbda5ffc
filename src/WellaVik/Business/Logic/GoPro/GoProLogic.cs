/*
 * Ties a GoPro camera to inspection editing. When the camera list changes, it connects to the
 * first available camera whose name was saved, unless one is already connected. Adding an item
 * opens the shutter and stamps a recording start on the edited inspection. Changing the edited
 * inspection closes the shutter and stamps the end on the inspection that was marked as recording.
 * _CurrentlyRecordingInspectionId carries that id from the first call to the second.
 */
using System;
using System.Linq;
using WellaVik.Common.Helpers;
using WellaVik.Business.DataAccess.Entities.Inspection;
using OrmTest;

namespace WellaVik.Business.Logic.GoPro
{
	public class GoProLogic 
	{
		IGoProInterop           _GoProInterop;
		IGoProCamSettingsProvider _GoProCamSettingsProvider;
		/// <summary>
		/// Set only when a start date is written, and cleared at the end of every
		/// OnEditedInspectionChanged call, even when no shutter was open.
		/// </summary>
		int?                    _CurrentlyRecordingInspectionId;

		public GoProLogic(
			IGoProInterop goProInterop, IGoProCamSettingsProvider goProCamSettingsProvider
			)
		{
			Contract.Requires.NotNull(goProInterop, nameof(goProInterop));
			Contract.Requires.NotNull(goProCamSettingsProvider, nameof(goProCamSettingsProvider));

			_GoProInterop = goProInterop;
			_GoProInterop.AvailableCamListChanged += GoProInterop_AvailableCamListChanged;
			_GoProInterop.CameraConnected         += GoProInterop_CameraConnected;
			_GoProInterop.CameraDisconnected      += GoProInterop_CameraDisconnected;
			_GoProInterop.IsConnectingChanged     += GoProInterop_IsConnectingChanged;

			_GoProCamSettingsProvider = goProCamSettingsProvider;
		}

		void GoProInterop_IsConnectingChanged(object sender, EventArgs e)
		{
		}

		void GoProInterop_CameraDisconnected(object sender, EventArgs e)
		{
		}

		void GoProInterop_CameraConnected(object sender, EventArgs e)
		{
		}

		void GoProInterop_AvailableCamListChanged(object sender, EventArgs e)
		{
			ConnectToSavedCamera();
		}

		void ConnectToSavedCamera()
		{
			// Does nothing while a camera is connected or no names are saved, and connects only
			// the first match in AvailableCamList.
			if (_GoProInterop.ConnectedCamera != null)
				return;

			var savedCamNames = _GoProCamSettingsProvider.SavedCamNames.ToList();
			if (savedCamNames.Count == 0)
				return;

			foreach (var cam in _GoProInterop.AvailableCamList)
			{
				if (savedCamNames.Contains(cam.Name))
				{
					_GoProInterop.ConnectToCamera(cam);
					break;
				}
			}
		}

		internal async void OnItemAdded()
		{
			var connectedCamera = _GoProInterop.ConnectedCamera;
			// Acts only when the shutter is closed, so repeated additions don't restart recording.
			// The row is read under DbContext.Locker. An existing start date is kept, and in that
			// case the inspection isn't marked as recording.
			if (connectedCamera != null && !connectedCamera.IsShutterOpen)
			{
				await connectedCamera.SetShutterOpen(true);

				int currentInspectionId = InspectionEditLogic.EditedInspectionId;
				InspectionEditStartInfo inspectionEditStartInfo;

				lock (OrmTest.DbContext.Locker)
				{
					inspectionEditStartInfo = DbContext.DB.Table<InspectionEditStartInfo>().Where(
						x => x.InspectionId == currentInspectionId).FirstOrDefault();
				}

				if (inspectionEditStartInfo != null)
				{
					if (inspectionEditStartInfo.RecordingStartDate != null)
						return;

					inspectionEditStartInfo.RecordingStartDate = DateTime.Now;
					OrmTest.DbContext.Update(inspectionEditStartInfo);
					_CurrentlyRecordingInspectionId = currentInspectionId;
				}
			}
		}

		internal async void OnEditedInspectionChanged()
		{
			var connectedCamera = _GoProInterop.ConnectedCamera;
			// The end date goes to the inspection marked in OnItemAdded, which need not be the one
			// now being edited.
			if (connectedCamera != null && connectedCamera.IsShutterOpen)
			{
				await connectedCamera.SetShutterOpen(false);

				if (_CurrentlyRecordingInspectionId != null)
				{
					var currentlyRecordingInspectionId = _CurrentlyRecordingInspectionId.Value;
					InspectionEditStartInfo inspectionEditStartInfo;

					lock (OrmTest.DbContext.Locker)
					{
						inspectionEditStartInfo = DbContext.DB.Table<InspectionEditStartInfo>().Where(
							x => x.InspectionId == currentlyRecordingInspectionId).FirstOrDefault();
					}

					if (inspectionEditStartInfo != null)
					{
						inspectionEditStartInfo.RecordingEndDate = DateTime.Now;
						OrmTest.DbContext.Update(inspectionEditStartInfo);
					}
				}
			}

			_CurrentlyRecordingInspectionId = null;
		}
	}
}
