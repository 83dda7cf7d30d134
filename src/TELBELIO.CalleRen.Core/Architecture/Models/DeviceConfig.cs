/*
 * Describes a supported controller by USB vendor and product ID, its device type, and whether it
 * enumerates as HID or XInput. Each config is immutable once built.
 */
namespace TELBELIO.CalleRen.Core.Architecture.Models
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public enum DeviceType
    {
        PS4,
    }

    /// <summary>
    /// 设备枚举方式：HID 或 XInput
    /// </summary>
    public enum DeviceMode
    {
        HID,
        XInput,
    }

    /// <summary>
    /// 受支持设备的 VID/PID 配置
    /// </summary>
    public class DeviceConfig
    {
        /// <summary>
        /// Mode defaults to HID, so only XInput entries need to pass it.
        /// </summary>
        public DeviceConfig(int vid, int pid, DeviceType deviceType, DeviceMode mode = DeviceMode.HID)
        {
            Vid = vid;
            Pid = pid;
            DeviceType = deviceType;
            Mode = mode;
        }

        public int Vid { get; }

        public int Pid { get; }

        public DeviceType DeviceType { get; }

        public DeviceMode Mode { get; }
    }
}
