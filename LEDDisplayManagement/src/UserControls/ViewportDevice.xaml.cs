/*
 * One cabinet of the device viewport (an item of ViewportDeviceLayout): its DataContext is the
 * cabinet's DeviceInfo and tbLEDID shows its SetId, which the layout reads to swap cabinets.
 * A cabinet selected in the viewport (IsSelectedInViewPort) is highlighted.
 */
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportDevice.xaml
    /// </summary>
    public partial class ViewportDevice : UserControl
    {
        public ViewportDevice()
        {
            InitializeComponent();
        }
    }
}
