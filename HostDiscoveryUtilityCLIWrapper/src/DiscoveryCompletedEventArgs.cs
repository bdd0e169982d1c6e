namespace HostDiscoveryUtilityCLIWrapper
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;

    public class DiscoveryCompletedEventArgs : EventArgs
    {
        private bool _isCompleted;
        
        /// <summary>
        /// Parameterized constructor to set a Boolean value that indicates whether the discovery area is complete.
        /// </summary>
        public DiscoveryCompletedEventArgs([MarshalAs(UnmanagedType.U1)]bool isCompleted)
        {
            IsCompleted = isCompleted;
        }

        public DiscoveryCompletedEventArgs()
        {
            IsCompleted = true;
        }
        
        /// <summary>
        /// "Boolean value that indicates whether the discovery area is complete."
        /// </summary>
        public bool IsCompleted {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this._isCompleted;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                this._isCompleted = value;
            }
        }
    }
}
