// Stand-in for Android.Graphics (+ .Drawables) of Mono.Android: bitmaps keep their size and source bytes;
// canvas drawing does nothing.
using System;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		readonly int _Argb;

		public Color(int argb) { _Argb = argb; }
		public Color(int r, int g, int b) : this(255 << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }
		public Color(int r, int g, int b, int a) : this((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }

		public byte A => (byte)(_Argb >> 24);
		public byte R => (byte)(_Argb >> 16);
		public byte G => (byte)(_Argb >> 8);
		public byte B => (byte)_Argb;
		public int ToArgb() => _Argb;

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);
		public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

		/// <summary>
		/// This stub accepts three- and four-digit shorthand, which Android rejects, and no colour
		/// names such as red, which Android accepts. Hex of other lengths, such as five digits, is
		/// used as it is rather than rejected.
		/// </summary>
		public static Color ParseColor(string colorString)
		{
			var hex = colorString.TrimStart('#');
			if (hex.Length == 3 || hex.Length == 4)
			{
				hex = string.Concat(System.Linq.Enumerable.Select(hex, c => new string(c, 2)));
			}
			var value = Convert.ToUInt32(hex, 16);
			return new Color(unchecked((int)(hex.Length == 6 ? 0xFF000000 | value : value)));
		}

		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Green => new Color(unchecked((int)0xFF00FF00));
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
		public static Color DarkGray => new Color(unchecked((int)0xFF444444));
		public static Color Transparent => new Color(0);

		public static implicit operator int(Color color) => color._Argb;
		public static bool operator ==(Color left, Color right) => left._Argb == right._Argb;
		public static bool operator !=(Color left, Color right) => left._Argb != right._Argb;
		public bool Equals(Color other) => _Argb == other._Argb;
		public override bool Equals(object obj) => obj is Color c && Equals(c);
		public override int GetHashCode() => _Argb;
		public override string ToString() => $"#{_Argb:X8}";
	}

	public class Bitmap : Java.Lang.Object
	{
		internal Bitmap(int width, int height, Config config, byte[] source = null)
		{
			Width = width; Height = height; BitmapConfig = config; Source = source;
		}

		public int Width { get; }
		public int Height { get; }
		public Config BitmapConfig { get; }
		public bool IsRecycled { get; private set; }
		public bool IsMutable { get; internal set; }
		internal byte[] Source { get; }

		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config) { IsMutable = true };

		/// <summary>
		/// Only the matrix rotation is followed, and x and y are ignored. A quarter turn swaps
		/// width and height, and the source bytes are kept only when the rotation is a whole turn,
		/// so Compress still writes the full original image after a crop. Android crops and
		/// transforms the pixels.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			bool swap = m != null && Math.Abs(m.Rotation % 180) == 90;
			return new Bitmap(swap ? height : width, swap ? width : height, source.BitmapConfig, m == null || m.Rotation % 360 == 0 ? source.Source : null);
		}

		/// <summary>
		/// The result carries no source bytes, so Compress writes a blank PNG. Android scales the
		/// pixels.
		/// </summary>
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.BitmapConfig);

		public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height, config, Source) { IsMutable = isMutable };

		public void Recycle() => IsRecycled = true;

		/// <summary>
		/// Writes the image bytes it was decoded from; a bitmap made in memory (drawing does nothing on the
		/// stand-in) is written as a blank PNG of its size, and has no JPEG or WebP encoder (false).
		/// </summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			if (IsRecycled)
			{
				throw new InvalidOperationException("Can't compress a recycled bitmap");
			}
			if (Source == null)
			{
				if (format != CompressFormat.Png || Width <= 0 || Height <= 0)
				{
					return false;
				}
				WriteBlankPng(stream);
				return true;
			}
			stream.Write(Source, 0, Source.Length);
			return true;
		}

		void WriteBlankPng(Stream stream)
		{
			var pixels = new MemoryStream();
			using (var zlib = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + Width * 4];
				for (int y = 0; y < Height; y++)
				{
					zlib.Write(row, 0, row.Length);
				}
			}
			var header = new byte[13];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, Width);
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Height);
			header[8] = 8;
			header[9] = 6;
			stream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			WriteChunk(stream, "IHDR", header);
			WriteChunk(stream, "IDAT", pixels.ToArray());
			WriteChunk(stream, "IEND", Array.Empty<byte>());
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			var bytes = new byte[12 + data.Length];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(bytes, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
			data.CopyTo(bytes, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= bytes[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
			}
			System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(bytes.AsSpan(8 + data.Length), ~crc);
			stream.Write(bytes, 0, bytes.Length);
		}

		public enum Config
		{
			Alpha8 = 1,
			Rgb565 = 3,
			Argb4444 = 4,
			Argb8888 = 5
		}

		public enum CompressFormat
		{
			Jpeg = 0,
			Png = 1,
			Webp = 2
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; } = 1;
			public bool InMutable { get; set; }
			public bool InPurgeable { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; } = Bitmap.Config.Argb8888;
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public string OutMimeType { get; set; }
		}

		public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

		public static Bitmap DecodeFile(string pathName, Options opts) =>
			File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), opts) : null;

		public static Bitmap DecodeResource(Resources res, int id) => DecodeResource(res, id, null);

		public static Bitmap DecodeResource(Resources res, int id, Options opts)
		{
			var file = ResourceTable.GetFile("drawable", id);
			return file == null ? null : DecodeFile(file, opts);
		}

		/// <summary>Reads the size from a PNG or JPEG header; anything else does not decode (null).</summary>
		public static Bitmap DecodeByteArray(byte[] data, Options opts)
		{
			// Formats that Android also decodes, such as WebP, GIF or BMP, return null here.
			if (!TryReadSize(data, out int width, out int height, out string mime))
			{
				return null;
			}
			int sample = Math.Max(1, opts?.InSampleSize ?? 1);
			width = (width + sample - 1) / sample;
			height = (height + sample - 1) / sample;
			if (opts != null)
			{
				opts.OutWidth = width;
				opts.OutHeight = height;
				opts.OutMimeType = mime;
				if (opts.InJustDecodeBounds)
				{
					return null;
				}
			}
			// With a sample size above one the source bytes are dropped, so Compress writes a
			// blank PNG instead of the sampled image Android would return.
			return new Bitmap(width, height, opts?.InPreferredConfig ?? Bitmap.Config.Argb8888, sample == 1 ? data : null) { IsMutable = opts?.InMutable ?? false };
		}

		static bool TryReadSize(byte[] d, out int width, out int height, out string mime)
		{
			width = height = 0;
			mime = null;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				mime = "image/png";
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					int marker = d[i + 1];
					int length = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = d[i + 5] << 8 | d[i + 6];
						width = d[i + 7] << 8 | d[i + 8];
						mime = "image/jpeg";
						return true;
					}
					i += 2 + length;
				}
			}
			return false;
		}
	}

	public class Canvas : Java.Lang.Object
	{
		int _SaveCount = 1;

		public Canvas() { }
		public Canvas(Bitmap bitmap) { Bitmap = bitmap; }

		public Bitmap Bitmap { get; }
		public int Width => Bitmap?.Width ?? 0;
		public int Height => Bitmap?.Height ?? 0;

		public int Save() => _SaveCount++;
		/// <summary>
		/// Extra calls are clamped at one here. Android throws when restore is called more often
		/// than save, or when restoreToCount is given a count below one.
		/// </summary>
		public void Restore() => _SaveCount = Math.Max(1, _SaveCount - 1);
		public void RestoreToCount(int saveCount) => _SaveCount = Math.Max(1, saveCount);
		public void Translate(float dx, float dy) { }
		public void Scale(float sx, float sy) { }
		public void Rotate(float degrees) { }
		public void DrawColor(Color color) { }
		public void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
		public void DrawRect(Rect r, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
		public void DrawPath(Path path, Paint paint) { }
		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
		public void DrawText(string text, float x, float y, Paint paint) { }
	}

	public class Paint : Java.Lang.Object
	{
		public Paint() { }
		public Paint(PaintFlags flags) { }

		public Color Color { get; set; } = Color.Black;
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12f;
		public bool AntiAlias { get; set; }
		public Style CurrentStyle { get; private set; } = Style.Fill;
		public Typeface Typeface { get; set; }

		public void SetStyle(Style style) => CurrentStyle = style;
		public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

		/// <summary>A width estimate: 0.55 em per character.</summary>
		public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.55f;

		public enum Style
		{
			Fill = 0,
			Stroke = 1,
			FillAndStroke = 2
		}
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1
	}

	public class Path : Java.Lang.Object
	{
		public bool IsEmpty { get; private set; } = true;
		public void MoveTo(float x, float y) => IsEmpty = false;
		public void LineTo(float x, float y) => IsEmpty = false;
		public void QuadTo(float x1, float y1, float x2, float y2) => IsEmpty = false;
		public void Reset() => IsEmpty = true;
	}

	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;

		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
	}

	public class RectF : Java.Lang.Object
	{
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
	}

	/// <summary>
	/// Only rotation is kept, summed with no difference between pre and post. Android's matrix also
	/// holds scale, skew and translation, and it keeps the order of the operations.
	/// </summary>
	public class Matrix : Java.Lang.Object
	{
		internal float Rotation { get; private set; }
		public bool PreRotate(float degrees) { Rotation += degrees; return true; }
		public bool PostRotate(float degrees) { Rotation += degrees; return true; }
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }

		public string Family { get; }
		public TypefaceStyle Style { get; }
		public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

		public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);
		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);
		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
		/// <summary>
		/// The asset manager is ignored and no file is read; the path becomes the family name.
		/// Android loads the font asset and fails if it is missing.
		/// </summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
	}
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; }
	}
}
