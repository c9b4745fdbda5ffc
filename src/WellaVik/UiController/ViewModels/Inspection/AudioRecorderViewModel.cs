/*
 * Drives a one-clip audio-note recorder through the states None, Initializing, Recording and
 * Ready, plus InitializingCanceled for a stop that arrives before the recorder has started.
 * StartRecord leaves None, starts the shared IAudioRecorder on a background thread, and enters
 * Recording on the UI thread. StopRecord and CancelRecord both go through StopRecordImplement,
 * which stops the recorder in the background. A clip under a second is then discarded; otherwise
 * the view closes, and a note is created only for StopRecord.
 */
using System;
using WellaVik.Business.Logic;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using OrmTest;
using System.Runtime.Serialization;

namespace WellaVik.UiController.ViewModels.Inspection
{
	public class RecordStoppedEventArgs : EventArgs
	{
		public int Id { get; set; }

		public int InspectionItemId { get; set; }
	}


	public class AudioRecorderViewModel : ViewModelBase
	{
		private TimeSpan _RecorderTime;

		/// <summary>
		/// Holds the inspection that gets the audio note and whether recording starts by itself on
		/// the first OnShow. It is marked for data-contract serialization.
		/// </summary>
		[DataContract]
		public class ConstructorArg
		{
			[DataMember] public int InspectionId { get; set; }

			[DataMember] public bool StartRecordOnShow { get; set; }
		}

		protected ConstructorArg _Arg;
		/// <summary>
		/// Set once the recorder has started and cleared on stop; TimeRecorded shows an empty
		/// string while this is null.
		/// </summary>
		private DateTime? _RecordStartTime ;
		private string _FileName;
		private AudioRecorderState _State;
		private bool _StartRecordOnShow;
		/// <summary>
		/// Set by the first CancelRecord so later cancels are ignored; it also makes
		/// OnRecordCanceled close the view.
		/// </summary>
		private bool _AlreadyCanceled;

		public AudioRecorderViewModel(ConstructorArg arg ) : base(null, null)
		{
			_Arg = arg;
			_StartRecordOnShow = _Arg.StartRecordOnShow;
		}

		public AudioRecorderState State
		{
			get => _State;
			private set
			{
				if (_State == value)
				{
					return;
				}

				_State = value;

				OnPropertyChanged(nameof(State));
				OnPropertyChanged(nameof(IsReady));
				OnPropertyChanged(nameof(StateText));
			}
		}

		public string TimeRecorded
		{
			get
			{
				if (!_RecordStartTime.HasValue)
				{
					return "";
				}

				var time = DateTime.Now - _RecordStartTime.Value;
				// Shows whole minutes and two-digit seconds, and minutes are not wrapped at an
				// hour. For example, 125 s gives TotalMinutes 2.08, cast to 2, and Seconds 5, so
				// "2:05".
				var timeString = $"{(int)time.TotalMinutes}:{time.Seconds:00}";
				return timeString;
			}
		}

		public string StateText
		{
			get
			{
				switch (State)
				{
					case AudioRecorderState.None:
					case AudioRecorderState.Ready:
						return CmMessages.AudioNotes.PleaseWaitCaption;

					case AudioRecorderState.Initializing:
					case AudioRecorderState.InitializingCanceled:
						return CmMessages.AudioNotes.InitializingCaption;

					case AudioRecorderState.Recording:
						return CmMessages.AudioNotes.RecordingCaption;
				}

				throw new ArgumentOutOfRangeException(nameof(State), $"In {GetType()}.cs");
			}
		}

		public bool IsReady => State == AudioRecorderState.Ready;

		public int InspectionId => _Arg.InspectionId;

		public override void OnShow()
		{
			base.OnShow();

			if (_StartRecordOnShow)
			{
				// Cleared before starting so the automatic start happens on the first show only.
				_StartRecordOnShow = false;
				StartRecord();
			}
		}

		public override void OnHide()
		{
			IocHelper.Get<IAudioRecorder>().Stop();

			// Only Recording and Ready are reset; a view hidden while Initializing or
			// InitializingCanceled keeps that state.
			if (State == AudioRecorderState.Recording || State == AudioRecorderState.Ready)
			{
				State = AudioRecorderState.None;
			}

			base.OnHide();
		}

