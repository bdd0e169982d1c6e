/*
 * Popup window for the firmware version check: the constructor builds the UI, binds it to a new
 * view model and has the view model load its data at once, so loading happens at construction
 * rather than on Loaded.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// FirmwareVersionCheck.xaml 的交互逻辑
    /// </summary>
    public partial class FirmwareVersionCheck : BasePopupWindow
    {
        /// <summary>
        /// 数据源
        /// </summary>
        private FirmwareVersionCheckVM firmwareVersionCheckVM = new FirmwareVersionCheckVM();
        /// <summary>
        /// 构造方法
        /// </summary>
        public FirmwareVersionCheck()
        {
            InitializeComponent();
            DataContext = firmwareVersionCheckVM;
            firmwareVersionCheckVM.LoadFirmwareVersionCheckData();
        }
    }
}
