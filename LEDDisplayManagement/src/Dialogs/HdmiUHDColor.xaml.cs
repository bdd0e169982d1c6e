namespace LEDDisplayManagement.Dialogs
{
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;
    using LEDDisplayManagement.ViewModel;
    using System.Windows;

    /// <summary>
    /// Interaction logic for HdmiUHDColor.xaml
    /// </summary>
    public partial class HdmiUHDColor : BasePopupWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HdmiUHDColor" /> class.
        /// </summary>
        public HdmiUHDColor()
        {
            this.InitializeComponent();
            ApplicationVM.Instance.HdmiUHDColorVM = null;
            ApplicationVM.Instance.HdmiUHDColorVM = new HdmiUHDColorVM();
            this.DataContext = ApplicationVM.Instance.HdmiUHDColorVM;
            this.Loaded += this.hdmiUHDColor_Loaded;
        }

        /// <summary>
        /// Hdmis u hd color loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        public void hdmiUHDColor_Loaded(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT40)
            {
                this.Height = this.Height - int.Parse(this.gridRowDP.Height.ToString());
                this.gridRowDP.Height = new GridLength(0);
            }
            else if (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT60)
            {
                this.gridRowHDMI3.Height = new GridLength(40);
                this.gridRowHDMI4.Height = new GridLength(40);
                this.Height = this.Height + int.Parse(this.gridRowHDMI3.Height.ToString());
                this.Height = this.Height + int.Parse(this.gridRowHDMI4.Height.ToString());
            }

            ApplicationVM.Instance.HdmiUHDColorVM.ReadHDMI_UHDColor();
        }

        /// <summary>
        /// Handles the Click event of the button_Apply control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT24)
            {
                if (LEDDisplayManagement.MessageBox.LEDMessageBox.Show(LanguageHelper.GetString(1322), LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
                {
                    ApplicationVM.Instance.HdmiUHDColorVM.ApplyHDMI_UHDColor();
                    this.Close();
                }
            }
            else
            {
                ApplicationVM.Instance.HdmiUHDColorVM.ApplyHDMI_UHDColor();
                this.Close();
            }
        }
    }
}
