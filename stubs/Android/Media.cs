// Stand-in for Android.Media, Android.Hardware, Android.Provider, Android.Database, Android.Net and
// Android.Icu.Text of Mono.Android: no sound device exists, playback finishes at once and a recording
// is an empty file; the camera sees the picture the host names, and the videos the camera app recorded
// are the only media a content query finds.
using System;
using System.Collections.Generic;
using System.Linq;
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
	/// <summary>
	/// The stand-in camera sees the picture that Instrumentation.CameraPhoto names, when it is a binary
	/// greyscale PGM (P5, 8 bits): while the preview runs, about ten frames a second reach the preview
	/// callback on the UI thread (at most one waiting), each in NV21: the picture's grey values as the Y
	/// plane, then the VU plane at quarter size, neutral (128).
	/// </summary>
	public class Camera : Java.Lang.Object
	{
		readonly Parameters _Parameters = new Parameters();
		readonly byte[] _Frame;
		IPreviewCallback _PreviewCallback;
		System.Threading.Timer _Preview;
		int _FramePending;

		Camera(byte[] frame, int width, int height)
		{
			_Frame = frame;
			_Parameters.PreviewSize = new Size { Width = width, Height = height };
		}

		/// <summary>No picture in front of the camera (none named, or not a PGM): none is found (null), as on a device without one.</summary>
		public static Camera Open()
		{
			var picture = Android.App.Instrumentation.Instance.CameraPhoto;
			var bytes = picture == null ? null : System.IO.File.ReadAllBytes(picture);
			if (bytes == null || bytes.Length < 2 || bytes[0] != 'P' || bytes[1] != '5')
			{
				return null;
			}
			// Width, height and the largest grey value, with blanks and # comments between them.
			var header = new int[3];
			int pos = 2;
			for (int i = 0; i < header.Length; i++)
			{
				while (bytes[pos] == '#' || char.IsWhiteSpace((char)bytes[pos]))
				{
					pos = bytes[pos] == '#' ? Array.IndexOf(bytes, (byte)'\n', pos) : pos + 1;
				}
				for (; char.IsDigit((char)bytes[pos]); pos++)
				{
					header[i] = header[i] * 10 + bytes[pos] - '0';
				}
			}
			int pixels = header[0] * header[1];
			var frame = new byte[pixels * 3 / 2];
			Array.Copy(bytes, pos + 1, frame, 0, pixels);
			Array.Fill(frame, (byte)128, pixels, frame.Length - pixels);
			return new Camera(frame, header[0], header[1]);
		}

		public Parameters GetParameters() => _Parameters;
		public void SetPreviewCallback(IPreviewCallback callback) => _PreviewCallback = callback;
		public void StartPreview() => _Preview ??= new System.Threading.Timer(_ => PostFrame(), null, 0, 100);
		public void StopPreview() { _Preview?.Dispose(); _Preview = null; }
		public void Release() => StopPreview();

		void PostFrame()
		{
			if (System.Threading.Interlocked.Exchange(ref _FramePending, 1) == 0)
			{
				new Handler(Looper.MainLooper).Post(() =>
				{
					_FramePending = 0;
					if (_Preview != null)
					{
						_PreviewCallback?.OnPreviewFrame(_Frame, this);
					}
				});
			}
		}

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

	/// <summary>Rows held in memory.</summary>
	public class MatrixCursor : Java.Lang.Object, ICursor
	{
		readonly string[] _Columns;
		readonly List<object[]> _Rows = new List<object[]>();
		int _Position = -1;

		public MatrixCursor(string[] columnNames) { _Columns = columnNames; }

		public int Count => _Rows.Count;
		public void AddRow(object[] columnValues) => _Rows.Add(columnValues);
		public bool MoveToFirst() => (_Position = 0) < _Rows.Count;
		public bool MoveToNext() => ++_Position < _Rows.Count;
		public string GetString(int columnIndex) => _Rows[_Position][columnIndex]?.ToString();
		public void Close() { }

		public int GetColumnIndexOrThrow(string columnName)
		{
			int index = Array.IndexOf(_Columns, columnName);
			return index >= 0 ? index : throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
		}
	}
}

namespace Android.Content
{
	public partial class ContentResolver
	{
		readonly Dictionary<Android.Net.Uri, string> _Videos = new Dictionary<Android.Net.Uri, string>();

		/// <summary>Stand-in for the camera app's recording: a copy of the file in the shared media folder, found under the content Uri returned.</summary>
		internal Android.Net.Uri InsertVideo(string file)
		{
			var folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AppContext.BaseDirectory, "DCIM")).FullName;
			var path = System.IO.Path.Combine(folder, "VID_" + Guid.NewGuid().ToString("N") + System.IO.Path.GetExtension(file));
			System.IO.File.Copy(file, path);
			lock (_Videos)
			{
				var uri = Android.Net.Uri.Parse(Android.Provider.MediaStore.Video.Media.ExternalContentUri + "/" + (_Videos.Count + 1));
				_Videos[uri] = path;
				return uri;
			}
		}

		/// <summary>Only the videos the camera app recorded are held, each under its own content Uri; any other query finds nothing (null).</summary>
		public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			string path = null;
			lock (_Videos)
			{
				if (uri == null || !_Videos.TryGetValue(uri, out path))
				{
					return null;
				}
			}
			projection ??= new[] { Android.Provider.MediaStore.Video.VideoColumns.Id, Android.Provider.MediaStore.Video.VideoColumns.Data };
			var cursor = new Android.Database.MatrixCursor(projection);
			cursor.AddRow(projection.Select(c => c == Android.Provider.MediaStore.Video.VideoColumns.Data ? path : c == Android.Provider.MediaStore.Video.VideoColumns.Id ? uri.Path.Substring(uri.Path.LastIndexOf('/') + 1) : null).ToArray());
			return cursor;
		}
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
