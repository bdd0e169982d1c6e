namespace HostDiscoveryUtilityCLIWrapper
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.Versioning;
    using global::System.Security;
    using global::System.Security.Permissions;
    using global::System.Text;
    using global::System.Threading;

    public class HostDiscoveredEventArgs : EventArgs
    {
        private string _hostIP;
        private string _friendlyName;
        private string _modelName;
        
        /// <summary>
        /// Parameterized constructor to set discovered Host IP Address.
        /// </summary>
        public HostDiscoveredEventArgs(string hostIP, string friendlyName, string modelName)
        {
            HostIP = hostIP;
            FriendlyName = friendlyName;
            ModelName = modelName;
        }
        
        public HostDiscoveredEventArgs()
        {
            HostIP = "LOCALHOST";
            FriendlyName = "LOCAL-HOST";
            ModelName = "PC-ATX";
        }
        
        /// <summary>
        /// "return value containing the discovered Host IP Address."
        /// </summary>
        public string HostIP {
            get => this._hostIP;
            set => this._hostIP = value;
        }
        
        /// <summary>
        /// "return value containing discovered Display Friendly Name."
        /// </summary>
        public string FriendlyName {
            get => this._friendlyName;
            set => this._friendlyName = value;
        }
        
        /// <summary>
        /// "return value containing discovered Display Model Name."
        /// </summary>
        public string ModelName {
            get => this._modelName;
            set => this._modelName = value;
        }
    }
}
