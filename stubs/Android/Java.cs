// Stand-in for the Java.* bindings of Mono.Android (Java.Lang, Java.IO, Java.Util, Java.Interop): plain .NET objects.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IDisposable, Android.Runtime.IJavaObject
	{
		static long _NextHandle;
		static readonly Dictionary<IntPtr, WeakReference<Object>> _Objects = new Dictionary<IntPtr, WeakReference<Object>>();
		IntPtr _Handle;

		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { _Handle = handle; }

		/// <summary>
		/// Handles here are numbers counted up from one, given on first read and held weakly so
		/// GetObject finds the object; no JNI reference lies behind them.
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				if (_Handle == IntPtr.Zero)
				{
					lock (_Objects)
					{
						_Handle = new IntPtr(++_NextHandle);
						_Objects[_Handle] = new WeakReference<Object>(this);
					}
				}
				return _Handle;
			}
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
		{
			lock (_Objects)
			{
				return _Objects.TryGetValue(handle, out var w) && w.TryGetTarget(out var o) ? o as T : null;
			}
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => GetObject<T>(handle, transfer);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposing releases nothing here, as no Java peer exists.
		/// </summary>
		protected virtual void Dispose(bool disposing) { }

		public static implicit operator Object(string value) => value == null ? null : new String(value);
	}

	public interface ICharSequence : IEnumerable<char>
	{
		char CharAt(int index);
		int Length();
		string ToString();
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string _Value;
		public String(string value) { _Value = value ?? ""; }
		public char CharAt(int index) => _Value[index];
		public int Length() => _Value.Length;
		public override string ToString() => _Value;
		public IEnumerator<char> GetEnumerator() => _Value.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public sealed class StringBuilder : Object, ICharSequence
	{
		readonly System.Text.StringBuilder _Builder;
		public StringBuilder() { _Builder = new System.Text.StringBuilder(); }
		public StringBuilder(int capacity) { _Builder = new System.Text.StringBuilder(capacity); }
		public StringBuilder Append(char c) { _Builder.Append(c); return this; }
		public StringBuilder Append(string s) { _Builder.Append(s); return this; }
		public char CharAt(int index) => _Builder[index];
		public int Length() => _Builder.Length;
		public override string ToString() => _Builder.ToString();
		public IEnumerator<char> GetEnumerator() => _Builder.ToString().GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public static class Character
	{
		public static bool IsSpaceChar(char c) => char.IsSeparator(c);
	}

	public static class JavaSystem
	{
		public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000L / System.Diagnostics.Stopwatch.Frequency);
		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class ClassNotFoundException : Exception
	{
		public ClassNotFoundException(string message) : base(message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message) { }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

		public bool CreateNewFile()
		{
			if (System.IO.File.Exists(Path))
			{
				return false;
			}
			System.IO.File.Create(Path).Dispose();
			return true;
		}

		public override string ToString() => Path;
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException() { }
		public IOException(string message) : base(message) { }
	}
}

namespace Java.Util
{
	/// <summary>
	/// Items are kept in a list in the order given, duplicates included and counted by Size, unlike
	/// Java's EnumSet, which holds each value once in declaration order.
	/// </summary>
	public class EnumSet : Java.Lang.Object, System.Collections.IEnumerable
	{
		readonly List<object> _Items;
		EnumSet(IEnumerable<object> items) { _Items = new List<object>(items); }
		public static EnumSet Of(params Java.Lang.Object[] items) => new EnumSet(items);
		public static EnumSet Of(Java.Lang.Object item) => new EnumSet(new object[] { item });
		public bool Contains(Java.Lang.Object item) => _Items.Contains(item);
		public int Size() => _Items.Count;
		public System.Collections.IEnumerator GetEnumerator() => _Items.GetEnumerator();
	}
}

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string name) { }
	}
}
