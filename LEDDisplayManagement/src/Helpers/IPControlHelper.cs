/*
 * Holds a device address as bindable text plus four IPv4 octets that mirror each other. Setting
 * the text parses it into the octets in IPv4 mode, and each changed octet rebuilds the text. An
 * IPv6 flag, or text that reads as IPv6, skips the parsing and makes "::" the reset value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace LEDDisplayManagement.Helpers
{
    public class IPControlHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        private bool isIPAddressEnabled = true;
        public bool IsIPAddressEnabled
        {
            get => isIPAddressEnabled;
            set
            {
                isIPAddressEnabled = value;
                NotifyPropertyChanged("IsIPAddressEnabled");
            }
        }

        private bool isIPv6;
        public bool IsIPv6
        {
            // Reports IPv6 when the flag is set or when the current text is judged IPv6, so IPv6
            // text is treated as IPv6 even with the flag off.
            get
            {
                // checking for both the conditions: the IPv6 setting and the ip address itself
                if (isIPv6)
                    return true;
                // In case IP v6 config is not set, need to check ip address itself,
                // whether it is ipv6
                if (CommonHelper.GetIPType(IPAddress) == AddressFamily.InterNetworkV6)
                    return true;
                return false;
            }
            // Switching mode discards the old address by resetting it through the IPAddress
            // setter, which in IPv4 mode also zeroes the octets.
            set
            {
                isIPv6 = value;
                IPAddress = isIPv6 ? "::" : "0.0.0.0";
                NotifyPropertyChanged("IsIPv6");
                NotifyPropertyChanged("IPAddress");
            }
        }

        private readonly byte[] m_IPAddress = new byte[4] { 0, 0, 0, 0 };

        private string ipAddress = string.Empty;
        public string IPAddress
        {
            get => ipAddress;
            set
            {
                try
                {
                    ipAddress = value.Trim();

                    if (!IsIPv6)
                    {
                        //split ip
                        string[] octets = value.Split('.');
                        if (octets.Length == 4)
                        {
                            //split length==4

                            //dont process blank values
                            //attempt to do Octect assignment
                            if (octets.All(x => x.Length > 0))
                            {
                                byte[] parsed = octets.Select(x => Convert.ToByte(x, CultureInfo.InvariantCulture)).ToArray();
                                Octet1 = parsed[0];
                                Octet2 = parsed[1];
                                Octet3 = parsed[2];
                                Octet4 = parsed[3];
                            }
                        }
                    }
                }
                catch (Exception)
                { }

                NotifyPropertyChanged("IPAddress");
            }
        }

        public string ActualIPOrZeroIPIfDefault
        {
            get
            {
                if (!IsIPv6 && Octet4 == 0) return "0.0.0.0";
                if (IsIPv6 && IPAddress.Equals("::")) return "0.0.0.0";
                return IPAddress;
            }
        }
        public string DefaultGatewayZeroIP => IsIPv6 ? "::" : Octet1 + "." + Octet2 + "." + Octet3 + ".0";

        public int Octet1
        {
            get => m_IPAddress[0];
            // Compares after the cast to byte, so an unchanged octet neither rebuilds the text nor
            // raises notifications.
            set
            {
                if (m_IPAddress[0] != (byte)value)
                {
                    m_IPAddress[0] = (byte)value;
                    updateIPAddressFromOctets();
                    NotifyPropertyChanged("Octet1");
                    NotifyPropertyChanged("IPAddress");
                }
            }
        }

        public int Octet2
        {
            get => m_IPAddress[1];
            set
            {
                if (m_IPAddress[1] != (byte)value)
                {
                    m_IPAddress[1] = (byte)value;
                    updateIPAddressFromOctets();
                    NotifyPropertyChanged("Octet2");
                    NotifyPropertyChanged("IPAddress");
                }
            }
        }

        public int Octet3
        {
            get => m_IPAddress[2];
            set
            {
                if (m_IPAddress[2] != (byte)value)
                {
                    m_IPAddress[2] = (byte)value;
                    updateIPAddressFromOctets();
                    NotifyPropertyChanged("Octet3");
                    NotifyPropertyChanged("IPAddress");
                }
            }
        }

        public int Octet4
        {
            get => m_IPAddress[3];
            set
            {
                if (m_IPAddress[3] != (byte)value)
                {
                    m_IPAddress[3] = (byte)value;
                    updateIPAddressFromOctets();
                    NotifyPropertyChanged("Octet4");
                    NotifyPropertyChanged("IPAddress");
                }
            }
        }

        /// <summary>
        /// Writes the field rather than the IPAddress setter, which avoids re-parsing. The octet
        /// setters raise the notification.
        /// </summary>
        private void updateIPAddressFromOctets()
        {
            ipAddress = Octet1 + "." + Octet2 + "." + Octet3 + "." + Octet4;
        }

        /// <summary>
        /// Goes through the IPAddress setter, so the octets are zeroed in IPv4 mode.
        /// </summary>
        public void ResetIP()
        {
            IPAddress = IsIPv6 ? "::" : "0.0.0.0";
        }
        /// <summary>
        /// Sets only the flag, with no reset or notification, unlike the IsIPv6 setter.
        /// </summary>
        public void SetIPType(bool isIPv6)
        {
            this.isIPv6 = isIPv6;
        }
    }
}
