namespace TELBELIO.CalleRen.Core.Models.CommandModels
{
    /// <summary>
    /// 手柄模式
    /// </summary>
    public enum GamepadMode
    {
        Offline = 0,
        PS4 = 1,
        XInput = 2,
    }

    /// <summary>
    /// 手柄上报的 M 键功能
    /// </summary>
    public enum MKeysFunction
    {
        None = 0,
        KeyMapping = 1,
        Macro = 2,
    }

    /// <summary>
    /// 设备状态
    /// </summary>
    public class DeviceState
    {
        public GamepadMode GamepadMode { get; set; }

        public MKeysFunction MKeysFunction { get; set; }
    }
}
