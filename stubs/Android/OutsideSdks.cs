// Stand-in for the Android-only SDKs the app calls: the GoPro WSDK (the cameras in reach are those the host
// or a test arranges; one in reach connects at once), Mixpanel with Org.Json (events kept in memory), PushSharp.Client
// (GCM/C2DM: no push server here) and ZXing's Android BarcodeReader flavour over the served ZXing.Net.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Java.Util;

namespace Com.Gopro.Wsdk.Domain.Camera
{
	public interface ICameraObserver
	{
		void OnDataChanged(GoProCamera camera, CameraFacade facade, EnumSet changes);
	}

	public class GoProCamera : Java.Lang.Object
	{
		readonly List<ICameraObserver> _Observers = new List<ICameraObserver>();

		public GoProCamera() { ControlGateway = new Controllers.ControlGateway(this); }

		public bool? CameraOn { get; internal set; }
		/// <summary>The camera's own shutter state, worked through its ControlGateway.</summary>
		internal bool ShutterOn { get; set; }
		public Controllers.ControlGateway ControlGateway { get; }

		public string StartStatusUpdating() => Guid.NewGuid().ToString();
		public void StopStatusUpdating(string token) { }
		public void RegisterObserver(ICameraObserver observer) => _Observers.Add(observer);
		public void UnregisterObserver(ICameraObserver observer) => _Observers.Remove(observer);
		public void Finish() { }
	}

	public class CameraFacade : Java.Lang.Object
	{
		readonly GoProCamera _Camera;

		public CameraFacade(Context context, GoProCamera camera) { _Camera = camera; }

		/// <summary>A connected camera's shutter can be worked while it is on.</summary>
		public bool IsShutterAvailable => _Camera.CameraOn == true;
		public bool? IsShutterOn => _Camera.ShutterOn;
	}
}

namespace Com.Gopro.Wsdk.Domain.Camera.Controllers
{
	public class ControlGateway : Java.Lang.Object
	{
		readonly GoProCamera _Camera;

		internal ControlGateway(GoProCamera camera) { _Camera = camera; }

		public Operation.Control.CommandResult SendPower(bool on)
		{
			_Camera.CameraOn = on;
			return new Operation.Control.CommandResult(true);
		}

		/// <summary>Opens or closes the shutter of a camera that is on; a camera that is off refuses.</summary>
		public Operation.Control.CommandResult SetShutter(bool on)
		{
			if (_Camera.CameraOn != true)
				return new Operation.Control.CommandResult(false);
			_Camera.ShutterOn = on;
			return new Operation.Control.CommandResult(true);
		}
	}
}

namespace Com.Gopro.Wsdk.Domain.Camera.Operation.Control
{
	public class CommandResult : Java.Lang.Object
	{
		public CommandResult(bool isSuccess) { IsSuccess = isSuccess; }
		public bool IsSuccess { get; }
	}
}

namespace Com.Gopro.Wsdk.Domain.Camera.Discover.Contract
{
	public interface IDiscoveryListener
	{
		void OnDiscoveredRecordsChanged(Discover.GpCameraDiscoverer discoverer, IList scanRecords);
	}
}

namespace Com.Gopro.Wsdk.Domain.Camera.Discover
{
	public sealed class GpNetworkType : Java.Lang.Object
	{
		GpNetworkType(string name) { Name = name; }
		public string Name { get; }
		public static GpNetworkType Ble { get; } = new GpNetworkType("BLE");
		public static GpNetworkType Wifi { get; } = new GpNetworkType("WIFI");
		public override string ToString() => Name;
	}

	public class GpScanRecord : Java.Lang.Object
	{
		public string DisplayName { get; set; }
	}

	public class GpCameraDiscoverer : Java.Lang.Object
	{
		static readonly List<GpCameraDiscoverer> _Discoverers = new List<GpCameraDiscoverer>();
		static List<GpScanRecord> _InReach = new List<GpScanRecord>();
		readonly Contract.IDiscoveryListener _Listener;

		public GpCameraDiscoverer(Context context, EnumSet networkTypes, Contract.IDiscoveryListener listener)
		{
			_Listener = listener;
			lock (_Discoverers)
				_Discoverers.Add(this);
		}

		/// <summary>Stand-in for the radio's surroundings, as the host or a test arranges them: the cameras now in
		/// reach, by display name. Every discoverer reports the new list to its listener.</summary>
		public static void SetCamerasInReach(params string[] displayNames)
		{
			List<GpCameraDiscoverer> discoverers;
			lock (_Discoverers)
			{
				_InReach = displayNames.Select(x => new GpScanRecord { DisplayName = x }).ToList();
				discoverers = _Discoverers.ToList();
			}
			foreach (var discoverer in discoverers)
				discoverer._Listener?.OnDiscoveredRecordsChanged(discoverer, new ArrayList(_InReach));
		}

