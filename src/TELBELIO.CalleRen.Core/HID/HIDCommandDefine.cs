namespace TELBELIO.CalleRen.Core.HID
{
    /// <summary>
    /// 厂商协议定义
    /// Report 0x0F carries commands both ways, padded to the device's report length. The host
    /// sends [REPORT_ID, command, argument].
    /// </summary>
    public static class HIDCommandDefine
    {
        /// <summary>
        /// 厂商自定义报告 ID
        /// </summary>
        public const byte REPORT_ID = 0x0F;
        /// <summary>
        /// 读取模式，应答 [REPORT_ID, CMD_READ_MODE, GamepadMode, MKeysFunction]
        /// </summary>
        public const byte CMD_READ_MODE = 0x01;
        /// <summary>
        /// 设置模式 [REPORT_ID, CMD_SET_MODE, mode]，无应答：手柄以该模式重新枚举
        /// </summary>
        public const byte CMD_SET_MODE = 0x02;
        /// <summary>
        /// 读取 Profile，应答 [REPORT_ID, CMD_READ_PROFILE, profile number, ProfileInfo bytes]
        /// </summary>
        public const byte CMD_READ_PROFILE = 0x03;
    }
}
