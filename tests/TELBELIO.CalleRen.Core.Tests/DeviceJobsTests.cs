using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TELBELIO.CalleRen.Core.HID;
using TELBELIO.CalleRen.Core.Models.CommandModels;
using TELBELIO.CalleRen.Core.Services;
using Xunit;

namespace TELBELIO.CalleRen.Core.Tests
{
    /// <summary>
    /// The jobs of the core library, run through AppServices on the stand-in controller.
    /// </summary>
    public class DeviceJobsTests
    {
        /// <summary>
        /// One shared instance for every test, so any state a test changes on it carries into later
        /// tests.
        /// </summary>
        private static AppServices App => AppServices.Instance;

        [Fact]
        public void PluggedControllerBecomesCurrentWithItsModeAndProfile()
        {
            // Records each IsProfileLoading value at the moment it changes, under a lock because
            // PropertyChanged may be raised on a service thread.
            var loading = new List<bool>();
            PropertyChangedEventHandler onChanged = (s, e) =>
            {
                if (e.PropertyName == nameof(AppServices.IsProfileLoading))
                    lock (loading) loading.Add(App.IsProfileLoading);
            };
            // Subscribed before Plug so the first switch to true is not missed.
            App.PropertyChanged += onChanged;
            var controller = StandIn.NewController();
            // Set before Plug so the mode read while connecting is already Macro, which the wait
            // below then sees in DeviceState.
            controller.MKeysFunction = MKeysFunction.Macro;

            StandIn.DeviceList.Plug(controller);
            try
            {
                // Checked right after Plug without waiting, so the current device is expected to
                // be set during Plug, while mode and profile arrive later.
                Assert.Equal(controller.DevicePath, App.CurrentDevice.DeviceId);
                Assert.Equal("1.23", App.CurrentDevice.Version);
                StandIn.WaitUntil(() => App.CurrentProfile != null && App.DeviceProxyService.DeviceState.MKeysFunction == MKeysFunction.Macro);
                StandIn.WaitUntil(() => !App.IsProfileLoading);

                Assert.Equal(GamepadMode.PS4, App.DeviceProxyService.DeviceState.GamepadMode);
                // Exactly one rise and one fall: the profile was loaded once, not reloaded.
                Assert.Equal(new[] { true, false }, loading);
                Assert.False(App.CurrentDevice.IsLoadingProfile);
                // 30 and 80 are the fifth and seventh bytes of StandIn.PROFILE, and 7 is its
                // effect byte; Speed reads 15 from a stored 5, as RulesTests works out.
                Assert.Equal(30, App.CurrentProfile.ExtendModule.StandbyTime);
                Assert.Equal(80, App.CurrentProfile.AudioModule.Volume);
                Assert.Equal(7, App.CurrentProfile.AnimationInfo.EffectNum);
                Assert.Equal(15, App.CurrentProfile.AnimationInfo.Speed);
                // The profile read from the controller serializes back to the very bytes it was
                // given.
                Assert.Equal(StandIn.PROFILE, App.CurrentProfile.Serialize());
            }
            finally
            {
                App.PropertyChanged -= onChanged;
                StandIn.DeviceList.Unplug(controller);
            }
        }

        [Fact]
        public void UnpluggingResetsModeAndClearsCurrentDevice()
        {
            var controller = StandIn.PlugConnected();
            // Waiting for PS4 first makes the later Offline assert show a change made by the
            // unplug, not a mode never set.
            StandIn.WaitUntil(() => App.DeviceProxyService.DeviceState.GamepadMode == GamepadMode.PS4);

            StandIn.DeviceList.Unplug(controller);

            // Asserted without waiting, so removal is expected to be handled before Unplug
            // returns.
            Assert.Null(App.CurrentDevice);
            Assert.False(App.IsConnected);
            Assert.Equal(GamepadMode.Offline, App.DeviceProxyService.DeviceState.GamepadMode);
        }

        [Fact]
        public void OnlyTheFirstControllerIsTrackedAndOtherRemovalsAreIgnored()
        {
            var first = StandIn.PlugConnected();
            var second = StandIn.NewController();
            try
            {
                // A second controller arriving while one is current does not replace it.
                StandIn.DeviceList.Plug(second);
                Assert.Equal(first.DevicePath, App.CurrentDevice.DeviceId);

                // Removing a controller that is not current leaves the current one in place.
                StandIn.DeviceList.Unplug(second);
                Assert.Equal(first.DevicePath, App.CurrentDevice.DeviceId);
            }
            finally
            {
                StandIn.DeviceList.Unplug(first);
            }
        }

        [Fact]
        public void GoToXInputModeMakesTheControllerLeave()
        {
            var controller = StandIn.PlugConnected();

            // No Unplug follows: the controller is expected to switch its own mode and leave the
            // list, which clears the current device.
            App.DeviceProxyService.GoToXInputMode();

            StandIn.WaitUntil(() => App.CurrentDevice == null);
            Assert.Equal(GamepadMode.XInput, controller.Mode);
        }

        [Fact]
        public void GamepadReportRaisesKeyChanged()
        {
            var controller = StandIn.PlugConnected();
            var changes = new List<(string, double, double)>();
            // Attached to the device object, so it only hears reports from this controller.
            App.CurrentDevice.KeyChanged += (device, key, oldValue, newValue) =>
            {
                lock (changes) changes.Add((key, oldValue, newValue));
            };
            try
            {
                // The first report sets all 16 buttons; only Button3 changes in the second.
                controller.FeedInputReport(0x01, 0x00, 0x00);
                controller.FeedInputReport(0x01, 0b0000_0100, 0x00);
                // 16 changes from the first report plus one from the second make 17; waiting on at
                // least 17 and then asserting exactly 17 catches any extra events.
                StandIn.WaitUntil(() => { lock (changes) return changes.Count >= 17; });

                Assert.Equal(17, changes.Count);
                // Bit 2 of the first button byte is expected to report as Button3 going from 0 to
                // 1.
                Assert.Equal(("Button3", 0d, 1d), changes[16]);
            }
            finally
            {
                StandIn.DeviceList.Unplug(controller);
            }
        }

        [Fact]
        public void PushedPacketsReachTheDeviceInOrder()
        {
            var controller = StandIn.PlugConnected();
            try
            {
                var packets = Enumerable.Range(0x10, 3).Select(command =>
                {
                    // Each packet is a full output report, report ID in byte 0 and command byte
                    // 0x10, 0x11 or 0x12 in byte 1.
                    var packet = new byte[App.CurrentDevice.HidDevice.GetMaxOutputReportLength()];
                    packet[0] = HIDCommandDefine.REPORT_ID;
                    packet[1] = (byte)command;
                    return packet;
                }).ToList();

                // A list push followed by a single push; the expected order 0x10, 0x11, 0x12, 0x10
                // shows the single packet queued after the list and the repeat not dropped.
                App.Push(packets);
                App.Push(packets[0]);

                // Written holds every packet the controller got, so only those with a command byte
                // of 0x10 or more are counted.
                StandIn.WaitUntil(() => controller.Written.Count(x => x[1] >= 0x10) == 4);
                Assert.Equal(new byte[] { 0x10, 0x11, 0x12, 0x10 }, controller.Written.Where(x => x[1] >= 0x10).Select(x => x[1]));
            }
            finally
            {
                StandIn.DeviceList.Unplug(controller);
            }
        }

        [Fact]
        public void GetUpdatePackageWithoutHandlerThrows()
        {
            App.GetUpdatePackageHandle = null;

            Assert.Throws<InvalidOperationException>(() => App.GetUpdatePackage("1.23"));
        }
    }
}
