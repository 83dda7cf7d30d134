using TELBELIO.CalleRen.Core.HID;
using TELBELIO.CalleRen.Core.Models;
using TELBELIO.CalleRen.Core.Models.CommandModels;
using TELBELIO.CalleRen.Core.Models.ProfileModels;
using TELBELIO.CalleRen.Core.Models.ProfileRecordModels;
using System.Linq;

namespace TELBELIO.CalleRen.Core.Services
{
	/// <summary>
	/// 设备代理服务
	/// Speaks the vendor protocol (HIDCommandDefine) with the bound device: commands go out
	/// through CommandQueue, answers come back through ReceiveData.
	/// </summary>
	public class DeviceProxyService
	{
		/// <summary>
		/// LoadProfile 读取的 Profile 编号
		/// </summary>
		private const byte PROFILE_NUM = 1;

		public delegate void OnProfileLoadedHandle();
		public delegate void OnGamepadModeUpdatedHandle(DeviceState deviceState);

		public event OnProfileLoadedHandle OnProfileLoaded;
		public event OnGamepadModeUpdatedHandle OnGamepadModeUpdated;

		public DeviceInfo DeviceInfo { get; private set; }

		public DeviceState DeviceState { get; } = new DeviceState();

		/// <summary>
		/// 最近读到的 Profile 原始数据
		/// </summary>
		public BytesRecord ProfileRecord { get; private set; }

		public void BindDevice(DeviceInfo deviceInfo)
		{
			DeviceInfo = deviceInfo;
		}

		public void ReadCurrentMode()
		{
			Send(HIDCommandDefine.CMD_READ_MODE);
		}

		public void LoadProfile()
		{
			DeviceInfo.IsLoadingProfile = true;
			Send(HIDCommandDefine.CMD_READ_PROFILE, PROFILE_NUM);
		}

		/// <summary>
		/// Not answered: the controller leaves and re-enumerates in XInput mode.
		/// </summary>
		public void GoToXInputMode()
		{
			Send(HIDCommandDefine.CMD_SET_MODE, (byte)GamepadMode.XInput);
		}

		/// <summary>
		/// 处理设备上报的数据。Reports other than the answers to CMD_READ_MODE and
		/// CMD_READ_PROFILE are ignored.
		/// </summary>
		public void ReceiveData(byte[] data)
		{
			if (data[0] != HIDCommandDefine.REPORT_ID)
				return;

			switch (data[1])
			{
				case HIDCommandDefine.CMD_READ_MODE:
					DeviceState.GamepadMode = (GamepadMode)data[2];
					DeviceState.MKeysFunction = (MKeysFunction)data[3];
					OnGamepadModeUpdated?.Invoke(DeviceState);
					break;
				case HIDCommandDefine.CMD_READ_PROFILE:
					ProfileRecord = new BytesRecord(DeviceInfo.DeviceId, data[2])
					{
						Bytes = data.Skip(3).Take(ProfileInfo.GetPacketLength()).ToArray()
					};
					DeviceInfo.Profile = new ProfileInfo(ProfileRecord.Bytes);
					DeviceInfo.IsLoadingProfile = false;
					OnProfileLoaded?.Invoke();
					break;
			}
		}

		/// <summary>
		/// [REPORT_ID, command, argument], padded to the device's output report length.
		/// </summary>
		private void Send(byte command, byte argument = 0)
		{
			var packet = new byte[DeviceInfo.HidDevice.GetMaxOutputReportLength()];
			packet[0] = HIDCommandDefine.REPORT_ID;
			packet[1] = command;
			packet[2] = argument;
			CommandQueue.Instance.Push(DeviceInfo, packet);
		}
	}
}
