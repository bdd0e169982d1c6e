/*
 * Turns discovery notifications into .NET events: DiscoveryStarted, DiscoveryCancelled,
 * HostDiscovered and DiscoveryCompleted each build an EventArgs object and invoke the matching
 * subscribed delegate. HostDiscovered also copies three wide strings out of a native
 * CHostInformation record into managed strings. Handlers attach through four events whose
 * accessors lock on the instance. The instance holds raw pointers to a native IHostFinder and
 * IHostDiscoveryCallback; the copy constructor and op_Assign copy those pointer values, so copies
 * share the same native objects. Disposal in either mode calls Uninitialize.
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

    public partial class ManagedHostFinder : IDisposable
    {
        /// <summary>
        /// Multicast handler lists behind the four public events; each stays null until a handler
        /// is added and returns to null once the last one is removed.
        /// </summary>
        private StartDiscoveryEvent m_startDiscoveryEvent;
        private StopDiscoveryEvent m_stopDiscoveryEvent;
        private HostDiscoveredEvent m_hostDiscoveredEvent;
        private DiscoveryCompletedEvent m_discoveryCompletedEvent;
        /// <summary>
        /// Raw native pointers; both constructors start them at null, and in this class only the
        /// copy constructor and op_Assign set them, by copying the pointer values of another
        /// instance.
        /// </summary>
        private unsafe IHostFinder* m_pHostFinder;
        private unsafe IHostDiscoveryCallback* m_pHostDiscoveryCallback;
        private string m_strFilterTextName;
        private string m_strFilterTextDesc;
        
        /// <summary>
        /// Copy constructor
        /// </summary>
        public unsafe ManagedHostFinder(ManagedHostFinder managedHostFinder)
        {
            // The pointers are cleared and then overwritten with the source's values, so this
            // instance and the source refer to the same native finder and callback; the handler
            // fields are not copied, so the new instance starts with no subscribers.
            m_pHostFinder = null;
            m_pHostDiscoveryCallback = null;
            m_pHostFinder = managedHostFinder.m_pHostFinder;
            m_pHostDiscoveryCallback = managedHostFinder.m_pHostDiscoveryCallback;
            m_strFilterTextName = managedHostFinder.m_strFilterTextName;
            m_strFilterTextDesc = managedHostFinder.m_strFilterTextDesc;
        }
        
        public unsafe ManagedHostFinder()
        {
            m_pHostFinder = null;
            m_pHostDiscoveryCallback = null;
            m_pHostDiscoveryCallback = null;
            m_pHostFinder = null;
            // Default filter texts, kept until SetSearchFilter replaces them.
            m_strFilterTextName = "[Signage]";
            m_strFilterTextDesc = "LFD";
        }
        
        /// <summary>
        /// Both release paths call Uninitialize, so Dispose(true) and Dispose(false) do the same
        /// work.
        /// </summary>
        private void ReleaseManaged()
        {
            Uninitialize();
        }
        
        private void ReleaseUnmanaged()
        {
            Uninitialize();
        }
        
        /// <summary>
        /// Counterpart of the copy constructor for assignment: it replaces the pointers and filter
        /// texts with the source's but keeps this instance's own event handlers, and this instance
        /// stops referring to whatever native objects it held before.
        /// </summary>
        [SpecialName]
        public unsafe void op_Assign(ManagedHostFinder managedHostFinder)
        {
            m_pHostFinder = managedHostFinder.m_pHostFinder;
            m_pHostDiscoveryCallback = managedHostFinder.m_pHostDiscoveryCallback;
            m_strFilterTextName = managedHostFinder.m_strFilterTextName;
            m_strFilterTextDesc = managedHostFinder.m_strFilterTextDesc;
        }
        
        /// <summary>
        /// Set the host search text to search
        /// </summary>
        public void SetSearchFilter(string FilterTextName, string FilterTextDesc)
        {
            // Both texts are stored exactly as given; null or empty values are not checked here.
            m_strFilterTextName = FilterTextName;
            m_strFilterTextDesc = FilterTextDesc;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DiscoveryStarted()
        {
            StartDiscoveryEvent startDiscoveryEvent;
            // IsStarted starts as false, so the method returns false when no handler is
            // subscribed. All handlers share one args object, so the value left by the last
            // handler to run is the one returned. For example, a single handler that sets
            // IsStarted to true makes the call return true.
            StartDiscoveryEventArgs e = new StartDiscoveryEventArgs();
            e.IsStarted = false;
            // Reading the delegate into a local first means that a handler removed on another
            // thread between the null check and the call cannot lead to invoking null; the other
            // raise paths use the same pattern.
            startDiscoveryEvent = m_startDiscoveryEvent;
            if (startDiscoveryEvent != null)
            {
                startDiscoveryEvent(this, e);
            }
            return e.IsStarted;
        }
        
        public void DiscoveryCancelled()
        {
            StopDiscoveryEvent stopDiscoveryEvent;
            StopDiscoveryEventArgs e = new StopDiscoveryEventArgs();
            // IsCancelled is always true here, and nothing is read back from the args after the
            // handlers run.
            e.IsCancelled = true;
            stopDiscoveryEvent = m_stopDiscoveryEvent;
            if (stopDiscoveryEvent != null)
            {
                stopDiscoveryEvent(this, e);
            }
        }
        
        public unsafe void HostDiscovered(CHostInformation* HostInformation)
        {
            // The default constructor fills in placeholder values, and each one is overwritten
            // below.
            HostDiscoveredEventArgs hostDiscoveredEventArgs = new HostDiscoveredEventArgs();
            HostDiscoveredEvent hostDiscoveredEvent;
            // The native record is read at fixed byte offsets: the IP string at 0, the friendly
            // name at 24 and the model name at 48. These offsets must match the native
            // CHostInformation layout. new string(char*) copies characters up to the first null,
            // so the managed strings do not depend on the native memory after this method returns.
            char* nativeString = Module1.GetWStringData((std.wstring*)HostInformation);
            hostDiscoveredEventArgs.HostIP = new string(nativeString);
            char* nativeString2 = Module1.GetWStringData((std.wstring*)((nint)HostInformation + 24));
            hostDiscoveredEventArgs.FriendlyName = new string(nativeString2);
            char* nativeString3 = Module1.GetWStringData((std.wstring*)((nint)HostInformation + 48));
            hostDiscoveredEventArgs.ModelName = new string(nativeString3);
            // Handlers are invoked only after all three strings have been filled in.
            hostDiscoveredEvent = m_hostDiscoveredEvent;
            if (hostDiscoveredEvent != null)
            {
                hostDiscoveredEvent(this, hostDiscoveredEventArgs);
            }
        }
        
        public void DiscoveryCompleted()
        {
            DiscoveryCompletedEvent discoveryCompletedEvent;
            DiscoveryCompletedEventArgs e = new DiscoveryCompletedEventArgs();
            // This assignment repeats the true value that the default constructor already set.
            e.IsCompleted = true;
            discoveryCompletedEvent = m_discoveryCompletedEvent;
            if (discoveryCompletedEvent != null)
            {
                discoveryCompletedEvent(this, e);
            }
        }
        
        public event StartDiscoveryEvent OnStartDiscoveryEvent
        {
            // Synchronized locks on this instance, so concurrent add and remove calls on the same
            // finder run one at a time. Delegate.Combine builds a new list, so an invocation
            // already using an earlier copy is unaffected.
            [MethodImpl(MethodImplOptions.Synchronized)]add {
                m_startDiscoveryEvent = (StartDiscoveryEvent)Delegate.Combine(m_startDiscoveryEvent, value);
                // Keeps this instance reachable until the accessor has finished.
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]remove {
                m_startDiscoveryEvent = (StartDiscoveryEvent)Delegate.Remove(m_startDiscoveryEvent, value);
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Invokes the current handlers with a sender and args supplied by the caller; unlike
        /// DiscoveryStarted, it neither creates the args nor returns a result.
        /// </summary>
        [SpecialName]
        protected void raise_OnStartDiscoveryEvent(object value0, StartDiscoveryEventArgs value1)
        {
            StartDiscoveryEvent startDiscoveryEvent = m_startDiscoveryEvent;
            if (startDiscoveryEvent != null)
            {
                startDiscoveryEvent(value0, value1);
            }
        }
        
        public event StopDiscoveryEvent OnStopDiscoveryEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]add {
                m_stopDiscoveryEvent = (StopDiscoveryEvent)Delegate.Combine(m_stopDiscoveryEvent, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]remove {
                m_stopDiscoveryEvent = (StopDiscoveryEvent)Delegate.Remove(m_stopDiscoveryEvent, value);
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Same pattern as raise_OnStartDiscoveryEvent, for the stop handlers.
        /// </summary>
        [SpecialName]
        protected void raise_OnStopDiscoveryEvent(object value0, StopDiscoveryEventArgs value1)
        {
            StopDiscoveryEvent stopDiscoveryEvent = m_stopDiscoveryEvent;
            if (stopDiscoveryEvent != null)
            {
                stopDiscoveryEvent(value0, value1);
            }
        }
        
        public event HostDiscoveredEvent OnHostDiscoveredEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]add {
                m_hostDiscoveredEvent = (HostDiscoveredEvent)Delegate.Combine(m_hostDiscoveredEvent, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]remove {
                m_hostDiscoveredEvent = (HostDiscoveredEvent)Delegate.Remove(m_hostDiscoveredEvent, value);
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Passes the caller's args through unchanged, with no native string copying.
        /// </summary>
        [SpecialName]
        protected void raise_OnHostDiscoveredEvent(object value0, HostDiscoveredEventArgs value1)
        {
            HostDiscoveredEvent hostDiscoveredEvent = m_hostDiscoveredEvent;
            if (hostDiscoveredEvent != null)
            {
                hostDiscoveredEvent(value0, value1);
            }
        }
        
        public event DiscoveryCompletedEvent OnDiscoveryCompletedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]add {
                m_discoveryCompletedEvent = (DiscoveryCompletedEvent)Delegate.Combine(m_discoveryCompletedEvent, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]remove {
                m_discoveryCompletedEvent = (DiscoveryCompletedEvent)Delegate.Remove(m_discoveryCompletedEvent, value);
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Same pattern, for the completion handlers.
        /// </summary>
        [SpecialName]
        protected void raise_OnDiscoveryCompletedEvent(object value0, DiscoveryCompletedEventArgs value1)
        {
            DiscoveryCompletedEvent discoveryCompletedEvent = m_discoveryCompletedEvent;
            if (discoveryCompletedEvent != null)
            {
                discoveryCompletedEvent(value0, value1);
            }
        }
        
        /// <summary>
        /// A_0 is true when called from Dispose(); both branches reach Uninitialize, and the split
        /// only separates the managed and unmanaged release paths.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool A_0)
        {
            if (A_0)
            {
                ReleaseManaged();
            }
            else
            {
                ReleaseUnmanaged();
            }
        }
        
        public void Dispose()
        {
            // The release runs first, then SuppressFinalize tells the runtime not to finalize this
            // object, and KeepAlive keeps it reachable until both calls have finished.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
