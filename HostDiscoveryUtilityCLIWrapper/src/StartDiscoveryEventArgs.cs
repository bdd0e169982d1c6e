namespace HostDiscoveryUtilityCLIWrapper
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;

    public class StartDiscoveryEventArgs : EventArgs
    {
        public StartDiscoveryEventArgs()
        {
            IsStarted = false;
        }
        
        /// <summary>
        /// Parameterized constructor to set a Boolean value that indicates where to start or stop host discovery.
        /// </summary>
        public StartDiscoveryEventArgs([MarshalAs(UnmanagedType.U1)]bool isStarted)
        {
            IsStarted = isStarted;
        }
        private bool _isStarted;
        /// <summary>
        /// "Boolean value that indicates where to start or stop host discovery."
        /// </summary>
        public bool IsStarted {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this._isStarted;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this._isStarted = value;
            }
        }
    }
}
