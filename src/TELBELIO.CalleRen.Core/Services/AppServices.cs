/*
 * Tracks one connected controller for the app. Nothing is tracked until Initialize subscribes to
 * the DeviceListener events and starts the listener. The singleton then adopts the first device
 * that appears as CurrentDevice and binds it to a DeviceProxyService. Every packet from that
 * device goes to OnReceiveMessage subscribers and to the proxy, and a profile load can start on
 * its own. IsProfileLoading is true from a load request until the proxy reports the profile loaded
 * or the device is removed. Outgoing bytes go through CommandQueue, aimed at CurrentDevice.
 */
using TELBELIO.CalleRen.Core.Architecture;
using TELBELIO.CalleRen.Core.Architecture.Basic;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Models;
using TELBELIO.CalleRen.Core.Models.CommandModels;
using TELBELIO.CalleRen.Core.Models.ProfileModels;
using System;
using System.Collections.Generic;

namespace TELBELIO.CalleRen.Core.Services
{
	public class AppServices : BaseModel
	{
		/// <summary>
		/// The constructor is private, so this is the one instance, and it creates the proxy and
		/// hooks its profile-loaded callback before any caller can use it.
		/// </summary>
		public static readonly AppServices Instance = new AppServices();

		private DeviceInfo currentDevice;

		private bool _isSilentInstall;

		private bool _isVerySilentInstall;

		private DeviceProxyService deviceProxyService;

		private bool isXInputDetected;

		private bool isProfileLoading;

		public DeviceProxyService DeviceProxyService
		{
			get => deviceProxyService;
			private set => deviceProxyService = value;
		}

		/// <summary>
		/// When true, each adopted device starts a profile load right after its current mode is
		/// read.
		/// </summary>
		public bool AutoLoadProfile { get; set; } = true;


		public bool AutoLoadUpgradeUtilityLib { get; set; } = true;


		public bool IsProfileLoading
		{
			get => isProfileLoading;
			set
			{
				SetProperty(ref isProfileLoading, value);
			}
		}

		public bool IsXInputDetected
		{
			get => isXInputDetected;
			private set
			{
				isXInputDetected = value;
				RaisePropertyChanged(nameof(IsXInputDetected));
			}
		}

		public bool IsSilentInstall { get => _isSilentInstall; set => _isSilentInstall = value; }
		public bool IsVerySilentInstall { get => _isVerySilentInstall; set => _isVerySilentInstall = value; }
		/// <summary>
		/// The setter also raises IsConnected, because IsConnected is computed from this value and
		/// has no setter of its own.
		/// </summary>
		public DeviceInfo CurrentDevice
		{
			get => currentDevice;
			private set
			{
				currentDevice = value;
				RaisePropertyChanged(nameof(CurrentDevice));
				RaisePropertyChanged(nameof(IsConnected));
			}
		}

		public ProfileInfo CurrentProfile => CurrentDevice?.Profile;

		public bool IsConnected => CurrentDevice != null;

		public delegate void OnReceiveMessageHandle(DeviceInfo deviceInfo, byte[] data);
		public delegate void RequestToSaveHandle();

		public event OnReceiveMessageHandle OnReceiveMessage;
		public event RequestToSaveHandle OnRequestToSave;

		/// <summary>
		/// Handle of the pending JsStyleTimeout; -1 means nothing has been scheduled yet.
		/// </summary>
		private int timer = -1;

		private AppServices()
		{
			DeviceProxyService = new DeviceProxyService();
			DeviceProxyService.OnProfileLoaded += DeviceProxyService_OnProfileLoaded;
		}

		private void DeviceProxyService_OnProfileLoaded()
		{
			IsProfileLoading = false;
		}

		/// <summary>
		/// Handlers are attached before Initial because Initial scans right away and raises Added
		/// for controllers that are already plugged in; subscribing afterwards would miss them.
		/// </summary>
		public void Initialize()
		{
			DeviceListener.Instance.Added += Instance_Added;
			DeviceListener.Instance.Removed += Instance_Removed;
			DeviceListener.Instance.XInputDeviceAdded += Instance_XInputDeviceAdded;
			DeviceListener.Instance.XInputDeviceRemoved += Instance_XInputDeviceRemoved;
			DeviceListener.Instance.Initial();
			if (AutoLoadUpgradeUtilityLib)
				LoadUpgradeUtilityLib();
		}

