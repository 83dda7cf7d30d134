/*
 * A five-byte block of extra settings. Parse takes four flags and then StandbyTime. Serialize
 * writes them back in that order, each flag as 1 or 0. Any field added to one method must be added
 * at the same position in the other.
 */
using TELBELIO.CalleRen.Core.HID;
using System.Collections.Generic;

namespace TELBELIO.CalleRen.Core.Models.ProfileModels
{
    public class ExtendModule : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 5;

        public ExtendModule(IEnumerable<byte> rawData) : base(rawData, true)
        {
        }

        /// <summary>
        /// 左快捷键开关
        /// </summary>
        public bool QuickLeftTriggerEn { get; set; }
        /// <summary>
        /// 右快捷键开关
        /// </summary>
        public bool QuickRightTriggerEn { get; set; }
        /// <summary>
        /// 方向键斜向锁定开关
        /// </summary>
        public bool DpadDiagonalLockEn { get; set; }
        /// <summary>
        /// 是否开启功能面板01
        /// </summary>
        public bool SwitchAbxyModule { get; set; }
        /// <summary>
        /// 待机时间
        /// </summary>
        public byte StandbyTime { get; set; }

        public override void Parse()
        {
            QuickLeftTriggerEn = TakeABool();
            QuickRightTriggerEn = TakeABool();
            DpadDiagonalLockEn = TakeABool();
            SwitchAbxyModule = TakeABool();
            StandbyTime = TakeAByte();
        }

        public override IEnumerable<byte> Serialize()
        {
            // Yields exactly PACKET_LENGTH bytes. The order must match Parse, or reading back what
            // was written would shift the fields.
            return new byte[] { System.Convert.ToByte(QuickLeftTriggerEn), System.Convert.ToByte(QuickRightTriggerEn), System.Convert.ToByte(DpadDiagonalLockEn), System.Convert.ToByte(SwitchAbxyModule), StandbyTime };
        }
    }
}
