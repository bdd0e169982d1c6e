/*
 * One dialog exports or imports a device's settings, and the constructor used picks the mode:
 * without a file path it exports, with one it imports from that path. Both constructors set the
 * title and OK text and hand the device to a view model owned by the window. Both leave LoadData,
 * with the mode, until Loaded. The checkbox handlers edit the view model's SelectedSettings and
 * AvailableSettings arrays, indexed by ImportExportSettingsType cast to int, then call NotifyUI.
 * The scroll viewer handlers drag the content vertically.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportExportSBoxSetting.xaml
    /// </summary>
    public partial class ImportExportSBoxSetting : BasePopupWindow
    {
        ImportExportSBoxSettingVM importExportSBoxSettingVM = new ImportExportSBoxSettingVM();
        /// <summary>
        /// True for export, false for import. Only the constructor sets it, and both LoadData and
        /// the OK handler read it.
        /// </summary>
        bool exportDialog;
        bool mouseLeftButtonDown = false;
        Point mouseLeftButtonDownPoint;
        double vOffset = 1;

        public ImportExportSBoxSetting(DeviceInfo deviceInfoSBox)
        {
            InitializeComponent();
            exportDialog = true;
            this.DataContext = importExportSBoxSettingVM;
            Title = LanguageHelper.GetString(1261);
            btnOk.Content = LanguageHelper.GetString(1261);
            importExportSBoxSettingVM.CurrentSBox = deviceInfoSBox;
            this.Loaded += new RoutedEventHandler(ImportExportSBox_Loaded);
        }

        public ImportExportSBoxSetting(DeviceInfo deviceInfoSBox, string importFilePath)
        {
            InitializeComponent();
            exportDialog = false;
            this.DataContext = importExportSBoxSettingVM;
            Title = LanguageHelper.GetString(1257);
            btnOk.Content = LanguageHelper.GetString(1257);
            importExportSBoxSettingVM.CurrentSBox = deviceInfoSBox;
            // Only the import constructor sets ImportFilePath.
            importExportSBoxSettingVM.ImportFilePath = importFilePath;
            this.Loaded += new RoutedEventHandler(ImportExportSBox_Loaded);
        }

        void ImportExportSBox_Loaded(object sender, RoutedEventArgs e)
        {
            importExportSBoxSettingVM.LoadData(exportDialog);
        }

        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The window closes first, so the dialog is no longer shown while the export or import
            // runs.
            this.Close();
            if (exportDialog)
            {
                importExportSBoxSettingVM.ExportSettingsData();
            }
            else
            {
                importExportSBoxSettingVM.ImportSettingsData();
            }
        }

        private void Connection_Checked(object sender, RoutedEventArgs e)
        {
            importExportSBoxSettingVM.SelectedSettings[(int)ImportExportSettingsType.Connection] = true;
            // With no sub-devices, CabinetID follows Connection. Checking Connection makes
            // CabinetID both available and selected, and unchecking makes it neither. When
            // sub-devices exist, CabinetID is left unchanged.
            if (importExportSBoxSettingVM.CurrentSBox.SubDevices.Count == 0)
            {
                importExportSBoxSettingVM.SelectedSettings[(int)ImportExportSettingsType.CabinetID] = importExportSBoxSettingVM.AvailableSettings[(int)ImportExportSettingsType.CabinetID] = true;
            }
            importExportSBoxSettingVM.NotifyUI();
        }

        private void Connection_Unchecked(object sender, RoutedEventArgs e)
        {
            importExportSBoxSettingVM.SelectedSettings[(int)ImportExportSettingsType.Connection] = false;
            if (importExportSBoxSettingVM.CurrentSBox.SubDevices.Count == 0)
            {
                importExportSBoxSettingVM.SelectedSettings[(int)ImportExportSettingsType.CabinetID] = importExportSBoxSettingVM.AvailableSettings[(int)ImportExportSettingsType.CabinetID] = false;
            }
            importExportSBoxSettingVM.NotifyUI();
        }

        /// <summary>
        /// Unlike the Connection handlers, this changes no arrays and only asks the view model to
        /// refresh.
        /// </summary>
        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            importExportSBoxSettingVM.NotifyUI();
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                if ((mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y) != 0)
                {
                    // Same drag formula. For example, a press at Y 120 with offset 0, then a move
                    // to Y 80, scrolls to 40, and moving back down scrolls back. Moves over a
                    // Thumb are left to the scroll bar.
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDown = false;
        }
    }
}
