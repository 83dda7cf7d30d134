/*
 * Holds raw bytes for one profile number of one device.
 */
namespace TELBELIO.CalleRen.Core.Models.ProfileRecordModels
{
    public class BytesRecord
    {
        public BytesRecord(string deviceId, int profileNum)
        {
            DeviceId = deviceId;
            ProfileNum = profileNum;
        }

        /// <summary>
        /// Recomputed on each read: device "X" with profile 2 gives "X-2".
        /// </summary>
        public string UniqueID => $"{DeviceId}-{ProfileNum}";

        public string DeviceId { get; set; }

        public int ProfileNum { get; set; }

        public byte[] Bytes { get; set; }
    }
}
