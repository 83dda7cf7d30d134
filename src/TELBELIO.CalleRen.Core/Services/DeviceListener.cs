/*
 * Turns changes in the local HID device list, read through HidSharp, into device added and removed
 * events. Each scan keeps only devices whose vendor/product pair is listed. Entries with XInput
 * mode are tracked by path alone. Other entries are kept only when their report descriptor has an
 * output report with the vendor-specific id and the optional predicate does not reject them. After
 * adding new devices, each scan drops tracked entries whose path is gone and raises the matching
 * removal events.
 */
using HidSharp;
using HidSharp.Reports;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Architecture.Models;
using TELBELIO.CalleRen.Core.HID;
using TELBELIO.CalleRen.Core.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.CalleRen.Core.Services
{
	public class DeviceListener
	{
		public static DeviceListener Instance = new DeviceListener();
		public delegate void AddedEventHandler(DeviceInfo addedDevice);
		public delegate void RemovedEventHandler(DeviceInfo removedDevice);
		public delegate void XInputDeviceAddedEventHandler(string path);
		public delegate void XInputDeviceRemovedEventHandler(string path);

		public event AddedEventHandler Added;
		public event RemovedEventHandler Removed;

		public event XInputDeviceAddedEventHandler XInputDeviceAdded;
		public event XInputDeviceRemovedEventHandler XInputDeviceRemoved;

		/// <summary>
		/// FindDevices reads each entry's Mode to choose between XInput path tracking and
		/// descriptor inspection.
		/// </summary>
		private readonly IEnumerable<DeviceConfig> IncludeVidPid = new List<DeviceConfig>
		{
			new DeviceConfig(0x0db0, 0x1902, DeviceType.PS4),
			new DeviceConfig(0x0db0, 0x1901, DeviceType.PS4),
		};

		private const short VendorSpecificOutputReportId = HIDCommandDefine.REPORT_ID;
		private const short GamepadOutputReportId = 0x05;
		/// <summary>
		/// Optional filter. Null accepts every device, and only an explicit false rejects one.
		/// </summary>
		private Func<DeviceInfo, bool> DeviceCondition;

		/// <summary>
		/// Stored under the device path, which the removal pass compares against.
		/// </summary>
		public ConcurrentDictionary<string, DeviceInfo> Devices { get; private set; } = new ConcurrentDictionary<string, DeviceInfo>();

		public List<string> XInputPaths { get; private set; } = new List<string>();

		private DeviceListener()
		{ }

		/// <summary>
		/// Stores the predicate, subscribes to list changes, then scans once so that devices
		/// already present are reported.
		/// </summary>
		public void Initial(Func<DeviceInfo, bool> deviceCondition = null)
		{
			DeviceCondition = deviceCondition;
			DeviceList.Local.Changed += Local_Changed;
			FindDevices();
		}

		private void Local_Changed(object sender, DeviceListChangedEventArgs e)
		{
			FindDevices();
		}

		private void FindDevices()
		{
			var devices = DeviceList.Local.GetHidDevices()
				.Where(x => IncludeVidPid.Any(y => y.Vid == x.VendorID && y.Pid == x.ProductID)).ToArray();
			foreach (var device in devices)
			{
				// First cannot throw here, because the Where above kept only devices that match an
				// entry.
				if (IncludeVidPid.First(x => x.Vid == device.VendorID && x.Pid == device.ProductID).Mode == DeviceMode.XInput)
				{
					if (!XInputPaths.Contains(device.DevicePath))
					{
						XInputPaths.Add(device.DevicePath);
						XInputDeviceAdded?.Invoke(device.DevicePath);
					}
					continue;
				}

				ReportDescriptor descriptor;
				// A failed descriptor read is logged and the device is skipped for this scan; the
				// next list change tries again.
				try
				{
					descriptor = device.GetReportDescriptor();
				}
				catch (Exception ex)
				{
					Logger.Error($"GetReportDescriptor Error, Device: {device}, {ex}");
					continue;
				}

				if (descriptor == null)
					continue;

				if (IsVendorSpecificDescriptor(descriptor))
				{
					var info = new DeviceInfo(device, descriptor);
					if (DeviceCondition?.Invoke(info) == false)
						continue;
					if (!Devices.ContainsKey(info.DeviceId))
					{
						Devices.AddOrUpdate(device.DevicePath, info, (path, oldDeviceInfo) => info);
						Added?.Invoke(info);
					}
				}
			}

			// Removal compares against the filtered scan, so an entry is dropped once its path no
			// longer appears among the matching HID devices.
			foreach (var pair in Devices.Where(x => !devices.Any(y => y.DevicePath == x.Key)))
			{
				Devices.TryRemove(pair.Key, out var removeItem);
				Removed?.Invoke(removeItem);
			}

			// ToList takes a snapshot because XInputPaths is changed inside the loop, and
			// enumerating it directly would throw InvalidOperationException.
			foreach (var path in XInputPaths.Where(x => !devices.Any(y => y.DevicePath == x)).ToList())
			{
				XInputPaths.Remove(path);
				XInputDeviceRemoved?.Invoke(path);
			}
		}

		private bool IsGamepadDescriptor(ReportDescriptor descriptor)
		{
			return descriptor.OutputReports.Any(x => x.ReportID == GamepadOutputReportId);
		}

		/// <summary>
		/// A descriptor qualifies if any of its output reports uses the vendor command report id.
		/// </summary>
		private bool IsVendorSpecificDescriptor(ReportDescriptor descriptor)
		{
			return descriptor.OutputReports.Any(x => x.ReportID == VendorSpecificOutputReportId);
		}
	}
}
