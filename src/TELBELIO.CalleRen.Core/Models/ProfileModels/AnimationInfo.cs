/*
 * A lighting animation block. Parse takes four values and then always eight keyframe blocks.
 * Serialize writes the four values back as single bytes, followed by each keyframe's own output.
 * Speed goes through speedInvert when read and again when written, so the property holds the
 * inverted form. Parse and Serialize must keep the same field order.
 */
using TELBELIO.CalleRen.Core.HID;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.CalleRen.Core.Models.ProfileModels
{
    public class AnimationInfo : ReversibleBaseModel
    {
        private const int OTHER_BYTES_LENGTH = 4;

        public const int ALLOWED_KEYFRAME_COUNT = 8;

        public static int GetPacketLength()
        {
            // With N bytes per keyframe the block is 8 × N + 4; for example, N = 6 gives 52.
            return ALLOWED_KEYFRAME_COUNT * KeyframeProfile.GetPacketLength() + OTHER_BYTES_LENGTH;
        }

        /// <summary>
        /// 关键帧数量
        /// </summary>
        public int ActiveKeyframeCount { get; set; }
        /// <summary>
        /// 渐变模式
        /// </summary>
        public int EffectNum { get; set; }
        /// <summary>
        /// 速度
        /// </summary>
        public int Speed { get; set; }
        /// <summary>
        /// 亮度
        /// </summary>
        public int Brightness { get; set; }
        /// <summary>
        /// 关键帧列表
        /// </summary>
        public IEnumerable<KeyframeProfile> Keyframes { get; set; }

        public AnimationInfo(IEnumerable<byte> rawData) : base(rawData, true)
        {
        }

        public override void Parse()
        {
            ActiveKeyframeCount = TakeAInt();
            EffectNum = TakeAInt();
            // A stored 5 becomes Speed 15; any stored value above 20 becomes 0.
            Speed = speedInvert(TakeAInt(), true);
            Brightness = TakeAInt();
            var keyframes = new List<KeyframeProfile>();
            for (int i = 0; i < ALLOWED_KEYFRAME_COUNT; i++)
            {
                // All eight slots are read, whatever ActiveKeyframeCount says.
                keyframes.Add(new KeyframeProfile(TakeBytes(KeyframeProfile.GetPacketLength())));
            }

            Keyframes = keyframes;
        }

        public override IEnumerable<byte> Serialize()
        {
            // The byte casts keep only the low 8 bits of each value.
            var data = new List<byte>
            {
                (byte)ActiveKeyframeCount,
                (byte)EffectNum,
                (byte)speedInvert(Speed),
                (byte)Brightness
            };

            // Every entry in Keyframes is written, so the output has GetPacketLength bytes only
            // while Keyframes holds eight keyframes. A null Keyframes makes SelectMany throw.
            data.AddRange(Keyframes.SelectMany(x => x.Serialize()));

            return data;
        }


        /// <summary>
        /// 速度值转换
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="isParse">true:老值传新值 | false:新值传老值</param>
        private int speedInvert(int speed, bool isParse = false)
        {
            int value = 0;

            int baseValue = 20;

            // 老值传新值
            if (isParse)
            {
                if (speed > baseValue)
                {
                    speed = baseValue;
                }

                // Speeds 0 to 20 map to 20 down to 0.
                value = baseValue - speed;
            }
            // 新值传老值
            else
            {
                if (speed < 0)
                {
                    speed = 0;
                }

                // Writing reverses the read: Speed 15 becomes 5, and a negative Speed is first
                // raised to 0, which gives 20.
                value = Math.Abs(speed - baseValue);
            }

            // The final clamps keep every result within 0 to 20.
            if (value < 0)
            {
                value = 0;
            }
            if (value > baseValue)
            {
                value = baseValue;
            }

            return value;
        }
    }
}
