using System;
using System.IO;
using System.Linq;
using System.Threading;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Services;
using TELBELIO.CalleRen.Stubs;
using Xunit;

// AppServices, DeviceListener and DeviceList.Local are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELBELIO.CalleRen.Core.Tests
{
    /// <summary>
    /// The stand-in device list, installed before AppServices starts listening, as the program
    /// starts it.
    /// </summary>
    public static class StandIn
    {
        public static readonly StandInDeviceList DeviceList = Start();

        /// <summary>
        /// ProfileInfo bytes: extend module, audio module, then animation (count, effect, stored
        /// speed 5, brightness) and eight keyframes.
        /// </summary>
        public static readonly byte[] PROFILE = new byte[] { 1, 0, 1, 0, 30, 1, 80, 50, 0, 3, 3, 7, 5, 200 }
            .Concat(Enumerable.Range(1, 24).Select(x => (byte)x)).ToArray();

        /// <summary>
        /// What AppServices.Initialize logged.
        /// </summary>
        public static string[] StartLog;

        /// <summary>
        /// The host switches the embedded vendor library off; the tests load its stand-in by name.
        /// </summary>
        private static StandInDeviceList Start()
        {
            var list = StandInDeviceList.Install();
            AppServices.Instance.AutoLoadUpgradeUtilityLib = false;
            StartLog = LogOf(AppServices.Instance.Initialize);
            return list;
        }

        public static StandInController NewController()
        {
            var controller = new StandInController(DeviceList);
            controller.Profiles[1] = PROFILE;
            return controller;
        }

        /// <summary>
        /// Plugs a controller and waits until AppServices has its mode and profile.
        /// </summary>
        public static StandInController PlugConnected()
        {
            var controller = NewController();
            DeviceList.Plug(controller);
            WaitUntil(() => AppServices.Instance.CurrentProfile != null && !AppServices.Instance.IsProfileLoading);
            return controller;
        }

        /// <summary>
        /// Runs the action with Logger writing to a new file in a new folder, and gives back the
        /// file's lines, none when nothing was logged.
        /// </summary>
        public static string[] LogOf(Action action)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Logs", "log.txt");
            var previous = Logger.LogFilePath;
            Logger.LogFilePath = path;
            try
            {
                action();
            }
            finally
            {
                Logger.LogFilePath = previous;
            }
            return File.Exists(path) ? File.ReadAllLines(path) : Array.Empty<string>();
        }

        public static void WaitUntil(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, 5000), "timed out");
        }
    }
}
