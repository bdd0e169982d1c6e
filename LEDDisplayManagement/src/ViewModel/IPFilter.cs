namespace LEDDisplayManagement.ViewModel
{
    // An address of the monitor window's log filter and whether its entries are shown.
    public class IPFilter
    {
        public IPFilter(string ipAddress, bool isSelected)
        {
            IPAddress = ipAddress;
            IsSelected = isSelected;
        }

        public string IPAddress { get; }

        public bool IsSelected { get; set; }
    }
}
