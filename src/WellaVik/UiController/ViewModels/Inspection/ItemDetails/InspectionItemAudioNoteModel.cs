/*
 * Presents one audio-note media file for playback and reports its progress to the UI through
 * property-change notifications. Play either starts a download when the note has only a remote
 * URL, or subscribes to the player's finish event and starts playback. The download callback runs
 * on the UI thread, stores the local path, clears the downloading flag and calls Play again. While
 * playing, a self-rescheduling task raises time and percent changes every 500 ms. Progress is
 * measured by wall clock from the moment Play starts playback, not from the player's position.
 */
using System;

using WellaVik.Business;
using WellaVik.Business.Common.Logic.Media;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails;

public class InspectionItemAudioNoteModel : ModelBase
{
	public InspectionItemAudioNoteModel(MediaFile audioNote)
	{
		// Rejecting null here lets every other member use the note without checks.
		if (null == audioNote)
			throw new ArgumentNullException(nameof(audioNote));
		_AudioNote = audioNote;
	}

	public MediaFile AudioNote => _AudioNote;

	public string TimePalyed
	{
		get
		{
			if (!_PlaybackStartTime.HasValue)
				return "";
			var timeDelta = (DateTime.Now - _PlaybackStartTime.Value);
			// Minutes are not wrapped at 60; for example, 90.4 s elapsed gives "1:30".
			return $"{(int)timeDelta.TotalMinutes}:{timeDelta.Seconds:00}";
		}
	}

	public double PercentPlayed
	{
		get
		{
			if (!_PlaybackStartTime.HasValue)
				return 0;

			var time = (DateTime.Now - _PlaybackStartTime.Value).TotalSeconds;
			var duration = _AudioNote.DurationSeconds;

			// For example, 30 s into a 120 s note gives 25; the value is not clamped at 100.
			return time * 100 / duration;
		}
	}

	public bool IsPlaying => _PlaybackStartTime.HasValue;

	public bool IsAudioPlaybackPanelVisible => IsPlaying && !IsDownloading;
	public bool IsAudioStoppedPanelVisible => !IsDownloading && !IsPlaying;
	public bool IsDownloading
	{
		get
		{
			return _IsDownloading;
		}

		private set
		{
			if (_IsDownloading == value)
				return;

			_IsDownloading = value;

			// NeedDownload and both panel flags read this flag, so their changes are raised with
			// it.
			OnPropertyChanged(nameof(IsDownloading));
			OnPropertyChanged(nameof(NeedDownload));
			OnPropertyChanged(nameof(IsAudioPlaybackPanelVisible));
			OnPropertyChanged(nameof(IsAudioStoppedPanelVisible));
		}
	}

	/// <summary>
	/// True only when there is no local path, a remote URL exists, and no download is running.
	/// </summary>
	public bool NeedDownload => string.IsNullOrEmpty(_AudioNote.FilePath)
		&& !string.IsNullOrEmpty(_AudioNote.ExternalUrl)
		&& !IsDownloading;

	private IAudioPlayer AudioPlayer
	{
		get
		{
			// Cached after first resolution, so subscribing and unsubscribing act on the same
			// player instance.
			if (_AudioPlayer == null)
				_AudioPlayer = IocHelper.Get<IAudioPlayer>();
			return _AudioPlayer;
		}
	}

	public string FilePath
	{
		get { return MediaFileHelpers.GetFullFilePath(_AudioNote); }
	}

	public void Play()
	{
		if (NeedDownload)
		{
			if (IsDownloading)
				return;
			StartDownloadFile();
		}
		else
		{
			// OnPlaybackStopped removes this handler, so repeated Play and Stop cycles do not
			// stack subscriptions.
			AudioPlayer.PlaybackFinished += AudioPlayer_PlaybackFinished;
			AudioPlayer.StartPlayback(FilePath);
			// A start time being set is what makes IsPlaying true.
			_PlaybackStartTime = DateTime.Now;
			RefreshProperties();
			ScheduleRefreshProperties();
		}
	}
	public void Stop()
	{
		AudioPlayer.StopPlayback();
		OnPlaybackStopped();
	}

	private void OnPlaybackStopped()
	{
		_PlaybackStartTime = null;
		RefreshProperties();
		AudioPlayer.PlaybackFinished -= AudioPlayer_PlaybackFinished;
	}

	public void RefreshProperties()
	{
		OnPropertyChanged(nameof(TimePalyed));
		OnPropertyChanged(nameof(PercentPlayed));
		OnPropertyChanged(nameof(IsPlaying));
		OnPropertyChanged(nameof(IsAudioPlaybackPanelVisible));
		OnPropertyChanged(nameof(IsAudioStoppedPanelVisible));
	}

	public void StartDownloadFile()
	{
		IsDownloading = true;

		var directoryProvider = IocHelper.Get<IDirectoryProvider>();
		var filePath = directoryProvider.GetNewAudioFileName();
		MediaDownloadLogic.RefreshMediaFile(_AudioNote, filePath, true, OnFileDownloaded);
	}

	private void ScheduleRefreshProperties()
	{
		var thread = IocHelper.Get<IBackgroundThreadRunner>();
		// The loop ends at the first tick after the start time is cleared.
		thread.ExecuteAfterDelay(() =>
			{
				if (!IsPlaying)
					return;
				OnPropertyChanged(nameof(TimePalyed));
				OnPropertyChanged(nameof(PercentPlayed));
				ScheduleRefreshProperties();
			}, 500, nameof(ScheduleRefreshProperties));
	}

	#region Private

	private void OnFileDownloaded(MediaFileRefreshedEventArgs e)
	{
		var thread = IocHelper.Get<IBackgroundThreadRunner>();
		thread.RunOnUiThread(() =>
			{
				// The callback may report other media, so it is ignored unless the id matches and
				// a download is still pending.
				if (e.MediaInfo.Id == _AudioNote.Id)
				{
					if (!IsDownloading)
						return;

					_AudioNote.FilePath = e.MediaInfo.FilePath;
					OnPropertyChanged(nameof(FilePath));
					IsDownloading = false;

					// FilePath is now set, so NeedDownload is false and this call starts playback.
					Play();
				}
			}, nameof(OnFileDownloaded));
	}

	private void AudioPlayer_PlaybackFinished(object sender, EventArgs e)
	{
		OnPlaybackStopped();
	}

	#endregion

	#region Fields

	private DateTime? _PlaybackStartTime;
	private readonly MediaFile _AudioNote;
	private bool _IsDownloading;
	private IAudioPlayer _AudioPlayer;

	#endregion
}
