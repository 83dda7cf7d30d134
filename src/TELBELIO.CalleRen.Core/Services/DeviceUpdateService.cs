using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Models;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace TELBELIO.CalleRen.Core.Services
{
	/// <summary>
	/// 固件升级服务
	/// Runs the vendor upgrade library on a pool thread and reports the result through
	/// OnUpdateCompleted.
	/// </summary>
	public class DeviceUpdateService
	{
		public static readonly DeviceUpdateService Instance = new DeviceUpdateService();

		private const string UPGRADE_UTILITY_LIB = "JL_upgradeUtility_x86.dll";

		public delegate void OnUpdateCompletedHandle(bool success);

		public event OnUpdateCompletedHandle OnUpdateCompleted;

		private volatile bool isDeviceUpdating;

		/// <summary>
		/// 设备是否正在升级
		/// </summary>
		public bool IsDeviceUpdating => isDeviceUpdating;

		/// <returns>0 为成功</returns>
		[DllImport(UPGRADE_UTILITY_LIB)]
		private static extern int JL_Upgrade(string devicePath, string ufwPath);

		private DeviceUpdateService()
		{ }

		/// <summary>
		/// 升级固件。A missing library counts as a failure.
		/// </summary>
		public void Update(DeviceInfo device, string ufwPath)
		{
			isDeviceUpdating = true;
			Task.Run(() =>
			{
				bool success = false;
				try
				{
					int result = JL_Upgrade(device.DeviceId, ufwPath);
					Logger.Info($"JL_Upgrade({ufwPath}) returned {result}");
					success = result == 0;
				}
				catch (Exception ex)
				{
					Logger.Error(ex);
				}
				isDeviceUpdating = false;
				OnUpdateCompleted?.Invoke(success);
			});
		}
	}
}
