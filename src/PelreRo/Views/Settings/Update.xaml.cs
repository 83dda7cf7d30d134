/*
 * Code-behind for the firmware update page: it localizes its resources, binds an UpdateViewModel
 * and turns the view model's UpdateButtonString, a resource key, into the text of two buttons. It
 * also lets the user pick a .ufw file for UpdateByUfwCommand, starts UpdateCommand by itself on a
 * silent install once loaded, and styles the back control on hover and press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PelreRo.ViewModels;

namespace PelreRo.Views.Settings
{
    /// <summary>
    /// Update.xaml 的交互逻辑
    /// </summary>
    public partial class Update : Page
    {
        private UpdateViewModel ViewModel { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Update()
        {
            InitializeComponent();

            // 根据消除页边距，页面子元素一律采用原始放置，即子元素的布局由父容器决定。
            this.Margin = new Thickness(0);

            // Runs before the view model is created so that TryFindResource below resolves against
            // the dictionaries for the current UI language.
            SharedData.FWLocalization.ChangeToCurrentUILanguage(this);

            // 创建并绑定ViewModel
            ViewModel = new UpdateViewModel();
            DataContext = ViewModel;

            // 页面卸载
            this.Unloaded += (s, e) => ViewModel.Dispose();

            dpback.BorderBrush = null;

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            if (TELBELIO.CalleRen.Core.Services.AppServices.Instance.IsVerySilentInstall)
            {
                // Hidden keeps the page's layout space while drawing nothing.
                Update_page.Visibility = Visibility.Hidden;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.UpdateButtonString))
            {
                var resName = ViewModel.UpdateButtonString;
                // TryFindResource returns null for a missing key, and the as cast also gives null
                // for a non-string resource, leaving both buttons empty.
                status_btn.Content = this.TryFindResource(resName) as string;
                warning_btn.Content = status_btn.Content;
            }
        }

        /// <summary>
        /// 描述信息标签鼠标按下的订阅函数
        /// </summary>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Ufw file (*.ufw)|*.ufw";
            // ShowDialog returns a nullable bool, so cancel (false) and no result (null) both stop
            // here.
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            ViewModel.UpdateByUfwCommand?.Execute(dlg.FileName);
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void Button_Minimize_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        private void Updater_Loaded(object sender, RoutedEventArgs e)
        {
            // The change handler only reacts to later updates, so the initial text is set here.
            var resName = ViewModel.UpdateButtonString;
            status_btn.Content = this.TryFindResource(resName) as string;
            warning_btn.Content = status_btn.Content;
            // 按命令行开关直接开始埋头干活儿
            if (TELBELIO.CalleRen.Core.Services.AppServices.Instance.IsSilentInstall)
            {
                // Sleeps on the UI thread for 100 ms before starting the update.
                System.Threading.Thread.Sleep(100);
                ViewModel.UpdateCommand.Execute(null);
            }
        }

        private void dpback_MouseEnter(object sender, MouseEventArgs e)
        {
            dpback.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 148, 16, 2));
        }

        private void dpback_MouseLeave(object sender, MouseEventArgs e)
        {
            dpback.BorderBrush = null;
        }

        private void dpback_MouseDown(object sender, MouseButtonEventArgs e)
        {
            dpback.Background = new SolidColorBrush(Color.FromArgb(255, 148, 16, 2));
            ViewModel.BackCommand.Execute(null);
        }
    }
}
