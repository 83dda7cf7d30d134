using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.CalleRen.Core.Models
{
    /// <summary>
    /// 可逆模型：从原始字节解析，并可序列化回原始字节
    /// The Take readers walk the raw bytes in order, each from where the previous one stopped.
    /// </summary>
    public abstract class ReversibleBaseModel : BaseModel
    {
        private readonly byte[] rawData;

        private int position;

        /// <param name="rawData">原始数据</param>
        /// <param name="isParse">true: 立即解析</param>
        protected ReversibleBaseModel(IEnumerable<byte> rawData, bool isParse)
        {
            this.rawData = rawData.ToArray();
            if (isParse)
            {
                Parse();
            }
        }

        public abstract void Parse();

        public abstract IEnumerable<byte> Serialize();

        protected bool TakeABool()
        {
            return TakeAByte() != 0;
        }

        protected byte TakeAByte()
        {
            return rawData[position++];
        }

        /// <summary>
        /// One byte, as Serialize writes those values back as one byte each.
        /// </summary>
        protected int TakeAInt()
        {
            return TakeAByte();
        }

        protected byte[] TakeBytes(int count)
        {
            var bytes = rawData.Skip(position).Take(count).ToArray();
            position += count;
            return bytes;
        }
    }
}
