/*
 * Splits a profile's raw bytes into three sub-models by fixed lengths and joins their serialized
 * bytes back in the same order. Each sub-model's offset is the sum of the lengths before it.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.CalleRen.Core.Models.ProfileModels
{
    /// <summary>
    /// 设备 Profile：扩展模块、音频模块、灯效，按此顺序连续存放
    /// </summary>
    public class ProfileInfo : ReversibleBaseModel
    {
        public static int GetPacketLength()
        {
            // This total must equal what Parse takes. DeviceProxyService uses it to cut the
            // profile bytes out of the device's answer.
            return ExtendModule.PACKET_LENGTH + AudioModule.PACKET_LENGTH + AnimationInfo.GetPacketLength();
        }

        public ProfileInfo(IEnumerable<byte> rawData) : base(rawData, true)
        {
        }

        /// <summary>
        /// 扩展模块
        /// </summary>
        public ExtendModule ExtendModule { get; set; }
        /// <summary>
        /// 音频模块
        /// </summary>
        public AudioModule AudioModule { get; set; }
        /// <summary>
        /// 灯效
        /// </summary>
        public AnimationInfo AnimationInfo { get; set; }

        public override void Parse()
        {
            // TakeBytes does not throw on short input. It returns fewer bytes, and the later
            // slices come out shorter or empty.
            ExtendModule = new ExtendModule(TakeBytes(ExtendModule.PACKET_LENGTH));
            AudioModule = new AudioModule(TakeBytes(AudioModule.PACKET_LENGTH));
            AnimationInfo = new AnimationInfo(TakeBytes(AnimationInfo.GetPacketLength()));
        }

        public override IEnumerable<byte> Serialize()
        {
            // Throws if a sub-model is null. The constructor's Parse sets all three.
            return ExtendModule.Serialize().Concat(AudioModule.Serialize()).Concat(AnimationInfo.Serialize());
        }
    }
}
