using Android.Media;
using WellaVik.UiController.Interfaces;

namespace WellaVik.AndroidUI.Interop
{
	/// <summary>
	/// Records from the microphone into an AAC (MPEG-4) file with MediaRecorder; one recording at a
	/// time. Stop without a recording does nothing.
	/// </summary>
	public class AudioRecorderImplementation : IAudioRecorder
	{
		private MediaRecorder _Recorder;

		public void Start(string fileName)
		{
			Stop();
			var recorder = new MediaRecorder();
			try
			{
				recorder.SetAudioSource(AudioSource.Mic);
				recorder.SetOutputFormat(OutputFormat.Mpeg4);
				recorder.SetAudioEncoder(AudioEncoder.Aac);
				recorder.SetOutputFile(fileName);
				recorder.Prepare();
				recorder.Start();
			}
			catch
			{
				recorder.Release();
				throw;
			}
			_Recorder = recorder;
		}

		public void Stop()
		{
			var recorder = _Recorder;
			if (recorder == null)
				return;
			_Recorder = null;
			try
			{
				recorder.Stop();
			}
			finally
			{
				recorder.Release();
			}
		}
	}
}
