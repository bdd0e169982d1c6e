/*
 * One S-Box to connect, as the new connection tab edits it: its address, model and PIN, and per
 * cabinet group (port) its name, addresses, path and partner port, and per group and zone (five
 * zones a group) the cabinet count and whether cabinet ids are set automatically. The lists are
 * as long as the largest model needs; CabinetGroupCountMax says how many groups the model uses.
 * ApplicationVM.NewConnection is the entry row whose address and PIN the add buttons copy.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    public class NewConnectionVM : ViewModelBase
    {
        private const int MaxCabinetGroups = 16;
        private const int ZonesPerGroup = 5;

        private string name = string.Empty;
        private string ipAddress = string.Empty;
        private string error = string.Empty;
        private bool isSelected;
        private bool isSelectAll;
        private bool existing;
        private ModelType modelType = ModelType.WithCabinetIPUHD;
        private int pathType;
        private bool igOrder;
        private bool useIGIP;
        private int igResolution;
        private int igResolutionBackup;
        private bool igResolutionHFRChanges;

        public NewConnectionVM()
        {
            UpdateData();
        }

        public string Name { get => name; set => SetProperty(ref name, value); }

        public string IPAddress
        {
            get => IPAddressHelper.IPAddress;
            set
            {
                SetProperty(ref ipAddress, value ?? string.Empty);
                IPAddressHelper.IPAddress = ipAddress;
            }
        }

        public IPControlHelper IPAddressHelper { get; } = new IPControlHelper();

        public PINHelper PINHelper { get; } = new PINHelper();

        public string Error { get => error; set => SetProperty(ref error, value ?? string.Empty); }

        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }

        public bool IsSelectAll { get => isSelectAll; set => SetProperty(ref isSelectAll, value); }

        public bool Existing { get => existing; set => SetProperty(ref existing, value); }

        public ModelType ModelType { get => modelType; set => SetProperty(ref modelType, value); }

        public string ModelTypeString
        {
            get => UIHelpers.ModelTypeDictionary.FirstOrDefault(x => x.Value == ModelType).Key ?? ModelType.ToString();
            set
            {
                if (value != null && UIHelpers.ModelTypeDictionary.ContainsKey(value))
                {
                    ModelType = UIHelpers.ModelTypeDictionary[value];
                }
            }
        }

        public int CabinetGroupCountMax => DeviceInfo.CabinetGroupCount(ModelType);

        public int PathType { get => pathType; set => SetProperty(ref pathType, value); }

        public bool IGOrder { get => igOrder; set => SetProperty(ref igOrder, value); }

        public bool UseIGIP { get => useIGIP; set => SetProperty(ref useIGIP, value); }

        public int IGResolution { get => igResolution; set => SetProperty(ref igResolution, value); }

        public int IGResolutionBackup { get => igResolutionBackup; set => SetProperty(ref igResolutionBackup, value); }

        public bool IGResolutionHFRChanges { get => igResolutionHFRChanges; set => SetProperty(ref igResolutionHFRChanges, value); }

        public List<string> Names { get; } = new List<string>();

        public List<IPControlHelper> IPAddressesCG { get; } = new List<IPControlHelper>();

        public List<IPControlHelper> IPAddressesIG { get; } = new List<IPControlHelper>();

        public List<int> PathTypeCG { get; } = new List<int>();

        public List<int> RedunPairPortIndex { get; } = new List<int>();

        public List<int> CabinetsCount { get; } = new List<int>();

        public List<bool> Automatic { get; } = new List<bool>();

        /// <summary>
        /// Whether the cabinets of the cabinet group with this address are placed automatically.
        /// </summary>
        public bool IsAutomatic(string ipAddress)
        {
            int index = IPAddressesCG.FindIndex(x => x.ActualIPOrZeroIPIfDefault == ipAddress);
            return index >= 0 && Automatic[index];
        }

        /// <summary>
        /// Empties the entry row.
        /// </summary>
        public void Clear()
        {
            Name = string.Empty;
            IPAddressHelper.ResetIP();
            PINHelper.PIN = string.Empty;
        }

        /// <summary>
        /// Sets the per group values back to the defaults of the selected model.
        /// </summary>
        public void UpdateData()
        {
            Names.Clear();
            PathTypeCG.Clear();
            RedunPairPortIndex.Clear();
            CabinetsCount.Clear();
            Automatic.Clear();
            for (int index = 0; index < MaxCabinetGroups; index++)
            {
                Names.Add("Group " + (index + 1));
                PathTypeCG.Add(PathTypeConst.FORWARD);
                RedunPairPortIndex.Add(-1);
                if (IPAddressesCG.Count <= index)
                {
                    IPAddressesCG.Add(new IPControlHelper { IPAddress = IPAddressHelper.DefaultGatewayZeroIP });
                    IPAddressesIG.Add(new IPControlHelper { IPAddress = IPAddressHelper.DefaultGatewayZeroIP });
                }

                for (int zone = 0; zone < ZonesPerGroup; zone++)
                {
                    CabinetsCount.Add(0);
                    Automatic.Add(!Existing);
                }
            }

            UpdateUI();
        }

        public void UpdateUI()
        {
            NotifyPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Refreshes the search grid's "select all" box. It is bound to IsSelectAll with Checked/Unchecked
        /// handlers that tick or untick every row, so it stays ticked until no row is selected.
        /// </summary>
        public void UpdateSelectAllStatus()
        {
            NotifyPropertyChanged("IsSelectAll");
        }
    }
}
