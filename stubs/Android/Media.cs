// Stand-in for Android.Media, Android.Hardware, Android.Provider, Android.Database, Android.Net and
// Android.Icu.Text of Mono.Android: no sound or camera device exists, playback finishes at once and a
// recording is an empty file.
using System;
using Android.OS;

namespace Android.Media
{
	public enum Stream
	{
		VoiceCall = 0,
		System = 1,
		Ring = 2,
		Music = 3,
		Alarm = 4,
		Notification = 5
	}

	public enum SoundEffect
	{
		Standard = 5,
		KeyClick = 0
	}

	public class AudioManager : Java.Lang.Object
	{
		public void PlaySoundEffect(SoundEffect effectType) { }
	}

	public class MediaPlayer : Java.Lang.Object
	{
		string _DataSource;
		bool _Prepared;

		public event EventHandler Completion;

		public bool IsPlaying { get; private set; }
		public Stream AudioStreamType { get; private set; } = Stream.Music;

		public void SetAudioStreamType(Stream streamtype) => AudioStreamType = streamtype;

		public void SetDataSource(string path) => _DataSource = path;

		public void Prepare()
		{
			if (_DataSource == null || !System.IO.File.Exists(_DataSource))
			{
				throw new Java.IO.IOException("Prepare failed: " + _DataSource);
			}
			_Prepared = true;
		}

		/// <summary>No sound device: playback ends at once (Completion is posted to the main looper).</summary>
		public void Start()
		{
			if (!_Prepared)
			{
				throw new Java.Lang.Exception("start called in state not prepared");
			}
			IsPlaying = true;
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (IsPlaying)
				{
					IsPlaying = false;
					Completion?.Invoke(this, EventArgs.Empty);
				}
			});
		}

		public void Stop() => IsPlaying = false;
		public void Pause() => IsPlaying = false;
		public void Release() { IsPlaying = false; _Prepared = false; }
		public void Reset() { Release(); _DataSource = null; }
	}

	public enum AudioSource { Default = 0, Mic = 1 }
	public enum OutputFormat { Default = 0, ThreeGpp = 1, Mpeg4 = 2 }
	public enum AudioEncoder { Default = 0, AmrNb = 1, Aac = 3 }

	/// <summary>No microphone: Prepare creates the output file, which stays empty; calls out of order throw as on a device.</summary>
	public class MediaRecorder : Java.Lang.Object
	{
		string _OutputFile;
		bool _Prepared, _Recording;

		public void SetAudioSource(AudioSource audioSource) { }
		public void SetOutputFormat(OutputFormat outputFormat) { }
		public void SetAudioEncoder(AudioEncoder audioEncoder) { }
		public void SetOutputFile(string path) => _OutputFile = path;

		public void Prepare()
		{
			if (_OutputFile == null)
			{
				throw new Java.Lang.IllegalStateException("No output file");
			}
			System.IO.File.Create(_OutputFile).Dispose();
			_Prepared = true;
		}

		public void Start()
		{
			if (!_Prepared)
			{
				throw new Java.Lang.IllegalStateException("start called in state not prepared");
			}
			_Recording = true;
		}

		public void Stop()
		{
			if (!_Recording)
			{
				throw new Java.Lang.IllegalStateException("stop called in state not recording");
			}
			_Recording = _Prepared = false;
		}

		public void Reset() { _Recording = _Prepared = false; _OutputFile = null; }
		public void Release() => Reset();
	}
}

namespace Android.Hardware
{
	public class Camera : Java.Lang.Object
	{
		/// <summary>No camera device exists here: none is found (null), as on a device without one.</summary>
		public static Camera Open() => null;
		public Parameters GetParameters() => new Parameters();
		public void SetPreviewCallback(IPreviewCallback callback) { }
		public void StartPreview() { }
		public void StopPreview() { }
		public void Release() { }

		public class Parameters : Java.Lang.Object
		{
			public Size PreviewSize { get; set; }
		}

		public class Size : Java.Lang.Object
		{
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public interface IPreviewCallback
		{
			void OnPreviewFrame(byte[] data, Camera camera);
		}

		public interface IAutoFocusCallback
		{
			void OnAutoFocus(bool success, Camera camera);
		}

		public interface IShutterCallback
		{
			void OnShutter();
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string _Value;

		protected Uri(string value) { _Value = value; }

		public static Uri Parse(string uriString) => new Uri(uriString);
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

		public string Scheme => _Value.Contains(":") ? _Value.Substring(0, _Value.IndexOf(':')) : null;
		public string Path => System.Uri.TryCreate(_Value, UriKind.Absolute, out var u) ? u.AbsolutePath : _Value;
		public override string ToString() => _Value;
		public override bool Equals(object obj) => obj is Uri other && other._Value == _Value;
		public override int GetHashCode() => _Value.GetHashCode();
	}
}

namespace Android.Database
{
	public interface ICursor : IDisposable
	{
		int Count { get; }
		int GetColumnIndexOrThrow(string columnName);
		bool MoveToFirst();
		bool MoveToNext();
		string GetString(int columnIndex);
		void Close();
	}
}

namespace Android.Content
{
	public partial class ContentResolver
	{
		/// <summary>No content provider holds media on the stand-in: the query finds nothing.</summary>
		public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
		public const string ExtraOutput = "output";
		public const string ExtraDurationLimit = "android.intent.extra.durationLimit";

		public static class Images
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
			}

			public static class ImageColumns
			{
				public const string Data = "_data";
				public const string Id = "_id";
			}
		}

		public static class Video
		{
			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/video/media");
			}

			public static class VideoColumns
			{
				public const string Data = "_data";
				public const string Id = "_id";
			}
		}
	}
}

namespace Android.Icu.Text
{
	public class Transliterator : Java.Lang.Object
	{
	}
}
