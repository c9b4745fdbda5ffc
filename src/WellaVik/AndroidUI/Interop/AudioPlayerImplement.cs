/*
 * Plays one audio file at a time through an Android MediaPlayer and reports when playback ends.
 * StartPlayback first tears down any existing player through OnStop, then creates, prepares and
 * starts a new one. When playback completes, the player is released the same way before
 * PlaybackFinished is raised. Failures while starting are logged as warnings rather than thrown.
 */
using System;
using Android.Media;
using WellaVik.Common.Logging;
using WellaVik.Common.Other;
using WellaVik.UiController;
using WellaVik.UiController.Base;
using Xamarin.Essentials;
using WellaVik.Common.Ioc;
using Android.App;
using Java.Util;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace WellaVik.AndroidUI.Interop
{
	public class AudioPlayerImplement : Notifiable , IAudioPlayer
	{
		private MediaPlayer _Player;
		private static ILogger _Logger = LogManager.GetLogger("UserLogic");

		string _FileName;

		public string FileName
		{
			get { return _FileName; }
			private set
			{
				if (_FileName == value)
					return;
				_FileName = value;
				OnPropertyChanged("FileName");
			}
		}
		bool _IsPlayed;

		public bool IsPlayed
		{
			get { return _IsPlayed; }
			private set
			{
				if (_IsPlayed == value)
					return;
				_IsPlayed = value;
				OnPropertyChanged("IsPlayed");
			}
		}

		public void StartPlayback(string fileName)
		{
			// Releasing the previous player first keeps at most one native player alive, so a
			// second call restarts playback instead of mixing audio.
			OnStop();

			try
			{
				_Player = new MediaPlayer();
				_Player.SetAudioStreamType(Stream.Music);
				_Player.Completion += Player_Completion;
				_Player.SetDataSource(fileName);
				// Prepare is synchronous and blocks until the source is ready, and Start is only
				// valid after it.
				_Player.Prepare();
				_Player.Start();
			}
			catch (Exception ex)
			{
				// If setup fails partway, _Player still holds the new instance, which the next
				// OnStop releases.
				_Logger.Warn($"Failed to StartPlayback file: {fileName} exception: {ex}");
			}
		}

		public event EventHandler PlaybackFinished;
		void OnPlaybackFinished()
		{
			if (PlaybackFinished != null)
				PlaybackFinished(this, EventArgs.Empty);
		}

		void Player_Completion(object sender, EventArgs e)
		{
			// Handlers see the player already released, so they can start a new playback safely.
			OnStop();
			OnPlaybackFinished();
		}

		void OnStop()
		{
			if (_Player != null)
			{
				try
				{
					// Stop throws IllegalStateException when the player never reached a prepared
					// or started state, such as after a failed Prepare; swallowing it lets Release
					// still run.
					_Player.Stop();
				}
				catch (Java.Lang.IllegalStateException)
				{
				}
				_Player.Release();
				_Player.Dispose();
				_Player = null;
			}
		}

		public void StopPlayback()
		{
			OnStop();
		}
	}
}