		internal static bool IsInReach(GpScanRecord record)
		{
			lock (_Discoverers)
				return _InReach.Contains(record);
		}

		/// <summary>Stops the scan and turns the chosen record into a connection request.</summary>
		public Connect.GpConnectionRequest Finish(GpScanRecord record) => new Connect.GpConnectionRequest(record);
	}
}

namespace Com.Gopro.Wsdk.Domain.Camera.Connect
{
	public interface IConnectionListener
	{
		void OnConnectionStatusChanged(int statusCode);
		void OnWifiPairingNeeded(Model.IWifiPairingHelper wifiPairingHelper, int p1);
	}

	public class GpConnectionRequest : Java.Lang.Object
	{
		public GpConnectionRequest(Discover.GpScanRecord record) { ScanRecord = record; }
		public Discover.GpScanRecord ScanRecord { get; }
	}

	public class GpConnectionResponse : Java.Lang.Object
	{
		public bool IsSuccess { get; internal set; }
		public GoProCamera Camera { get; internal set; }
		public string ErrorMessage { get; internal set; }
	}

	public class GpCameraConnector : Java.Lang.Object
	{
		const int Connected = 2, BleCameraNotFound = 23;

		public GpCameraConnector(Context context) { }

		/// <summary>A camera still in reach (GpCameraDiscoverer.SetCamerasInReach) connects at once, powered on; any other fails.</summary>
		public GpConnectionResponse Connect(GpConnectionRequest request, IConnectionListener listener)
		{
			if (request?.ScanRecord == null || !Discover.GpCameraDiscoverer.IsInReach(request.ScanRecord))
			{
				listener?.OnConnectionStatusChanged(BleCameraNotFound);
				return new GpConnectionResponse { IsSuccess = false, ErrorMessage = "Camera not found" };
			}
			listener?.OnConnectionStatusChanged(Connected);
			return new GpConnectionResponse { IsSuccess = true, Camera = new GoProCamera { CameraOn = true } };
		}
	}
}

namespace Com.Gopro.Wsdk.Domain.Camera.Connect.Model
{
	public interface IWifiPairingHelper
	{
	}
}

namespace Org.Json
{
	public class JSONException : Java.Lang.Exception
	{
		public JSONException(string message) : base(message) { }
	}

	public class JSONObject : Java.Lang.Object
	{
		readonly JsonObject _Object;

		public JSONObject() { _Object = new JsonObject(); }

		public JSONObject(string json)
		{
			try
			{
				_Object = JsonNode.Parse(json) as JsonObject ?? throw new JSONException("Value is not a JSONObject: " + json);
			}
			catch (JsonException e)
			{
				throw new JSONException(e.Message);
			}
		}

		public JSONObject Put(string name, string value) { _Object[name] = value; return this; }
		public JSONObject Put(string name, int value) { _Object[name] = value; return this; }
		public JSONObject Put(string name, bool value) { _Object[name] = value; return this; }
		public JSONObject Put(string name, double value) { _Object[name] = value; return this; }
		public bool Has(string name) => _Object.ContainsKey(name);
		public string GetString(string name) => _Object[name]?.ToString() ?? throw new JSONException($"No value for {name}");
		public int Length() => _Object.Count;
		public override string ToString() => _Object.ToJsonString();
	}
}

namespace Com.Mixpanel.Android.Mpmetrics
{
	public class MixpanelAPI : Java.Lang.Object
	{
		static readonly Dictionary<string, MixpanelAPI> _Instances = new Dictionary<string, MixpanelAPI>();
		readonly Dictionary<string, DateTime> _Timed = new Dictionary<string, DateTime>();

		MixpanelAPI(string token) { Token = token; }

		public string Token { get; }

		/// <summary>Stand-in: the events tracked (nothing is sent), oldest first, with their properties as JSON.</summary>
		public List<(string Event, string Properties)> TrackedEvents { get; } = new List<(string, string)>();

		public static MixpanelAPI GetInstance(Context context, string token)
		{
			lock (_Instances)
			{
				if (!_Instances.TryGetValue(token, out var api))
				{
					_Instances[token] = api = new MixpanelAPI(token);
				}
				return api;
			}
		}

		public void Track(string eventName) => Track(eventName, null);

		public void Track(string eventName, Org.Json.JSONObject properties)
		{
			var props = properties == null ? new Org.Json.JSONObject() : new Org.Json.JSONObject(properties.ToString());
			lock (_Timed)
			{
				if (_Timed.Remove(eventName, out var started))
				{
					props.Put("$duration", (DateTime.UtcNow - started).TotalSeconds);
				}
			}
			lock (TrackedEvents)
			{
				TrackedEvents.Add((eventName, props.ToString()));
			}
		}

