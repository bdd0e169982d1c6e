/*
 * Code-behind for a user control that only loads its XAML-defined content and has no logic of its
 * own.
 */
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportGroupDevice.xaml
    /// </summary>
    public partial class ViewportGroupDevice : UserControl
    {
        public ViewportGroupDevice()
        {
            InitializeComponent();
        }
    }
}
