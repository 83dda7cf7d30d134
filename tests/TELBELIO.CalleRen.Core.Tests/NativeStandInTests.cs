using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using TELBELIO.CalleRen.Core.Architecture;
using TELBELIO.CalleRen.Core.Services;
using Xunit;

namespace TELBELIO.CalleRen.Core.Tests
{
    /// <summary>
    /// The firmware update and the PS4-mode request, run on the native stand-ins of stubs/native.
    /// </summary>
    public class NativeStandInTests
    {
        /// <summary>
        /// Used both as an embedded-resource name and as a file copied into the test output folder.
        /// </summary>
        private const string UPGRADE_LIB = "JL_upgradeUtility_x86.dll";

        /// <summary>
        /// Sequential layout makes the two 16-bit fields match the order in which the native side
        /// writes the left and right motor speeds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Vibration
        {
            public ushort Left;
            public ushort Right;
        }

        [DllImport("xinput1_4.dll")]
        private static extern void StandInGetLastVibration(out Vibration vibration);

        /// <summary>
        /// POSIX mkfifo returns 0 on success and -1 on failure.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        private static extern int mkfifo(string path, uint mode);

        /// <summary>
        /// Runs an update of the current device; firmware, when given, is written only after
        /// IsDeviceUpdating has been seen true, through a FIFO that holds the upgrade library in
        /// its open until then.
        /// </summary>
        private static bool RunUpdate(string ufwPath, byte[] firmware = null)
        {
            var completed = new TaskCompletionSource<bool>();
            // TrySetResult, so a second completion event does not throw on an already finished
            // task.
            DeviceUpdateService.OnUpdateCompletedHandle handler = success => completed.TrySetResult(success);
            // Subscribed before Update so a completion raised inside the Update call is still
            // caught.
            DeviceUpdateService.Instance.OnUpdateCompleted += handler;
            try
            {
                if (firmware != null)
                    Assert.Equal(0, mkfifo(ufwPath, 0x180));
                DeviceUpdateService.Instance.Update(AppServices.Instance.CurrentDevice, ufwPath);
                if (firmware != null)
                {
                    // Still updating here, because opening a FIFO for reading blocks until a
                    // writer opens it.
                    Assert.True(DeviceUpdateService.Instance.IsDeviceUpdating);
                    // Opening the FIFO for writing releases the library's open, and the three
                    // bytes then pass through the pipe.
                    File.WriteAllBytes(ufwPath, firmware);
                }
                // Wait returns false on timeout instead of throwing, so Result below is only read
                // once the event has fired.
                Assert.True(completed.Task.Wait(5000), "timed out");
                Assert.False(DeviceUpdateService.Instance.IsDeviceUpdating);
                return completed.Task.Result;
            }
            finally
            {
                // The service instance outlives this test, so its handler must not stay attached.
                DeviceUpdateService.Instance.OnUpdateCompleted -= handler;
            }
        }

        [Fact]
        public void UpdateInstallsAFirmwareFileAndFailsOnAMissingOne()
        {
            var controller = StandIn.PlugConnected();
            var firmware = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ufw");
            try
            {
                Assert.True(RunUpdate(firmware, new byte[] { 0x55, 0xAA, 0x01 }));
                // No FIFO is made when firmware is null, so this path does not exist and the
                // update is expected to report failure.
                Assert.False(RunUpdate(firmware + ".missing"));
            }
            finally
            {
                // File.Delete removes the FIFO and does not throw when the path is absent.
                File.Delete(firmware);
                StandIn.DeviceList.Unplug(controller);
            }
        }

        [Fact]
        public void TryToSetVibrationSendsThePs4ModeRequest()
        {
            Assert.True(XInputListener.Instance.TryToSetVibration());

            StandInGetLastVibration(out var vibration);
            Assert.Equal(XInputListener.PS4_MODE_LEFT_MOTOR_SPEED, vibration.Left);
            Assert.Equal(XInputListener.PS4_MODE_RIGHT_MOTOR_SPEED, vibration.Right);
        }

        [Fact]
        public void EmbeddedResourceUtilLoadsALibraryAndLogsWhatIsNone()
        {
            // AutoLoadUpgradeUtilityLib is off, so Initialize did not look for the library.
            Assert.DoesNotContain(StandIn.StartLog, line => line.Contains(UPGRADE_LIB));
            // With false, a resource that cannot be found gives null; with true, the same lookup
            // throws FileNotFoundException.
            Assert.Null(EmbeddedResourceUtil.LoadBytesFromResource("/Assets/RefDlls/" + UPGRADE_LIB, false));
            Assert.Throws<FileNotFoundException>(() => EmbeddedResourceUtil.LoadBytesFromResource("/Assets/RefDlls/" + UPGRADE_LIB, true));

            // Writes the library from the output folder as if extracted from resources, so LoadDll
            // can then find it by name.
            EmbeddedResourceUtil.ExtractEmbeddedDlls(UPGRADE_LIB, File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, UPGRADE_LIB)));
            Assert.True(EmbeddedResourceUtil.LoadDll(UPGRADE_LIB));

            var log = StandIn.LogOf(() =>
            {
                // Four bytes are not a loadable library, so LoadDll gives false and logs the
                // failure, which LogOf captures apart from earlier log lines.
                EmbeddedResourceUtil.ExtractEmbeddedDlls("not_a_library.dll", new byte[] { 1, 2, 3, 4 });
                Assert.False(EmbeddedResourceUtil.LoadDll("not_a_library.dll"));
            });
            Assert.Contains(log, line => line.Contains("Load not_a_library.dll failed"));
        }
    }
}
