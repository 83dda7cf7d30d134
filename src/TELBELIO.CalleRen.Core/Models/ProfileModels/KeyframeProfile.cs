/*
 * Parses and rebuilds one light keyframe of three bytes. Parse reads red, green and blue in that
 * order and Serialize writes them back the same way, so a keyframe round-trips byte for byte.
 */
using System.Collections.Generic;

namespace TELBELIO.CalleRen.Core.Models.ProfileModels
{
    /// <summary>
    /// 灯效关键帧：红、绿、蓝各一字节
    /// </summary>
    public class KeyframeProfile : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 3;

        /// <summary>
        /// Static counterpart of PACKET_LENGTH, used to size the slice passed to the constructor.
        /// </summary>
        public static int GetPacketLength()
        {
            return PACKET_LENGTH;
        }

        /// <summary>
        /// Parses at once. Fewer than three bytes throws IndexOutOfRangeException from TakeAByte,
        /// and extra bytes are ignored.
        /// </summary>
        public KeyframeProfile(IEnumerable<byte> rawData) : base(rawData, true)
        {
        }

        /// <summary>
        /// 红
        /// </summary>
        public byte Red { get; set; }
        /// <summary>
        /// 绿
        /// </summary>
        public byte Green { get; set; }
        /// <summary>
        /// 蓝
        /// </summary>
        public byte Blue { get; set; }

        public override void Parse()
        {
            Red = TakeAByte();
            Green = TakeAByte();
            Blue = TakeAByte();
        }

        public override IEnumerable<byte> Serialize()
        {
            return new byte[] { Red, Green, Blue };
        }
    }
}
