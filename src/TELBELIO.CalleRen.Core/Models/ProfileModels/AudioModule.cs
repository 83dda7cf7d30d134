/*
 * A five-byte audio block. Parse takes one flag and then four bytes, in the order AudioEn, Volume,
 * Mixer, Mute, Sensitivity. Serialize writes them back in that same order, so each undoes the
 * other.
 */
using System.Collections.Generic;

namespace TELBELIO.CalleRen.Core.Models.ProfileModels
{
    public class AudioModule : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 5;

        public AudioModule(IEnumerable<byte> rawData) : base(rawData, true)
        {
        }

        /// <summary>
        /// 启动开关
        /// </summary>
        public bool AudioEn { get; set; }
        /// <summary>
        /// 音量
        /// </summary>
        public byte Volume { get; set; }
        /// <summary>
        /// 均衡
        /// </summary>
        public byte Mixer { get; set; }
        /// <summary>
        /// 静音
        /// </summary>
        public byte Mute { get; set; }
        /// <summary>
        /// 灵敏
        /// </summary>
        public byte Sensitivity { get; set; }
        public override void Parse()
        {
            AudioEn = TakeABool();
            Volume = TakeAByte();
            Mixer = TakeAByte();
            Mute = TakeAByte();
            Sensitivity = TakeAByte();
        }

        public override IEnumerable<byte> Serialize()
        {
            // Convert.ToByte turns the flag into 1 or 0. The array has exactly PACKET_LENGTH
            // bytes.
            return new byte[] { System.Convert.ToByte(AudioEn), Volume, Mixer, Mute, Sensitivity };
        }
    }
}
