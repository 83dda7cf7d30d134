// Stand-in for the controller: a HID device that speaks the vendor protocol of
// TELBELIO.CalleRen.Core.HID from its own state, and reports a game pad's buttons.
using HidSharp;
using HidSharp.Reports;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TELBELIO.CalleRen.Core.HID;
using TELBELIO.CalleRen.Core.Models.CommandModels;

namespace TELBELIO.CalleRen.Stubs
{
    public class StandInController : HidDevice
    {
        public const int VENDOR_ID = 0x0db0;
        public const int PRODUCT_ID = 0x1902;
        public const int RELEASE_NUMBER_BCD = 0x0123;
        public const byte GAMEPAD_REPORT_ID = 0x01;

        /// <summary>
        /// A Game Pad collection with input report 0x01 (16 buttons), and a vendor collection with
        /// input and output report 0x0F of 64 bytes.
        /// </summary>
        private static readonly byte[] REPORT_DESCRIPTOR =
        {
            0x05, 0x01, 0x09, 0x05, 0xA1, 0x01,             // Generic Desktop, Game Pad, Application
            0x85, GAMEPAD_REPORT_ID,                        //   Report ID
            0x05, 0x09, 0x19, 0x01, 0x29, 0x10,             //   Buttons 1-16
            0x15, 0x00, 0x25, 0x01, 0x75, 0x01, 0x95, 0x10, //   0..1, 1 bit x 16
            0x81, 0x02,                                     //   Input (Data, Var, Abs)
            0xC0,
            0x06, 0x00, 0xFF, 0x09, 0x01, 0xA1, 0x01,       // Vendor 0xFF00, Application
            0x85, HIDCommandDefine.REPORT_ID,               //   Report ID
            0x15, 0x00, 0x26, 0xFF, 0x00, 0x75, 0x08, 0x95, 0x40, // 0..255, 8 bits x 64
            0x09, 0x01, 0x81, 0x02,                         //   Input
            0x09, 0x01, 0x91, 0x02,                         //   Output
            0xC0,
        };

        private static readonly ReportDescriptor DESCRIPTOR = new ReportDescriptor(REPORT_DESCRIPTOR);

        private static int lastNumber;

        private readonly StandInDeviceList deviceList;

        private readonly string serialNumber;

        private readonly List<StandInHidStream> streams = new List<StandInHidStream>();

        public StandInController(StandInDeviceList deviceList)
        {
            this.deviceList = deviceList;
            serialNumber = $"SN{Interlocked.Increment(ref lastNumber):D6}";
        }

        public GamepadMode Mode { get; set; } = GamepadMode.PS4;

        public MKeysFunction MKeysFunction { get; set; }

        /// <summary>
        /// The ProfileInfo bytes of each profile, by number.
        /// </summary>
        public ConcurrentDictionary<byte, byte[]> Profiles { get; } = new ConcurrentDictionary<byte, byte[]>();

        /// <summary>
        /// Every packet written to the controller, in the order it arrived.
        /// </summary>
        public ConcurrentQueue<byte[]> Written { get; } = new ConcurrentQueue<byte[]>();

        public override string DevicePath => $"standin://{VENDOR_ID:x4}:{PRODUCT_ID:x4}/{serialNumber}";

        public override int VendorID => VENDOR_ID;

        public override int ProductID => PRODUCT_ID;

        public override int ReleaseNumberBcd => RELEASE_NUMBER_BCD;

        public override string GetManufacturer(GetStringFlags flags) => "TELBELIO";

        public override string GetProductName(GetStringFlags flags) => "Stand-in Controller";

        public override string GetSerialNumber(GetStringFlags flags) => serialNumber;

        public override string GetFileSystemName() => DevicePath;

        public override string GetFriendlyName() => GetProductName();

        public override byte[] GetRawReportDescriptor() => (byte[])REPORT_DESCRIPTOR.Clone();

        public override int GetMaxInputReportLength() => DESCRIPTOR.MaxInputReportLength;

        public override int GetMaxOutputReportLength() => DESCRIPTOR.MaxOutputReportLength;

        public override int GetMaxFeatureReportLength() => DESCRIPTOR.MaxFeatureReportLength;

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            var stream = new StandInHidStream(this);
            lock (streams)
            {
                streams.Add(stream);
            }
            return stream;
        }

        /// <summary>
        /// Sends an input report, such as a game pad report [GAMEPAD_REPORT_ID, buttons 1-8,
        /// buttons 9-16], to every open stream.
        /// </summary>
        public void FeedInputReport(params byte[] report)
        {
            lock (streams)
            {
                foreach (var stream in streams)
                {
                    stream.Enqueue(report);
                }
            }
        }

        internal void CloseStreams()
        {
            lock (streams)
            {
                foreach (var stream in streams)
                {
                    stream.End();
                }
                streams.Clear();
            }
        }

        /// <summary>
        /// Answers a packet written by the host, as the controller does.
        /// </summary>
        internal void Receive(byte[] packet)
        {
            if (packet.Length != GetMaxOutputReportLength())
                throw new IOException($"Output report must be {GetMaxOutputReportLength()} bytes, got {packet.Length}");
            Written.Enqueue(packet);
            if (packet[0] != HIDCommandDefine.REPORT_ID)
                return;

            switch (packet[1])
            {
                case HIDCommandDefine.CMD_READ_MODE:
                    FeedInputReport(VendorReport(HIDCommandDefine.CMD_READ_MODE, (byte)Mode, (byte)MKeysFunction));
                    break;
                case HIDCommandDefine.CMD_READ_PROFILE:
                    if (Profiles.TryGetValue(packet[2], out var profile))
                        FeedInputReport(VendorReport(HIDCommandDefine.CMD_READ_PROFILE, new[] { packet[2] }.Concat(profile).ToArray()));
                    break;
                case HIDCommandDefine.CMD_SET_MODE:
                    Mode = (GamepadMode)packet[2];
                    // The controller re-enumerates in the new mode; as an XInput device it leaves
                    // the HID list.
                    if (Mode == GamepadMode.XInput)
                        deviceList.Unplug(this);
                    break;
            }
        }

        private byte[] VendorReport(byte command, params byte[] payload)
        {
            var report = new byte[GetMaxInputReportLength()];
            report[0] = HIDCommandDefine.REPORT_ID;
            report[1] = command;
            payload.CopyTo(report, 2);
            return report;
        }
    }
}