		public void TimeEvent(string eventName)
		{
			lock (_Timed)
			{
				_Timed[eventName] = DateTime.UtcNow;
			}
		}

		public void Flush() { }
	}
}

namespace PushSharp.Client
{
	public abstract class PushHandlerServiceBase : IntentService
	{
		public const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";
		public const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";

		protected PushHandlerServiceBase(params string[] senderIds) { SenderIds = senderIds; }

		public string[] SenderIds { get; }

		protected abstract void OnRegistered(Context context, string registrationId);
		protected abstract void OnUnRegistered(Context context, string registrationId);
		protected abstract void OnMessage(Context context, Intent intent);
		protected abstract void OnError(Context context, string errorId);
		protected virtual bool OnRecoverableError(Context context, string errorId) => true;

		/// <summary>
		/// No wake lock is taken in this stub, whereas the GCM client holds one until the service
		/// has handled the intent.
		/// </summary>
		internal static void RunIntentInService(Context context, Intent intent, Type classType)
		{
			var service = new Intent(intent) { ComponentType = classType };
			context.StartService(service);
		}

		protected override void OnHandleIntent(Intent intent)
		{
			var context = Application.Context ?? this;
			if (intent.Action == ActionRegistration)
			{
				var error = intent.GetStringExtra("error");
				var registrationId = intent.GetStringExtra("registration_id");
				var unregistered = intent.GetStringExtra("unregistered");
				if (error != null)
				{
					// For SERVICE_NOT_AVAILABLE this stub calls OnError when OnRecoverableError
					// returns true and schedules no retry, whereas the GCM client schedules a
					// backed-off re-registration and does not pass that error to OnError.
					if (error != "SERVICE_NOT_AVAILABLE" || OnRecoverableError(context, error))
					{
						OnError(context, error);
					}
				}
				else if (unregistered != null)
				{
					PushClient.SetRegistrationId(context, "");
					OnUnRegistered(context, unregistered);
				}
				else if (registrationId != null)
				{
					PushClient.SetRegistrationId(context, registrationId);
					OnRegistered(context, registrationId);
				}
			}
			else if (intent.Action == ActionReceive)
			{
				OnMessage(context, intent);
			}
		}
	}

	public abstract class PushHandlerBroadcastReceiverBase<TService> : BroadcastReceiver where TService : PushHandlerServiceBase
	{
		public override void OnReceive(Context context, Intent intent) =>
			PushHandlerServiceBase.RunIntentInService(context, intent, typeof(TService));
	}

	public static class PushClient
	{
		const string Preferences = "com.google.android.gcm";
		const string RegistrationIdKey = "regId";

		/// <summary>
		/// Empty in this stub, so no device or manifest is ever rejected, whereas the GCM client's
		/// checks throw when the device lacks Google services or the manifest lacks the needed
		/// entries.
		/// </summary>
		public static void CheckDevice(Context context) { }
		public static void CheckManifest(Context context) { }

		public static string GetRegistrationId(Context context) =>
			context.GetSharedPreferences(Preferences, FileCreationMode.Private).GetString(RegistrationIdKey, "");

		internal static void SetRegistrationId(Context context, string registrationId) =>
			context.GetSharedPreferences(Preferences, FileCreationMode.Private).Edit().PutString(RegistrationIdKey, registrationId).Commit();

		/// <summary>No GCM server is reachable on the stand-in: the request goes nowhere and no registration comes back.</summary>
		public static void Register(Context context, params string[] senderIds) { }
		public static void UnRegister(Context context) { }
	}
}

namespace ZXing
{
	/// <summary>ZXing.Net's Android flavour of the reader: the generic reader of the served package with the Android constructor.</summary>
	public class BarcodeReader : BarcodeReaderGeneric
	{
		public BarcodeReader() { }

		/// <summary>
		/// createLuminanceSource is not kept, so this stub never uses it to read an Android Bitmap,
		/// whereas ZXing.Net's Android reader uses it to turn a Bitmap into luminance data.
		/// </summary>
		public BarcodeReader(Reader reader, Func<Android.Graphics.Bitmap, LuminanceSource> createLuminanceSource,
			Func<LuminanceSource, Binarizer> createBinarizer,
			Func<byte[], int, int, RGBLuminanceSource.BitmapFormat, LuminanceSource> createRGBLuminanceSource)
			: base(reader, createBinarizer, createRGBLuminanceSource)
		{
		}
	}
}
