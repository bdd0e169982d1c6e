/*
 * Code-behind of a popup window for viewing and editing FPGA settings, where one view model holds
 * the data and does the loading, import, export and applying. Once the window has loaded, it hides
 * the rows that do not apply to the current cabinet's device type and then reads the settings.
 * Text boxes accept only hex digits and pass an edited value to the view model when they lose
 * focus, keyed by the box's Tag. Press, move, release and leave handlers share three fields so the
 * content can be scrolled by dragging.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// FPGASettings.xaml 的交互逻辑
    /// </summary>
    public partial class FPGASettings : BasePopupWindow
    {
        /// <summary>
        /// 数据源
        /// </summary>
        private readonly FPGASettingsVM fpgaSettingsVM = new FPGASettingsVM();
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        private bool mouseLeftButtonDown = false;
        /// <summary>
        /// 鼠标左键按下的坐标
        /// </summary>
        private Point mouseLeftButtonDownPoint = new Point();
        /// <summary>
        /// Vertical offset captured at the press; a drag adds the pointer's movement to it. Its
        /// initial value is never used for scrolling, because the move handler acts only after a
        /// press has overwritten it.
        /// </summary>
        private double vOffset = 1;
        
        /// <summary>
        /// 构造方法
        /// </summary>
        public FPGASettings()
        {
            InitializeComponent();
            // Set after InitializeComponent so the bindings resolve against the same view model
            // that the handlers below call.
            DataContext = fpgaSettingsVM;
            // Visibility and the first read of settings wait for Loaded; the constructor itself
            // reads nothing.
            Loaded += new RoutedEventHandler(ledPictureSize_Loaded);
        }

        /// <summary>
        /// The two device checks are independent: the three listed types lose the driver expander,
        /// and separately every type hides either the three discharge rows (IWA, IFA) or the four
        /// 50Hz rows (all others). Visibility is set before the settings are read.
        /// </summary>
        private void ledPictureSize_Loaded(object sender, RoutedEventArgs e)
        {
            //如果显示屏模组是MPF MPFE、MSF或MTF - 2014-9-2
            if (DeviceInfoHelper.CurrentCabinet.DeviceType == DeviceType.eCabinetMPF_MPFE || DeviceInfoHelper.CurrentCabinet.DeviceType == DeviceType.eCabinetMSF || DeviceInfoHelper.CurrentCabinet.DeviceType == DeviceType.eCabinetMTF)
            {
                expanderDriverGen.Visibility = Visibility.Collapsed;
            }
            //如果是IWA IFA 放电时间不显示 - 2020-12-21
            if (DeviceInfoHelper.CurrentCabinet.DeviceType == DeviceType.eCabinetIWA || DeviceInfoHelper.CurrentCabinet.DeviceType == DeviceType.eCabinetIFA)
            {
                dpDischargeT1.Visibility = Visibility.Collapsed;
                dpDischargeT2.Visibility = Visibility.Collapsed;
                dpDischargeT3.Visibility = Visibility.Collapsed;
            }
            else
            {
                dpSubPeriodNum50Hz.Visibility = Visibility.Collapsed;
                dpScanLineDuty50Hz.Visibility = Visibility.Collapsed;
                dpDeadTime50Hz.Visibility = Visibility.Collapsed;
                dpPWMGain50Hz.Visibility = Visibility.Collapsed;
            }
            //2018.01.23 点开该窗口直接读取显示屏当前模组的FPGA配置参数
            fpgaSettingsVM.LoadFPGASettingsData();
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Import_Click(object sender, RoutedEventArgs e)
        {
            fpgaSettingsVM.ImportFPGASettingsData();
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Export_Click(object sender, RoutedEventArgs e)
        {
            fpgaSettingsVM.ExportFPGASettingsData();
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Passes true; the button that applies to all modules makes the same call with false.
            fpgaSettingsVM.ApplyFPGASettingsData(true);
        }
        /// <summary>
        /// 应用设置到所有模组
        /// </summary>
        private void button_ApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            fpgaSettingsVM.ApplyFPGASettingsData(false);
        }
        /// <summary>
        /// 验证输入的是否是十六进制字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches exactly one hex digit, so an input event with any other
            // character, or with more than one character, is rejected as a whole by marking it
            // handled.
            if (!Regex.IsMatch(e.Text, "^[abcdefABCDEF0-9]$"))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 全选文本
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Selecting the whole value lets typing replace it rather than insert into it.
                textBox.SelectAll();
            }
        }
        /// <summary>
        /// 失去焦点时更改了数值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (!string.IsNullOrEmpty(textBox.Text))
                {
                    // Empty text is ignored and keeps the stored value. Text made only of zeros,
                    // such as "000", is stored directly as 0; other text is passed on as text.
                    // Both paths parse Tag as the value's index, so each such box needs a numeric
                    // Tag or int.Parse throws.
                    if (textBox.Text.All(x => x == '0'))
                    {
                        fpgaSettingsVM.SetCustomValue(int.Parse(textBox.Tag.ToString()), 0);
                    }
                    else
                    {
                        fpgaSettingsVM.LoadFPGASettingsCustomData(textBox.Text, int.Parse(textBox.Tag.ToString()));
                    }
                }
            }
        }
        /// <summary>
        /// 左键按下
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //在ScrollViewer中获取鼠标左键按下时的坐标
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            //在ScrollViewer中获取当前拖动条的偏移量
            vOffset = scrollViewer.VerticalOffset;
            //把ScrollViewer的鼠标左键按下状态设置为true
            mouseLeftButtonDown = true;
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            //如果左键按下标志mouseLeftButtonDown为真，并且按下ScrollViewer时鼠标不在滚动条上
            if (mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                //如果按下鼠标左键时鼠标所在的坐标与此时鼠标的坐标不一样有偏移时
                if (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y != 0)
                {
                    // Example: a press at Y=200 with offset 50 and the pointer now at Y=150 gives
                    // 50 + (200 - 150) = 100, so the content follows the pointer upward. Moves
                    // that start on a scroll bar Thumb are skipped so they do not fight the bar's
                    // own dragging.
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));//滚动条纵坐标偏移到相应的量
                }
            }
        }

        /// <summary>
        /// PreviewMouseLeftButtonUp事件：ScrollViewer的鼠标左键松开
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //把ScrollViewer的鼠标左键按下状态设置为false
            mouseLeftButtonDown = false;
        }

        /// <summary>
        /// MouseLeave事件：当鼠标离开ScrollViewer之外时把ScrollViewer的鼠标左键按下状态设置为false
        /// </summary>
        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            //把ScrollViewer的鼠标左键按下状态设置为false
            mouseLeftButtonDown = false;
        }
    }
}
