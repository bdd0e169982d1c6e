/*
 * Shows diagnostics for the current SBox through the diagnostics view model held by ApplicationVM,
 * and while visible collapses the tree view's device information panel, restoring it when hidden.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for DiagnosticsInfo.xaml
    /// </summary>
    public partial class DiagnosticsInfo : UserControl
    {
        public DiagnosticsInfo()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.DiagnosticsInfoVM;
            IsVisibleChanged += DiagnosticsInfo_IsVisibleChanged;
        }

        private void DiagnosticsInfo_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue holds the new IsVisible value: true when the control is shown, false when
            // it is hidden.
            if ((bool)e.NewValue)
            {
                ApplicationVM.Instance.TreeViewVM.DeviceTabInformationViewWidth = 0;
                // The SBox is read on each show, so the view model gets the one current at that
                // moment.
                ApplicationVM.Instance.DiagnosticsInfoVM.SetCurrentSBox(DeviceInfoHelper.CurrentSBox);
            }
            else
            {
                // Sets the panel back to 310 wide, undoing the zero width set on show.
                ApplicationVM.Instance.TreeViewVM.DeviceTabInformationViewWidth = 310;
                ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUI();
            }
        }
    }
}
