/*
 * Hosts the main window: it exits without a connected device, binds an EntryViewModel, shows the
 * Update page, and resizes itself from the primary screen whenever its size changes. The view
 * model is disposed on unload.
 */
using TELBELIO.CalleRen.Core.Architecture;
using TELBELIO.CalleRen.Core.Architecture.Logs;
using TELBELIO.CalleRen.Core.Services;
using PelreRo.ViewModels;
using System.Reflection;
using System.Windows;

namespace PelreRo.Views
{
    /// <summary>
    /// Entry.xaml 的交互逻辑
    /// </summary>
    public partial class Entry : Window
    {
        private const int DefaultScreenWidth = 1920;
        private const int DefaultScreenHeight = 1080;
        private const int DefaultAppWindowWidth = 1020;
        private const int DefaultAppWindowHeight = 605;
        private const double DefaultScreenRatio = (double)DefaultScreenHeight / DefaultScreenWidth;
        /// <summary>
        /// Scales the default 1020x605 window against a 1920-wide screen; for example, 2880
        /// physical pixels reported as 1920 device-independent units gives cdpi 1.5, Width
        /// 1020·1.5/1.5 = 1020 and Height 605·1920/1920 = 605.
        /// </summary>
        private void SizeChange()
        {
            double screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double systemWidth = SystemParameters.PrimaryScreenWidth;
            double cdpi = screenWidth / systemWidth;
            this.Width = DefaultAppWindowWidth * (screenWidth / DefaultScreenWidth) / cdpi;
            this.Height = DefaultAppWindowHeight * (systemWidth / DefaultScreenWidth);
        }

        EntryViewModel ViewModel { get; set; }

        public Entry()
        {
            InitializeComponent();

            // Without device info the process ends here; Environment.Exit terminates immediately,
            // so nothing below runs and no view model is created.
            if (AppServices.Instance.DeviceProxyService.DeviceInfo is null)
            {
                MessageBox.Show("There is no PELRAVEL GamePad device connected.");
                Application.Current.Shutdown();
                System.Environment.Exit(0);
                return;
            }

            Title = Assembly.GetExecutingAssembly().GetName().Name;
            
            ViewModel = new EntryViewModel();
            DataContext = ViewModel;

            Unloaded += Entry_Unloaded;
            if (AppServices.Instance.IsVerySilentInstall)
            {
                this.ShowInTaskbar = false;
            }
            // Navigate does nothing during a device update, in which case the frame keeps the
            // Update page the view model's constructor already set.
            ViewModel.Navigate("Update");

            SizeChange();
        }

        private void Entry_Unloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Dispose();
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Every resize recomputes the same screen-derived size, so the window returns to it.
        /// </summary>
        private void window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SizeChange();
        }

        /// <summary>
        /// 边框内部左键按下拖动窗口
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
