/*
 * Wraps one HidSharp device. The constructor reads the identity strings and the version once, and
 * picks the gamepad or joystick item from the report descriptor. Listen opens a stream and starts
 * an input receiver. On a thread-pool task it hands each raw report to DataReceived and raises
 * KeyChanged for each value the chosen item parses as changed. Write sends bytes over the
 * HidStream that Listen sets, so a successful Listen has to come first.
 */
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.HID;
using TELBELIO.CalleRen.Core.Models.ProfileModels;
using HidSharp;
using HidSharp.Reports;
using HidSharp.Reports.Input;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TELBELIO.CalleRen.Core.Models
{
    public class DeviceInfo
    {
        /// <summary>
        /// Defaults to true; nothing in this class reads or changes it.
        /// </summary>
        public bool IsLoadingProfile { get; set; } = true;

        public DeviceInfo(HidDevice hidDevice, ReportDescriptor descriptor)
        {
            HidDevice = hidDevice;
            _reportDescriptor = descriptor;
            // Takes the first item whose usages include the gamepad or joystick usage. When none
            // does it is null, and Listen then still raises DataReceived but never KeyChanged.
            DeviceItem = _reportDescriptor.DeviceItems.FirstOrDefault(x => x.Usages.GetAllValues().Any(y => y == (uint)Usage.GenericDesktopGamepad || y == (uint)Usage.GenericDesktopJoystick));

            // 获取序列号
            try
            {
                // Each query has its own try, so a device that fails one of them keeps the others
                // and leaves only that property null.
                Serial = HidDevice.GetSerialNumber();
            }
            catch
            {

            }

            // 获取厂家
            try
            {
                Manufacturer = HidDevice.GetManufacturer();
            }
            catch
            {

            }

            // 获取固件版本
            try
            {
                // Printing the BCD value in hex gives one digit per nibble: 0x0123 becomes "123".
                var data = Convert.ToString(HidDevice.ReleaseNumberBcd, 16);
                // "123" gives "1.23". A hex string of fewer than three digits throws on data[2],
                // and Version stays null.
                Version = $"{data[0]}.{data[1]}{data[2]}";
            }
            catch
            {

            }

            try
            {
                ProductName = HidDevice.GetProductName();
            }
            catch
            {

            }

        }


        #region 硬件信息

        /// <summary>
        /// 获取设备唯一标识
        /// </summary>
        public string DeviceId => HidDevice.DevicePath;
        /// <summary>
        /// 获取或设置厂家信息
        /// </summary>
        public string? Manufacturer { get; set; }
        /// <summary>
        /// 获取或设置设备名
        /// </summary>
        public string? ProductName { get; set; }
        /// <summary>
        /// 获取vid
        /// </summary>
        public int Vid => HidDevice.VendorID;
        /// <summary>
        /// 获取pid
        /// </summary>
        public int Pid => HidDevice.ProductID;
        /// <summary>
        /// 获取或设置序列号
        /// </summary>
        public string? Serial { get; set; }
        /// <summary>
        /// 获取或设置固件版本
        /// </summary>
        public string? Version { get; set; }
        /// <summary>
        /// HID设备
        /// </summary>
        public HidDevice HidDevice { get; set; }
        /// <summary>
        /// HID设备流
        /// </summary>
        public HidStream? HidStream { get; set; }
        /// <summary>
        /// HID设备项
        /// </summary>
        public DeviceItem? DeviceItem { get; set; }

        /// <summary>
        /// 当前 Profile
        /// </summary>
        public ProfileInfo? Profile { get; set; }
        #endregion


        #region 操作与事件

        /// <summary>
        /// 键位按下事件
        /// </summary>
        public event KeyChangedEventHandler? KeyChanged;
        /// <summary>
        /// 键位事件数据处理
        /// </summary>
        public event DataReceivedEventHandler? DataReceived;

        /// <summary>
        /// 启动监听
        /// </summary>
        public async void Listen()
        {
            // If the device cannot be opened, Listen returns at once, HidStream stays null and no
            // events are raised.
            if (!HidDevice.TryOpen(out HidStream? hidStream))
            {
                return;
            }

            HidStream = hidStream;

            HidStream.ReadTimeout = Timeout.Infinite;

            // Sized to the largest input report, so any report TryRead returns fits; report.Length
            // tells how much of the buffer is valid.
            byte[] inputReportBuffer = new byte[HidDevice.GetMaxInputReportLength()];

            var hidDeviceInputReceiver = _reportDescriptor.CreateHidDeviceInputReceiver();
            var inputParser = DeviceItem?.CreateDeviceItemInputParser();
            hidDeviceInputReceiver.Start(hidStream);
            // The caller regains control at this await. Handlers for both events run on this
            // thread-pool task, not on the caller's thread.
            await Task.Run(() => {
                // Ends only when the wait handle signals with the receiver stopped, or when a
                // read, a parse or a handler throws. A one-second wait timeout just loops again.
                while (true)
                {
                    //is there any data to receive?
                    if (hidDeviceInputReceiver.WaitHandle.WaitOne(1000))
                    {
                        //if we are closing shut down
                        if (!hidDeviceInputReceiver.IsRunning) return;

                        //read and process and reports that are available
                        try
                        {
                            while (hidDeviceInputReceiver.TryRead(inputReportBuffer, 0, out var report))
                            {
                                // Handlers get a new array holding only this report's bytes, so
                                // they can keep it even though the buffer is reused for the next
                                // report.
                                DataReceived?.Invoke(this, inputReportBuffer.Take(report.Length).ToArray());
                                // Parses the same buffer again for the chosen item. KeyChanged
                                // follows only a successful parse.
                                if (inputParser != null && inputParser.TryParseReport(inputReportBuffer, 0, report))
                                {
                                    RaiseKeyChanged(inputParser);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"Recv Data Error: {ex}");
                            // Any exception, including one thrown by a handler, is logged and
                            // stops listening; nothing here restarts it.
                            break;
                        }
                    }
                }
            });
        }

        public void Write(params byte[] buffer)
        {
            // Before a successful Listen, HidStream is null and this throws
            // NullReferenceException.
            HidStream.Write(buffer);
        }

        /// <summary>
        /// Raises KeyChanged once for each value of the parsed report that changed.
        /// </summary>
        private void RaiseKeyChanged(DeviceItemInputParser inputParser)
        {
            // Each GetNextChangedIndex call consumes one change, so HasChanged turns false once
            // every change has been reported.
            while (inputParser.HasChanged)
            {
                int index = inputParser.GetNextChangedIndex();
                var previousValue = inputParser.GetPreviousValue(index);
                var value = inputParser.GetValue(index);
                // The name is the value's first usage cast to Usage. A usage the enum lacks prints
                // as its number, and a value with no usages gives 0.
                KeyChanged?.Invoke(this, ((Usage)value.Usages.FirstOrDefault()).ToString(), previousValue.GetPhysicalValue(), value.GetPhysicalValue());
            }
        }

        #endregion

        /// <summary>
        /// Kept from the constructor so that each Listen call can build its own input receiver.
        /// </summary>
        private ReportDescriptor _reportDescriptor;

        /// <summary>
        /// 键位按下事件委托
        /// </summary>
        /// <param name="deviceInfo">设备</param>
        /// <param name="keyName">键名</param>
        /// <param name="oldValue">原始数值</param>
        /// <param name="newValue">修改后的数值</param>
        public delegate void KeyChangedEventHandler(DeviceInfo deviceInfo, string keyName, double oldValue, double newValue);
        /// <summary>
        /// 键位事件数据处理委托
        /// </summary>
        /// <param name="deviceInfo">设备</param>
        /// <param name="data">数据</param>
        public delegate void DataReceivedEventHandler(DeviceInfo deviceInfo, byte[] data);
    }
}
