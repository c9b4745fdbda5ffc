/*
 * Decodes a barcode from a raw camera frame and exposes a native scanner reached through JNI.
 * ParceAsync runs a ZXing decode on a background thread, strips every I, O and Q from the text,
 * and hands the result to an IB4hResultTarget on the UI thread. A lock-guarded static flag lets
 * only one decode run at a time, and extra frames are dropped. Parse and Status call the native
 * library directly. Parse marshals the frame into a Java byte array and turns the returned Java
 * string into a .NET string. Status casts the native int to LicenseStatusCode.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using ZXing;
using ZXing.Common;

namespace WellaVik.AndroidUI.B4H
{
	public class B4HScanner
	{
		static ILogger _Logger = LogManager.GetLogger(nameof(B4HScanner));

		/// <summary>
		/// Фиксированная величина, которая отсекает ложные срабатывания
		/// </summary>
		public const float Acuracy = 0.1f;

		/// <summary>
		/// Bound straight to the JNI export, so the first two arguments are the JNI environment and
		/// the Java receiver. Callers pass IntPtr.Zero for the receiver, and the return value is a
		/// local reference to a Java string.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("b4hvinscanner", EntryPoint = "Java_com_bees4honey_vinscanner_B4HScanner_parse")]
		// ReSharper disable once InconsistentNaming
		static extern IntPtr _Parse(IntPtr jnienv, IntPtr self,
					IntPtr data,
					int width, int height,
					IntPtr context);

		/// <summary>
		/// Returns the native license state as a raw int, which Status casts to LicenseStatusCode
		/// without checking that it is a defined member.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("b4hvinscanner", EntryPoint = "Java_com_bees4honey_vinscanner_B4HScanner_status")]
		// ReSharper disable once InconsistentNaming
		static extern int _Status(IntPtr jnienv, IntPtr self,
					IntPtr context);


		/// <summary>
		/// Values 0x100 to 0x103 report the license verification result and 0x1 to 0xF report setup
		/// errors. None is what Status returns when the native call throws.
		/// </summary>
		public enum LicenseStatusCode
		{
			None = 0,
			LICENSE_VERIFICATION_NA = 0x100,
			LICENSE_VERIFICATION_EVALUATION = 0x101,
			LICENSE_VERIFICATION_OK = 0x102,
			LICENSE_VERIFICATION_LIMIT_REACHED = 0x103,

			ERROR_FILE_DESCRIPTOR_NOT_FOUND = 0x1,
			ERROR_FIELD_DESCRIPTOR_NULL = 0x2,
			ERROR_FILE_NOT_OPEN = 0x3,
			ERROR_LICENSETEXT_NULL = 0x4,
			ERROR_PUBLICKEY_NULL = 0x5,
			ERROR_SIGNATURE_NULL = 0x6,
			ERROR_PACKAGENAME_NULL = 0x7,
			ERROR_LICENSEDAPPIDS_NULL = 0x8,
			ERROR_UNDEF_PACKAGE_NAME = 0x9,
			ERROR_INCOR_PACKAGE_NAME = 0xA,
			ERROR_INCOR_SIGNATURE = 0xB,
			ERROR_CONTEXT_NOT_FOUND = 0xC,
			ERROR_CONTEXT_IS_NULL = 0xD,
			ERROR_RESOURCES_NOT_FOUND = 0xE,
			ERROR_ASSET_FILE_DESCRIPTOR_NOT_FOUND = 0xF
		};

		/// <summary>
		/// Guards only _IsStarted; the decode itself runs outside the lock.
		/// </summary>
		static object _Locker = new object();
		/// <summary>
		/// True from the moment ParceAsync accepts a frame until its background work ends, even
		/// when that work fails.
		/// </summary>
		static bool _IsStarted;
		/// <summary>
		/// Looked up from the IoC container on the first ParceAsync call and reused after that.
		/// </summary>
		static IBackgroundThreadRunner _BackgroundThreadRunner;
		static BarcodeReader _ZXingBarcodeReader;

		static BarcodeReader GetZXingBarcodeReader()
		{
			if (_ZXingBarcodeReader != null)
			{
				return _ZXingBarcodeReader;
			}
			// The factory treats the frame bytes as planar YUV covering the full width by height,
			// with no crop offset and no horizontal mirroring.
			_ZXingBarcodeReader = new BarcodeReader(
				null,
				null,
				null,
				(p, w, h, f) => new PlanarYUVLuminanceSource(p, w, h, 0, 0, w, h, false)
			);
			// Only these one-dimensional formats are tried, so a frame holding just a 2D code
			// decodes to null.
			_ZXingBarcodeReader.Options.PossibleFormats =
			new List<BarcodeFormat>
			{
				BarcodeFormat.CODE_39,
				BarcodeFormat.CODE_93,
				BarcodeFormat.CODE_128,
				BarcodeFormat.ITF,
				BarcodeFormat.CODABAR,
				BarcodeFormat.EAN_13,
				BarcodeFormat.EAN_8,
				BarcodeFormat.UPC_A,
				BarcodeFormat.UPC_E
			};

			return _ZXingBarcodeReader;
		}

		/// <summary>
		/// After a JNI call, checks for a pending Java exception and clears it so later JNI calls
		/// can proceed, then rethrows its message as a .NET Exception.
		/// </summary>
		private static void ThrowNativeIfNeeded(string after)
		{
			var exc = JNIEnv.ExceptionOccurred();
			if (exc != IntPtr.Zero)
			{
				_Logger.Warn("Parce VIN get native exception after " + after);
				JNIEnv.ExceptionClear();
				throw new Exception(Java.Lang.Object.GetObject<Java.Lang.Exception>(JNIEnv.Handle, exc, JniHandleOwnership.DoNotTransfer).Message);
			}
		}

		public static void ParceAsync(byte[] data, int width, int height, Context context, IB4hResultTarget resultTarget)
		{
			// A call that arrives while a decode is running returns at once; that frame is lost
			// and its target gets no callback.
			lock (_Locker)
			{
				if (_IsStarted)
				{
					return;
				}
				_IsStarted = true;
			}

			if (_BackgroundThreadRunner == null)
			{
				_BackgroundThreadRunner = IocHelper.Get<IBackgroundThreadRunner>();
			}

			_BackgroundThreadRunner.RunOnBackgroundThread(() =>
			{
				try
				{
					string result = null;
					if (string.IsNullOrEmpty(result))
					{
						// BitmapFormat.Unknown is given, so the YUV factory registered on the
						// reader builds the luminance source; a frame with no match gives null
						// Text.
						var decoded = GetZXingBarcodeReader().Decode(data, width, height, RGBLuminanceSource.BitmapFormat.Unknown);
						result = decoded?.Text;
						if (!string.IsNullOrEmpty(result))
						{
							// Removes every I, O and Q wherever it appears, so a decoded "AB1OQ2"
							// becomes "AB12".
							result = result
								.Replace("I", "")
								.Replace("O", "")
								.Replace("Q", "");
						}
					}

					// The callback runs on the UI thread with the cleaned text or null. If the
					// decode throws, it is only logged and the target is never called.
					_BackgroundThreadRunner.RunOnUiThread(() =>
					{
						resultTarget.OnVinParceResult(result);
					});
				}
				catch (Exception ex)
				{
					_Logger.WarnException("Parce VIN", ex);
				}
				finally
				{
					// The flag is cleared on the background thread, which can happen before the UI
					// callback has run, so the next frame may already be decoding.
					lock (_Locker)
					{
						_IsStarted = false;
					}
				}
			});
		}

		/// <summary>
		/// Copies the managed bytes into a new Java byte array, passes a null context as
		/// IntPtr.Zero, and returns the native result, or null if anything throws.
		/// </summary>
		public static string Parse(byte[] data, int width, int height, Context context)
		{
			IntPtr bytes = IntPtr.Zero;
			try
			{
				bytes = JNIEnv.NewArray(data);

				var ctxHandle = context == null ? IntPtr.Zero : context.Handle;

				// TransferLocalRef lets the binding release the native string's local reference
				// once it has been converted.
				return JNIEnv.GetString(
					_Parse(JNIEnv.Handle, IntPtr.Zero, bytes, width, height,
					ctxHandle), JniHandleOwnership.TransferLocalRef);
			}
			catch (Exception ex)
			{
				_Logger.WarnException("Parce VIN", ex);
				return null;
			}
			finally
			{
				// The Java array is freed on every path, including failures, so repeated scans do
				// not build up local references.
				if (bytes != IntPtr.Zero)
				{
					JNIEnv.DeleteLocalRef(bytes);
				}
			}
		}

		/// <summary>
		/// Passes a null context as IntPtr.Zero and returns None if the native call throws.
		/// </summary>
		public static LicenseStatusCode Status(Context context)
		{
			try
			{
				var ctxHandle = context == null ? IntPtr.Zero : context.Handle;
				return (LicenseStatusCode)_Status(JNIEnv.Handle, IntPtr.Zero, ctxHandle);
			}
			catch (Exception ex)
			{
				_Logger.ErrorException("Get license status", ex);
				return LicenseStatusCode.None;
			}
		}
	}

	/// <summary>
	/// Implemented by whatever should receive ParceAsync output; it is called on the UI thread with
	/// the cleaned text or null.
	/// </summary>
	public interface IB4hResultTarget
	{
		void OnVinParceResult(string result);
	}
}
