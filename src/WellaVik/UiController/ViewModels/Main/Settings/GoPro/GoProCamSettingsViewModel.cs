/*
 * Shows the GoPro cameras in settings and handles a tap on one. The list merges the cameras the
 * interop reports as available with the names saved for autoconnect. It is rebuilt on show and on
 * every availability or connection event, each marshalled to the UI thread. Handlers are attached
 * in the constructor and detached in OnDestroy. Selecting a row opens a dialog that connects,
 * connects and saves the name, or disconnects the current camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings.GoPro
{
	public class GoProCamSettingsViewModel : ViewModelBase
	{
		private IGoProCamSettingsProvider _GoProCamSettingsProvider;
		private IGoProInterop _GoProInterop;
		private IDialogInterop _DialogInterop;
		private IList<GoProCamItemModel> _Items;

		public GoProCamSettingsViewModel(IView view, IBackgroundThreadRunner backgroundThreadRunner, IGoProCamSettingsProvider goProCamSettingsProvider,
			IGoProInterop goProInterop, IDialogInterop dialogInterop) : base(view, backgroundThreadRunner)
		{
			Contract.Requires.NotNull(goProCamSettingsProvider, nameof(goProCamSettingsProvider));
			Contract.Requires.NotNull(goProInterop, nameof(goProInterop));
			Contract.Requires.NotNull(dialogInterop, nameof(dialogInterop));

			_GoProCamSettingsProvider = goProCamSettingsProvider;
			_GoProInterop = goProInterop;
			_DialogInterop = dialogInterop;

			_GoProInterop.AvailableCamListChanged += GoProInterop_AvailableCamListChanged;
			_GoProInterop.CameraConnected += GoProInterop_CameraConnected;
			_GoProInterop.CameraDisconnected += GoProInterop_CameraDisconnected;
			_GoProInterop.IsConnectingChanged += GoProInterop_IsConnectingChanged;
		}

		public IList<GoProCamItemModel> Items
		{
			get => _Items;
		}

		/// <summary>
		/// Mirrors the interop's IsConnecting; the IsConnectingChanged handler re-raises this
		/// property.
		/// </summary>
		public bool IsLoading
		{
			get => _GoProInterop.IsConnecting;
		}

		private void GoProInterop_CameraDisconnected(object sender, EventArgs e)
		{
			RunOnUiThread(BuildCamList, nameof(GoProInterop_CameraDisconnected));
		}

		private void GoProInterop_CameraConnected(object sender, EventArgs e)
		{
			RunOnUiThread(BuildCamList, nameof(GoProInterop_CameraConnected));
		}

		private void GoProInterop_AvailableCamListChanged(object sender, EventArgs e)
		{
			RunOnUiThread(BuildCamList, nameof(GoProInterop_AvailableCamListChanged));
		}

		private void GoProInterop_IsConnectingChanged(object sender, EventArgs e)
		{
			RunOnUiThread(() =>
			{
				OnPropertyChanged(nameof(GoProCamSettingsViewModel.IsLoading));
			}, nameof(GoProInterop_IsConnectingChanged));
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			_GoProInterop.AvailableCamListChanged -= GoProInterop_AvailableCamListChanged;
			_GoProInterop.CameraConnected -= GoProInterop_CameraConnected;
			_GoProInterop.CameraDisconnected -= GoProInterop_CameraDisconnected;
			_GoProInterop.IsConnectingChanged -= GoProInterop_IsConnectingChanged;
		}

		public override void OnShow()
		{
			base.OnShow();

			BuildCamList();
		}

		private void BuildCamList()
		{
			// Copies are taken so the loops can remove names from the saved list without writing
			// it back to the provider.
			var availableCamList = _GoProInterop.AvailableCamList.ToList();

			var savedCamList = _GoProCamSettingsProvider.SavedCamNames.ToList();
			var connectedCam = _GoProInterop.ConnectedCamera;

			var list = new List<GoProCamItemModel>();
			foreach (var availableCam in availableCamList)
			{
				// Matches go by name. With available [A, B], saved [B, C] and A connected, the
				// list is A connected, B autoconnect, then C autoconnect but not connected.
				bool isConnected = (availableCam?.Name == connectedCam?.Name);
				bool isAutoconnected = savedCamList.Contains(availableCam.Name);
				var item = new GoProCamItemModel(this, availableCam.Name, isConnected, isAutoconnected);
				// Removing matched names leaves only saved cameras that are unavailable right now
				// for the second loop.
				savedCamList.Remove(availableCam.Name);
				list.Add(item);
			}

			foreach (var saveCamName in savedCamList)
			{
				var item = new GoProCamItemModel(this, saveCamName, false, true);
				list.Add(item);
			}

			// A new list replaces the old one rather than being changed in place, and the Items
			// notification tells the view to rebind.
			_Items = list;
			OnPropertyChanged(nameof(GoProCamSettingsViewModel.Items));
		}

		internal void Select(GoProCamItemModel goProCamItemModel)
		{
			Contract.Requires.NotNull(goProCamItemModel, nameof(goProCamItemModel));

			// The live camera object is looked up by name because rows hold only names.
			var availableCam = _GoProInterop.AvailableCamList.FirstOrDefault(x => x.Name == goProCamItemModel.Name);

			if (availableCam == null)
			{
				_DialogInterop.ShowDialog(View, "", $"Camera {goProCamItemModel.Name} isn't available right now", x => { }, "OK", null, null);
				return;
			}

			if (_GoProInterop.ConnectedCamera?.Name == goProCamItemModel.Name)
			{
				_DialogInterop.ShowDialog(View, $"Disconnect {goProCamItemModel.Name}",
					$"Are you sure you want to disconnect from GoPro camera '{goProCamItemModel.Name}'?", x =>
					{
						if (x.Result == DialogResult.OK)
						{
							_GoProInterop.Disconnect();
						}
					}, "Disconnect", "Cancel", null);

				return;
			}

			_DialogInterop.ShowDialog(View, $"Connect to {goProCamItemModel.Name}",
				$"Would you like to connect to GoPro Camera '{goProCamItemModel.Name}'?", x =>
				{
					// Cancel does nothing, OK saves the name before connecting, and any other
					// result connects without saving.
					if (x.Result == DialogResult.Cancel)
					{
						return;
					}

					if (x.Result == DialogResult.OK)
					{
						SaveCam(goProCamItemModel);
					}

					_GoProInterop.ConnectToCamera(availableCam);
				}, "Connect and save", "Connect", "Cancel");
		}

		private void SaveCam(GoProCamItemModel goProCamItemModel)
		{
			var savedCamList = _GoProCamSettingsProvider.SavedCamNames.ToList();

			// The name is added only if it is missing, and then the whole list is written back to
			// the provider.
			if (!savedCamList.Contains(goProCamItemModel.Name))
			{
				savedCamList.Add(goProCamItemModel.Name);

				_GoProCamSettingsProvider.SavedCamNames = savedCamList;
			}
		}
	}
}
