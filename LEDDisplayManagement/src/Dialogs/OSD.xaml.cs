/*
 * Shows and applies on-screen display settings through a fresh OSDVM created for each dialog;
 * Loaded reads the current values, and Apply writes them and closes the window.
 */
using System.Windows;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for OSD.xaml
    /// </summary>
    public partial class OSD : BasePopupWindow
    {
        public OSD()
        {
            InitializeComponent();
            ApplicationVM.Instance.OSDVM = null;
            ApplicationVM.Instance.OSDVM = new OSDVM();
            this.DataContext = ApplicationVM.Instance.OSDVM;
            this.Loaded += osd_Loaded;
        }

#region Method
        public void osd_Loaded(object sender, RoutedEventArgs e)
        {
            // For the T65 send box the message row is collapsed and the window shrinks by that
            // row's height, so a 40-pixel row makes the window 40 pixels shorter.
            if (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT65)
            {
                this.Height -= int.Parse(gridRowDSMessage.Height.ToString());
                gridRowDSMessage.Height = new GridLength(0);
            }
            ApplicationVM.Instance.OSDVM.ReadOSD();
        }
#endregion

#region UI Event
        private void button_Apply_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.OSDVM.ApplyOSD();
            Close();
        }
#endregion
    }
}
