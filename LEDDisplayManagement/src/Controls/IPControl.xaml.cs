/*
 * IP address entry over the Helpers.IPControlHelper given as DataContext: four octet boxes bound to
 * Octet1..Octet4 (each checked by IPRangeValidator) in IPv4 mode, one text box bound to IPAddress
 * when IsIPv6, and the whole entry enabled by IsIPAddressEnabled.
 */
using LEDDisplayManagement.Helpers;
using System.Windows.Controls;

namespace LEDDisplayManagement.Controls
{
    /// <summary>
    /// Interaction logic for IPControl.xaml
    /// </summary>
    public partial class IPControl : UserControl
    {
        public IPControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the keyboard focus into the first box of the mode in use.
        /// </summary>
        public void SetFocus()
        {
            if ((DataContext as IPControlHelper)?.IsIPv6 == true)
            {
                tbIPv6.Focus();
            }
            else
            {
                tbOctet1.Focus();
            }
        }
    }
}
