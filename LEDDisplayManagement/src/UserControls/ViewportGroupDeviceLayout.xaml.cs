using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportGroupDeviceLayout.xaml
    /// </summary>
    public partial class ViewportGroupDeviceLayout : UserControl
    {
        public ViewportGroupDeviceLayout()
        {
            InitializeComponent();
        }

        // Triggered on control move begin
        private void indLED_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {       
        }

        // Triggered during control movement
        private void indLED_MouseMove(object sender, MouseEventArgs e)
        {     
        }

        // Triggered on control move end
        private void indLED_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
