/*
 * Holds an IPv4 address as four bytes and exposes it both as dotted text and as four separately
 * bindable octets. Writing the text splits it and sets each octet. Every octet that actually
 * changes raises its own notification plus one for IPAddress, so bindings to either form stay in
 * step.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace LEDDisplayManagement.Helpers
{
    class IPControlHelper : INotifyPropertyChanged
    {
        /// <summary> Event handler for the property change notification. </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChange(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public string IPAddress
        {
            get
            {
                return Octet1.ToString(CultureInfo.InvariantCulture) + "." +
                       Octet2.ToString(CultureInfo.InvariantCulture) + "." +
                       Octet3.ToString(CultureInfo.InvariantCulture) + "." +
                       Octet4.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                String[] octets = value.Split('.');
                Octet1 = Convert.ToByte(octets[0], CultureInfo.InvariantCulture);
                Octet2 = Convert.ToByte(octets[1], CultureInfo.InvariantCulture);
                Octet3 = Convert.ToByte(octets[2], CultureInfo.InvariantCulture);
                Octet4 = Convert.ToByte(octets[3], CultureInfo.InvariantCulture);
                // Raised even when no octet changed, in addition to the per-octet notifications.
                NotifyPropertyChange("IPAddress");
            }
        }

        public int Octet1
        {
            get { return m_IPAddress[0]; }
            set
            {
                // Only the low eight bits are kept: assigning 300 stores 44, and the comparison
                // uses the same cast, so no change is reported when 44 is already stored.
                if (m_IPAddress[0] != (byte)value)
                {
                    m_IPAddress[0] = (byte)value;
                    NotifyPropertyChange("Octet1");
                    NotifyPropertyChange("IPAddress");
                }
            }
        }
        public int Octet2
        {
            get { return m_IPAddress[1]; }
            set
            {
                if (m_IPAddress[1] != (byte)value)
                {
                    m_IPAddress[1] = (byte)value;
                    NotifyPropertyChange("Octet2");
                    NotifyPropertyChange("IPAddress");
                }
            }
        }
        public int Octet3
        {
            get { return m_IPAddress[2]; }
            set
            {
                if (m_IPAddress[2] != (byte)value)
                {
                    m_IPAddress[2] = (byte)value;
                    NotifyPropertyChange("Octet3");
                    NotifyPropertyChange("IPAddress");
                }
            }
        }
        public int Octet4
        {
            get { return m_IPAddress[3]; }
            set
            {
                if (m_IPAddress[3] != (byte)value)
                {
                    m_IPAddress[3] = (byte)value;
                    NotifyPropertyChange("Octet4");
                    NotifyPropertyChange("IPAddress");
                }
            }
        }

        /// <summary>
        /// Index 0 is the first octet of the dotted form; all four start at zero, so a new helper
        /// reads as 0.0.0.0.
        /// </summary>
        private readonly byte[] m_IPAddress = new byte[4];
    }
}
