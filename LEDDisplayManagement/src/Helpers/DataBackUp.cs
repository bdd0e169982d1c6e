using System.Collections.Generic;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// This struct will be used for Database backup 
    /// </summary>
    public struct DataBackUp
    {
        #region Public fields
        public string Name;
        public int CabinetCount;
        public string IPAddress;
        public string IGIPAddress;
        public bool IGOrder;
        public bool IsAutoSetId;
        public List<int> listCabinetCount;

        #endregion Public fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary> 
        /// <param name="nCabinetCount"></param>
        /// <param name="strIPAddress"></param>
        /// <param name="bIGOrder"></param>
        /// <param name="bIsAutoSetID"></param>
        /// <param name="iGIPAddress"></param>
        /// <param name="name"></param>
        public DataBackUp(int nCabinetCount, string strIPAddress, bool bIGOrder, bool bIsAutoSetID, string iGIPAddress,string name )
        {
            CabinetCount = nCabinetCount;
            IPAddress = strIPAddress;
            IGOrder = bIGOrder;
            IsAutoSetId = bIsAutoSetID;
            listCabinetCount = new List<int>();
            IGIPAddress = iGIPAddress;
            Name = name;    
        }
        #endregion
    }
}
