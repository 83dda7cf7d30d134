/*
 * Drives the firmware update screen. Both update commands end in Install, which hands a .ufw path
 * to DeviceUpdateService: either the package for the current device's version or the path given as
 * the command parameter. UpdateButtonString holds a language resource key, not display text, and
 * moves from start to updating to succeeded, failed or up to date. The completion event comes back
 * through Executor before the key changes, and a silent install shuts the application down once
 * nothing is left to do. Dispose has to run, because the singleton service's event otherwise keeps
 * holding this view model.
 */
using TELBELIO.CalleRen.Core.Architecture.Basic;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Models;
using TELBELIO.CalleRen.Core.Services;
using System;
using System.Windows;
using System.Windows.Input;

namespace PelreRo.ViewModels
{
    /// <summary>
    /// Update视图的ViewModel
    /// </summary>
    public class UpdateViewModel : BaseModel, IDisposable
    {
        /// <summary>
        /// 语言资源键：按钮的各个状态
        /// </summary>
        public const string UPDATE_KEY = "Update_Start";
        public const string UPDATING_KEY = "Update_Updating";
        public const string SUCCEEDED_KEY = "Update_Succeeded";
        public const string FAILED_KEY = "Update_Failed";
        public const string UP_TO_DATE_KEY = "Update_UpToDate";

        /// <summary>
        /// Starts at UPDATE_KEY so the page shows the start label before any update runs.
        /// </summary>
        private string updateButtonString = UPDATE_KEY;

        /// <summary>
        /// 按钮文字的语言资源键，由页面查找显示文字
        /// </summary>
        public string UpdateButtonString
        {
            get => updateButtonString;
            set => SetProperty(ref updateButtonString, value);
        }

        /// <summary>
        /// 升级至 Firmware 文件夹中的最新固件
        /// </summary>
        public ICommand UpdateCommand { get; }

        /// <summary>
        /// 升级至选定的 .ufw 文件，参数为其路径
        /// </summary>
        public ICommand UpdateByUfwCommand { get; }

        /// <summary>
        /// 返回：升级程序没有上一页，因此关闭程序
        /// </summary>
        public ICommand BackCommand { get; }

        /// <summary>
        /// This is the service's volatile flag, so both update commands and Back see it change at
        /// once. A second upgrade or closing the program is refused while one runs.
        /// </summary>
        private static bool IsDeviceUpdating => DeviceUpdateService.Instance.IsDeviceUpdating;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateViewModel()
        {
            UpdateCommand = new RelayCommand(Update);
            UpdateByUfwCommand = new RelayCommand(UpdateByUfw);
            BackCommand = new RelayCommand(Back);
            DeviceUpdateService.Instance.OnUpdateCompleted += DeviceUpdateService_OnUpdateCompleted;
        }

        private void Update()
        {
            if (IsDeviceUpdating)
                return;

            // A null package is shown as up to date and, in silent mode, ends the program without
            // installing.
            var package = AppServices.Instance.GetUpdatePackage(AppServices.Instance.CurrentDevice?.Version);
            if (package == null)
            {
                UpdateButtonString = UP_TO_DATE_KEY;
                ShutdownIfSilent();
                return;
            }
            Install(package.FwPath);
        }

        private void UpdateByUfw(object ufwPath)
        {
            if (IsDeviceUpdating)
                return;

            // A parameter that is not a string throws InvalidCastException here, while a null
            // parameter passes through as a null path.
            Install((string)ufwPath);
        }

        private void Install(string ufwPath)
        {
            Logger.Info(ufwPath);
            // The key is set before the call because Update only starts a pool task and returns.
            // The label therefore reads "updating" for the whole time the library runs.
            UpdateButtonString = UPDATING_KEY;
            DeviceUpdateService.Instance.Update(AppServices.Instance.CurrentDevice, ufwPath);
        }

        private void DeviceUpdateService_OnUpdateCompleted(bool success)
        {
            // The service raises the event on its pool thread. Executor runs the lambda
            // synchronously on the UI thread, so the property change and Shutdown happen there.
            Executor.Invoke(() =>
            {
                UpdateButtonString = success ? SUCCEEDED_KEY : FAILED_KEY;
                ShutdownIfSilent();
            });
        }

        /// <summary>
        /// In -vs mode the window is hidden and nobody could close it, so a silent run ends itself.
        /// </summary>
        private static void ShutdownIfSilent()
        {
            if (AppServices.Instance.IsSilentInstall)
                Application.Current.Shutdown();
        }

        private void Back()
        {
            // Ignored while updating, so the window cannot be closed in the middle of a firmware
            // write.
            if (!IsDeviceUpdating)
                Application.Current.Shutdown();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            DeviceUpdateService.Instance.OnUpdateCompleted -= DeviceUpdateService_OnUpdateCompleted;
        }
    }
}
