// Stand-in for the controller: the machine's HID device list, holding only plugged stand-in
// controllers. Made DeviceList.Local, which DeviceListener scans.
using HidSharp;
using System.Collections.Generic;

namespace TELBELIO.CalleRen.Stubs
{
    public class StandInDeviceList : DeviceList
    {
        private readonly List<StandInController> controllers = new List<StandInController>();

        /// <summary>
        /// HidSharp sets Local only in a private setter, so reflection is the way in.
        /// </summary>
        public static StandInDeviceList Install()
        {
            var list = new StandInDeviceList();
            typeof(DeviceList).GetProperty(nameof(Local)).SetValue(null, list);
            return list;
        }

        public override bool AreDriversBeingInstalled => false;

        public override IEnumerable<Device> GetAllDevices()
        {
            lock (controllers)
            {
                return controllers.ToArray();
            }
        }

        public void Plug(StandInController controller)
        {
            lock (controllers)
            {
                controllers.Add(controller);
            }
            RaiseChanged();
        }

        /// <summary>
        /// Like pulling the cable: open streams end, then the list changes.
        /// </summary>
        public void Unplug(StandInController controller)
        {
            lock (controllers)
            {
                controllers.Remove(controller);
            }
            controller.CloseStreams();
            RaiseChanged();
        }
    }
}
