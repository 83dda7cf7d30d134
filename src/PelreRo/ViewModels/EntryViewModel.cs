/*
 * Backs the Entry window: it mirrors connection, XInput detection, profile loading, gamepad mode
 * and M-key function from the AppServices singleton and its DeviceProxyService into bindable
 * properties, and exposes commands for saving, switching mode and choosing the settings page shown
 * in the frame. The constructor seeds state from the proxy's current DeviceState and subscribes to
 * two events, after which changes arrive through Executor.Invoke callbacks. Dispose must be called
 * to remove those subscriptions, since both event sources are reached through the long-lived
 * singleton.
 */
using TELBELIO.CalleRen.Core.Architecture.Basic;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Models;
using TELBELIO.CalleRen.Core.Models.CommandModels;
using TELBELIO.CalleRen.Core.Services;
using System;
using System.Windows.Input;

namespace PelreRo.ViewModels
{
    /// <summary>
    /// Entry视图的ViewModel
    /// </summary>
    public class EntryViewModel : BaseModel, IDisposable
    {
        /// <summary>
        /// Looked up through the singleton on every access, so handlers and commands use whichever
        /// service AppServices holds at that moment.
        /// </summary>
        private DeviceProxyService Proxy => AppServices.Instance.DeviceProxyService;

        /// <summary>
        /// 判断服务是否已连接
        /// </summary>
        public bool IsConnected => AppServices.Instance.IsConnected;

        /// <summary>
        /// 判断 XInput 设备是否连接
        /// </summary>
        public bool IsXInputDetected => AppServices.Instance.IsXInputDetected;

        // 设备Updating/Downloading的时候显示遮罩
        private bool isLoading;

        /// <summary>
        /// 判断设备是否为加载状态
        /// </summary>
        public bool IsLoading
        {
            get => isLoading;
            set { SetProperty(ref isLoading, value); }
        }

        /// <summary>
        /// 当前GamepadMode
        /// </summary>
        private GamepadMode currentMode;
        public GamepadMode CurrentMode
        {
            get => currentMode;
            set => SetProperty(ref currentMode, value);
        }

        /// <summary>
        /// 当前MKeysFunctions
        /// </summary>
        private MKeysFunction mKeysFunction;
        public MKeysFunction MKeysFunction
        {
            get => mKeysFunction;
            set => SetProperty(ref mKeysFunction, value);
        }
        /// <summary>
        /// Save命令，存储当前状态
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// Navigate命令，切换子页面
        /// </summary>
        public ICommand NavigateCommand { get; }

        /// <summary>
        /// PS4模式
        /// </summary>
        public ICommand GotoPS4ModeCommand { get; }

        public ICommand GoToXInputModeCommand { get; }

        private Uri frameSource;

        /// <summary>
        /// Frame中显示的内容的URI
        /// </summary>
        public Uri FrameSource
        {
            get => frameSource;
            set
            {
                SetProperty(ref frameSource, value);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public EntryViewModel()
        {
            // AppServices raises change notifications under its own property names; the handler
            // re-raises the matching ones here so bindings and command states follow.
            AppServices.Instance.PropertyChanged += Instance_PropertyChanged;

            // These CanExecute predicates are only re-queried when Instance_PropertyChanged calls
            // NotifyCanExecuteChanged, so Save stays disabled while disconnected and the PS4
            // command while no XInput device is detected.
            SaveCommand = new RelayCommand(Save, () => IsConnected);
            GotoPS4ModeCommand = new RelayCommand(GotoPS4Mode, () => IsXInputDetected);
            NavigateCommand = new RelayCommand(Navigate);
            GoToXInputModeCommand = new RelayCommand(GoToXInputMode);
            // Start on the Update page; Entry also navigates there right after construction.
            FrameSource = new Uri("Settings/Update.xaml", UriKind.Relative);

            // Mode and M-key function start from the proxy's current DeviceState snapshot and are
            // then kept in step by this event.
            Proxy.OnGamepadModeUpdated += DeviceProxyService_OnGamepadModeUpdated;
            // 这里CurrentMode改写
            CurrentMode = Proxy.DeviceState.GamepadMode;
            MKeysFunction = Proxy.DeviceState.MKeysFunction;
            // 设备状态
            IsLoading = AppServices.Instance.IsProfileLoading;
        }

        /// <summary>
        /// Copies both values from the pushed DeviceState, going through Executor.Invoke like the
        /// other handlers.
        /// </summary>
        private void DeviceProxyService_OnGamepadModeUpdated(DeviceState deviceState)
        {
            Executor.Invoke(() =>
            {
                CurrentMode = deviceState.GamepadMode;
                MKeysFunction = deviceState.MKeysFunction;
            });
        }

        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // nameof yields the plain property name, which matches AppServices' own
                // IsConnected and IsXInputDetected, so the pass-through property names double as
                // the event keys.
                case nameof(IsConnected):
                    Executor.Invoke(() =>
                    {
                        RaisePropertyChanged(nameof(IsConnected));
                        (SaveCommand as RelayCommand).NotifyCanExecuteChanged();
                        // On disconnect the mode is forced to Offline; on reconnect it stays
                        // Offline until OnGamepadModeUpdated delivers a new state.
                        if (!AppServices.Instance.IsConnected)
                        {
                            CurrentMode = GamepadMode.Offline;
                            return;
                        }
                    });
                    break;
                case nameof(IsXInputDetected):
                    Executor.Invoke(() =>
                    {
                        RaisePropertyChanged(nameof(IsXInputDetected));
                        (GotoPS4ModeCommand as RelayCommand).NotifyCanExecuteChanged();
                    });
                    break;
                // Copied rather than passed through, because IsLoading is a settable property with
                // its own backing field.
                case nameof(AppServices.IsProfileLoading):
                    Executor.Invoke(() =>
                    {
                        IsLoading = AppServices.Instance.IsProfileLoading;
                    });
                    break;
            }
        }

        /// <summary>
        /// 导航命令
        /// </summary>
        /// <param name="pageName"></param>
        public void Navigate(object pageName)
        {
            // Page changes are ignored while DeviceUpdateService reports an update in progress, so
            // the frame keeps its current page during a device update.
            if (DeviceUpdateService.Instance.IsDeviceUpdating)
            {
                return;
            }
            // pageName is formatted into a relative page path, for example "Update" gives
            // Settings/Update.xaml; no check is made that the page exists.
            FrameSource = new Uri($"Settings/{pageName}.xaml", UriKind.Relative);
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        public void Save()
        {
            AppServices.Instance.Save();
        }

        /// <summary>
        /// 切换至XInput模式
        /// </summary>
        public void GoToXInputMode()
        {
            Proxy.GoToXInputMode();
        }

        /// <summary>
        /// 切换至PS4模式
        /// </summary>
        public void GotoPS4Mode()
        {
            XInputListener.Instance.TryToSetVibration();
            Logger.Info(null);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Detaching both handlers lets the singleton and proxy stop referencing this instance;
            // Entry calls this from its Unloaded handler.
            AppServices.Instance.PropertyChanged -= Instance_PropertyChanged;
            Proxy.OnGamepadModeUpdated -= DeviceProxyService_OnGamepadModeUpdated;
        }
    }
}