		/// <summary>
		/// Reads the DLL bytes from an embedded resource, writes them out, then loads the DLL by
		/// file name, in that order.
		/// </summary>
		private void LoadUpgradeUtilityLib()
		{
			var dllBytes = EmbeddedResourceUtil.LoadBytesFromResource("/Assets/RefDlls/JL_upgradeUtility_x86.dll", false);

			EmbeddedResourceUtil.ExtractEmbeddedDlls("JL_upgradeUtility_x86.dll", dllBytes);

			EmbeddedResourceUtil.LoadDll("JL_upgradeUtility_x86.dll");
		}

		public delegate FirmwarePackageInfo GetUpdatePackageDelegate(string curVersion);
		public GetUpdatePackageDelegate GetUpdatePackageHandle;

		/// <summary>
		/// Throws InvalidOperationException if no handler is assigned; otherwise returns whatever
		/// the caller-supplied delegate returns for curVersion.
		/// </summary>
		public FirmwarePackageInfo GetUpdatePackage(string curVersion)
		{
			if (GetUpdatePackageHandle == null)
				throw new InvalidOperationException("GetUpdatePackageHandle delegate is not set. Please set it before calling GetUpdatePackage.");

			return GetUpdatePackageHandle.Invoke(curVersion);
		}

		private void Instance_XInputDeviceRemoved(string path)
		{
			IsXInputDetected = false;
		}

		/// <summary>
		/// While a firmware update runs, each XInput arrival clears the pending timeout and
		/// schedules a new one 1000 ms out. A burst of three arrivals within a second therefore
		/// ends in a single TryToSetVibration call.
		/// </summary>
		private void Instance_XInputDeviceAdded(string path)
		{
			IsXInputDetected = true;
			Logger.Debug(DeviceUpdateService.Instance.IsDeviceUpdating);
			if (DeviceUpdateService.Instance.IsDeviceUpdating)
			{
				JsStyleTimeout.Clear(timer);
				timer = JsStyleTimeout.Set(() =>
				{
					Logger.Debug("IsDeviceUpdating, Go to PS4 Mode");
					XInputListener.Instance.TryToSetVibration();
				}, 1000);
			}
		}

		private void Instance_Removed(DeviceInfo removedDevice)
		{
			Logger.Info(removedDevice.DeviceId);
			// Removal of any device other than the adopted one is ignored, including one that
			// arrived while another was connected.
			if (currentDevice == null || removedDevice.DeviceId != currentDevice.DeviceId)
				return;

			// The mode is marked Offline and the loading flag is cleared so that no load appears
			// stuck. Queued commands for the device id are then dropped.
			DeviceProxyService.DeviceState.GamepadMode = GamepadMode.Offline;
			CurrentDevice = null;
			IsProfileLoading = false;
			CommandQueue.Instance.RemoveDevice(removedDevice.DeviceId);
		}

		private void Instance_Added(DeviceInfo device)
		{
			Logger.Info(device.DeviceId);
			// Only one device is active at a time, and later arrivals are ignored while one is
			// connected.
			if (IsConnected)
			{
				return;
			}

			// The data handler is attached before Listen so that no early packet is lost. The mode
			// read and the profile load are queued only after the proxy is bound.
			CurrentDevice = device;
			DeviceProxyService.BindDevice(device);
			device.DataReceived += Device_DataReceived;
			device.Listen();
			DeviceProxyService.ReadCurrentMode();
			if (AutoLoadProfile)
				LoadProfile();
		}

		public void LoadProfile()
		{
			Logger.Info();
			IsProfileLoading = true;
			DeviceProxyService.LoadProfile();
		}

		/// <summary>
		/// Subscribers see the raw bytes before the proxy processes them.
		/// </summary>
		private void Device_DataReceived(DeviceInfo device, byte[] data)
		{
			OnReceiveMessage?.Invoke(device, data);
			DeviceProxyService.ReceiveData(data);
		}

		public void Push(IEnumerable<byte[]> data)
		{
			CommandQueue.Instance.Push(CurrentDevice, data);
		}
		public void Push(params byte[] data)
		{
			CommandQueue.Instance.Push(CurrentDevice, data);
		}

		/// <summary>
		/// Does nothing beyond logging when no handler is subscribed.
		/// </summary>
		public void Save()
		{
			OnRequestToSave?.Invoke();
			Logger.Info("RequestToSave");
		}
	}
}
