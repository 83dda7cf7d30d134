/*
 * Starts the WPF application. The constructor points the logger at a dated file, gives the shared
 * app services a firmware-lookup callback before initializing them, then sets up the executor with
 * the dispatcher. At startup, three process-wide exception hooks are attached, and the first
 * command-line argument picks the silent-install flags. Every hooked exception goes to the logger;
 * task and dispatcher exceptions are then marked observed or handled.
 */
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Models;
using TELBELIO.CalleRen.Core.Services;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace PelreRo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // The path is computed once, here, with the date in yyyyMMdd form under a Logs folder
            // beside the executable.
            Logger.LogFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", string.Format(@"Log-{0:yyyyMMdd}.txt", DateTime.Now));
            Logger.Info("App has been started, " + Assembly.GetExecutingAssembly().GetName().Name);
            // The callback is assigned before Initialize runs, so it is already set when
            // initialization starts.
            AppServices.Instance.GetUpdatePackageHandle = FindNewerFirmwarePackage;
            AppServices.Instance.Initialize();
            TELBELIO.CalleRen.Core.Architecture.Basic.Executor.InitializeWithDispatcher();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Hooks are attached before base.OnStartup, so exceptions raised during the rest of
            // startup are logged.
            RegisterErrorHandleEvents();
            base.OnStartup(e);
            
            string[] args = e.Args;
            // Only the first argument is checked, and only exact, case-sensitive matches count.
            // "-s" sets silent, "-vs" sets both very-silent and silent, and anything else (or no
            // arguments) clears silent but leaves IsVerySilentInstall as it was.
            if (args.Length > 0 && args[0] == "-s")
            {
                Logger.Info("App has been started, It's S mode");
                AppServices.Instance.IsSilentInstall = true;
                Logger.Info("AppServices.Instance.IsSilentInstall : , " + AppServices.Instance.IsSilentInstall.ToString());
            }
            else if (args.Length > 0 && args[0] == "-vs")
            {
                Logger.Info("App has been started, It's very S mode");
                AppServices.Instance.IsVerySilentInstall = true;
                AppServices.Instance.IsSilentInstall = true;
                Logger.Info("AppServices.Instance.IsSilentInstall : , " + AppServices.Instance.IsSilentInstall.ToString());
            }
            else
            {
                Logger.Info("App has been started, It's Not S mode");
                AppServices.Instance.IsSilentInstall = false;
                Logger.Info("AppServices.Instance.IsSilentInstall : , " + AppServices.Instance.IsSilentInstall.ToString());
            }
        }

        /// <summary>
        /// 在程序目录的 Firmware 文件夹中，查找版本高于设备版本的最新固件包（文件名为 &lt;version&gt;.ufw）
        /// </summary>
        private static FirmwarePackageInfo FindNewerFirmwarePackage(string curVersion)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Firmware");
            // A missing folder or an unparseable device version yields null, which the caller gets
            // as "no newer package".
            if (!Directory.Exists(folder) || !Version.TryParse(curVersion, out var current))
                return null;

            // Files whose name isn't a version map to null, and the lifted comparison null >
            // current is false, so they drop out. For example, with device 1.2 and files 1.1.ufw,
            // 1.3.ufw, 2.0.ufw and beta.ufw, 2.0.ufw is returned with Version "2.0" and its full
            // path.
            return Directory.GetFiles(folder, "*.ufw")
                .Select(path => (path, version: Version.TryParse(Path.GetFileNameWithoutExtension(path), out var version) ? version : null))
                .Where(x => x.version > current)
                .OrderByDescending(x => x.version)
                .Select(x => new FirmwarePackageInfo { Version = Path.GetFileNameWithoutExtension(x.path), FwPath = x.path })
                .FirstOrDefault();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Logger.Info("App exited");
            base.OnExit(e);
        }

        #region error handle

        private void RegisterErrorHandleEvents()
        {
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                var ex = e.Exception;
                if (ex != null)
                {
                    HandleException(ex);
                }
            }
            catch (Exception err)
            {
                HandleException(err);
            }
            finally
            {
                // SetObserved sits in finally, so the exception is marked observed even when
                // logging throws.
                e.SetObserved();
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject is typed as object, so a thrown value that isn't an Exception is
                // skipped without logging.
                if (e.ExceptionObject is Exception ex)
                {
                    HandleException(ex);
                }
            }
            catch (Exception err)
            {
                HandleException(err);
            }
        }

        private static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                HandleException(e.Exception);
            }
            catch (Exception err)
            {
                HandleException(err);
            }
            finally
            {
                // Handled is set in finally, so the dispatcher keeps running after any UI-thread
                // exception, even if logging fails.
                e.Handled = true;
            }
        }

        private static void HandleException(Exception e)
        {
            // All three hooks funnel here, so changing this method changes how every unhandled
            // exception is recorded.
            Logger.Error(e);
        }

        #endregion
    }
}
