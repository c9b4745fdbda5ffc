// Stand-in for Android.Runtime of Mono.Android: no JVM exists here, so JNI calls hold nothing.
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public static class JNIEnv
	{
		public static IntPtr Handle => IntPtr.Zero;
		public static IntPtr ExceptionOccurred() => IntPtr.Zero;
		public static void ExceptionClear() { }
		public static IntPtr NewArray(byte[] array) => IntPtr.Zero;
		/// <summary>
		/// Always null in this stub, whereas Mono.Android converts the Java string handle.
		/// </summary>
		public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;
		public static void DeleteLocalRef(IntPtr handle) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
	}
}
