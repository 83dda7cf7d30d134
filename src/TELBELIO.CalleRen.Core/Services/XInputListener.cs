using TELBELIO.CalleRen.Core.Architecture.Logs;
using System;
using System.Runtime.InteropServices;

namespace TELBELIO.CalleRen.Core.Services
{
	/// <summary>
	/// XInput 控制
	/// A controller in XInput mode takes a vibration with these motor values as the request to
	/// switch back to PS4 mode.
	/// </summary>
	public class XInputListener
	{
		public static readonly XInputListener Instance = new XInputListener();

		/// <summary>
		/// 切换至 PS4 模式的左马达值
		/// </summary>
		public const ushort PS4_MODE_LEFT_MOTOR_SPEED = 0x5053;
		/// <summary>
		/// 切换至 PS4 模式的右马达值
		/// </summary>
		public const ushort PS4_MODE_RIGHT_MOTOR_SPEED = 0x3404;

		private const int XUSER_MAX_COUNT = 4;

		private const int ERROR_SUCCESS = 0;

		[StructLayout(LayoutKind.Sequential)]
		private struct XInputVibration
		{
			public ushort LeftMotorSpeed;
			public ushort RightMotorSpeed;
		}

		[DllImport("xinput1_4.dll")]
		private static extern int XInputSetState(int userIndex, ref XInputVibration vibration);

		private XInputListener()
		{ }

		/// <summary>
		/// 向四个 XInput 槽位发送切换请求，任一槽位接受即返回 true
		/// </summary>
		public bool TryToSetVibration()
		{
			var vibration = new XInputVibration
			{
				LeftMotorSpeed = PS4_MODE_LEFT_MOTOR_SPEED,
				RightMotorSpeed = PS4_MODE_RIGHT_MOTOR_SPEED
			};
			bool isTaken = false;
			try
			{
				for (int userIndex = 0; userIndex < XUSER_MAX_COUNT; userIndex++)
				{
					if (XInputSetState(userIndex, ref vibration) == ERROR_SUCCESS)
						isTaken = true;
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
			return isTaken;
		}
	}
}
