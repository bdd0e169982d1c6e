using System.Windows.Controls;

using Microsoft.Win32;

using LEDDisplayManagement.Utility;
using HostDiscoveryUtilityCLIWrapper;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationView.xaml
    /// </summary>
    public partial class InformationView : UserControl
    {
        private static bool handleEvent = true;
    }
}
