using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Edits the dimming location of the current S-Box. OK stores it on the S-Box and in the
    /// database and ends with DialogResult true, after which the opener computes and sends the
    /// sunrise/sunset times from the latitude and longitude.
    /// </summary>
    public partial class DimmingLocation : BasePopupWindow
    {
        public DimmingLocation()
        {
            InitializeComponent();
            DeviceInfo sbox = DeviceInfoHelper.CurrentSBox;
            tbCountry.Text = sbox.DimmingLocationCountry;
            tbRegion.Text = sbox.DimmingLocationRegion;
            tbCity.Text = sbox.DimmingLocationCity;
            tbLatitude.Text = sbox.DimmingLocationLatitude;
            tbLongitude.Text = sbox.DimmingLocationLongitude;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The sunrise/sunset calculation reads these with Convert.ToDouble.
            double latitude, longitude;
            if (!double.TryParse(tbLatitude.Text, out latitude) || Math.Abs(latitude) > 90
                || !double.TryParse(tbLongitude.Text, out longitude) || Math.Abs(longitude) > 180)
            {
                LEDMessageBox.Show("Please enter a latitude between -90 and 90 and a longitude between -180 and 180.");
                return;
            }

            DeviceInfo sbox = DeviceInfoHelper.CurrentSBox;
            sbox.DimmingLocationCountry = tbCountry.Text;
            sbox.DimmingLocationRegion = tbRegion.Text;
            sbox.DimmingLocationCity = tbCity.Text;
            sbox.DimmingLocationLatitude = tbLatitude.Text;
            sbox.DimmingLocationLongitude = tbLongitude.Text;
            ApplicationVM.Instance.AddSboxDataDB(sbox);
            DialogResult = true;
        }
    }
}
