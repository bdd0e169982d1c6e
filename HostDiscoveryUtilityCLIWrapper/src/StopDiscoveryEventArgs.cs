namespace HostDiscoveryUtilityCLIWrapper
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;

    public class StopDiscoveryEventArgs : EventArgs
    {
        private bool _isCancelled;
        
        /// <summary>
        /// Parameterized constructor to set a Boolean value that indicates whether to cancel host discovery.
        /// </summary>
        public StopDiscoveryEventArgs([MarshalAs(UnmanagedType.U1)]bool isCancel)
        {
            IsCancelled = isCancel;
        }
        
        public StopDiscoveryEventArgs()
        {
            IsCancelled = true;
        }
        
        /// <summary>
        /// "Boolean value that indicates whether to cancel host discovery."
        /// </summary>
        public bool IsCancelled {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this._isCancelled;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this._isCancelled = value;
            }
        }
    }
}
