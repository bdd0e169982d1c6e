/*
 * Carries one message string to NotificationEvent handlers; the only constructor requires the
 * text, and the property can replace it later.
 */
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

    public class NotificationEventArgs : EventArgs
    {
        private string _messageText;
        
        /// <summary>
        /// Parameterized constructor to notification message.
        /// </summary>
        public NotificationEventArgs(string messageText)
        {
            // Assigns through the property, so the constructor and the setter use the same
            // storage.
            MessageText = messageText;
        }
        
        /// <summary>
        /// Plain stored value with no null or empty check; any string, including null, is returned
        /// exactly as it was set.
        /// </summary>
        public string MessageText {
            get => this._messageText;
            set => this._messageText = value;
        }
    }
}