		public void StartRecord()
		{
			LogHelper.Info($"Enter to start recording, recorder state: {State}");

			// Only an idle recorder can start; calling this while initializing, recording or ready
			// does nothing.
			if (State != AudioRecorderState.None)
			{
				return;
			}

			State = AudioRecorderState.Initializing;

			// A clip left from an earlier attempt is dropped before a new file name is taken.
			if (!string.IsNullOrEmpty(_FileName))
			{
				AudioNotesLogic.DropAudioFile(_FileName);
			}

			_FileName = IocHelper.Get<IDirectoryProvider>().GetNewAudioFileName();

			var recorder = IocHelper.Get<IAudioRecorder>();

			RunOnBackgroundThread(() =>
			{
				try
				{
					// A stop that arrived after Initializing was set has already marked
					// InitializingCanceled, so the recorder is never started.
					if (State == AudioRecorderState.InitializingCanceled)
					{
						RunOnUiThread(() => { OnRecordCanceled(); }, nameof(StartRecord));
						return;
					}

					recorder.Start(_FileName);
					_RecordStartTime = DateTime.Now;
					LogHelper.Info($"Recording is started: {State}");
				}
				catch (Exception exc)
				{
					LogHelper.WarnException("Start record failed", exc);
					RunOnUiThread(() => { OnRecordCanceled(); }, nameof(StartRecord));
					return;
				}

				RunOnUiThread(() =>
				{
					// Checked again because a stop may arrive while recorder.Start runs; the
					// recorder is already running then, so it is stopped before canceling.
					if (State == AudioRecorderState.InitializingCanceled)
					{
						try
						{
							recorder.Stop();
							LogHelper.Info($"Recording is stopped, init canceld: {State}");
						}
						catch (Exception exc)
						{
							LogHelper.WarnException("Stop record failed on initialization canceled", exc);
						}

						OnRecordCanceled();
					}
					else
					{
						State = AudioRecorderState.Recording;
					}

					// Runs in both branches; it refreshes TimeRecorded once and keeps repeating
					// only while State is Recording.
					ScheduleRefreshTime();
				}, nameof(StartRecord));
			}, nameof(StartRecord));
		}

		private void StopRecordImplement(bool createAudioNote)
		{
			LogHelper.Info($"Enter to stop recording, recorder state: {State}");

			// A stop during start-up only marks the cancel; the background step in StartRecord
			// sees InitializingCanceled and finishes it.
			if (State == AudioRecorderState.Initializing)
			{
				State = AudioRecorderState.InitializingCanceled;
				return;
			}

			if (State != AudioRecorderState.Recording)
			{
				return;
			}

			// Ready is set before the background stop so that a second stop or cancel returns at
			// the Recording check.
			State = AudioRecorderState.Ready;
			_RecorderTime = DateTime.Now - _RecordStartTime.Value;
			_RecordStartTime = null;
			OnPropertyChanged(nameof(TimeRecorded));

			RunOnBackgroundThread(() =>
			{
				var recorder = IocHelper.Get<IAudioRecorder>();

				try
				{
					recorder.Stop();
				}
				catch (Exception exc)
				{
					LogHelper.WarnException("Stop record failed", exc);
					RunOnUiThread(OnRecordCanceled, nameof(StopRecordImplement));
					return;
				}

				RunOnUiThread(() =>
				{
					// Clips under a second are discarded: for example, 0.6 s deletes the file and
					// returns the state to None. After StopRecord the view stays open to record
					// again, while a cancel closes it.
					if (_RecorderTime.TotalSeconds < 1)
					{
						if (!string.IsNullOrEmpty(_FileName) && FileHelper.Exists(_FileName))
						{
							try
							{
								FileHelper.Delete(_FileName);
							}
							catch (Exception e)
							{
								LogHelper.WarnException("Recorded time < 1s. Deleting file failed.", e);
							}
						}
						_FileName = null;

						if (!createAudioNote)
						{
							View.Close(false);
						}

						State = AudioRecorderState.None;
						return;
					}

					if (string.IsNullOrEmpty(_FileName))
					{
						return;
					}

					State = AudioRecorderState.Ready;
					// HasChanges tells the caller whether a note was created: true for StopRecord,
					// false for CancelRecord.
					Result = new DefaultViewModelResult() { HasChanges = createAudioNote };

					if (createAudioNote)
					{
						AudioNotesLogic.CreateAudioNoteInspectionItem(InspectionId, _FileName, null, null, _RecorderTime);
					}

					View.Close(false);
				}, nameof(StopRecordImplement));
			}, nameof(StopRecordImplement));
		}

		public void StopRecord()
		{
			StopRecordImplement(true);
		}

		public void CancelRecord()
		{
			if (_AlreadyCanceled)
			{
				return;
			}
			_AlreadyCanceled = true;

			StopRecordImplement(false);
		}

		private void OnRecordCanceled()
		{
			// Shared reset after a canceled start or a failed start or stop; the view closes only
			// if CancelRecord was called.
			_RecorderTime = TimeSpan.Zero;
			_FileName = null;
			State = AudioRecorderState.None;

			if (_AlreadyCanceled)
			{
				View.Close(false);
			}
		}

		private void ScheduleRefreshTime()
		{
			OnPropertyChanged(nameof(TimeRecorded));

			if (State != AudioRecorderState.Recording)
			{
				return;
			}

			// Re-arms itself every 500 ms, and the loop ends on the first tick after State leaves
			// Recording.
			ExecuteAfterDelay(ScheduleRefreshTime, 500, nameof(ScheduleRefreshTime));
		}
	}
}
