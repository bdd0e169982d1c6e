namespace HostDiscoveryUtilityCLIWrapper
{
    public partial class ManagedHostFinder
    {
        /// <summary>
        /// Creates the native host finder and the callback through which it reports to this object.
        /// </summary>
        public unsafe void Initialize()
        {
            if (m_pHostFinder == null)
            {
                m_pHostDiscoveryCallback = IHostDiscoveryCallback.Create(this);
                m_pHostFinder = IHostFinder.Create(m_pHostDiscoveryCallback);
            }
        }

        public unsafe void Uninitialize()
        {
            if (m_pHostFinder != null)
            {
                IHostFinder.Delete(m_pHostFinder);
                m_pHostFinder = null;
            }
            if (m_pHostDiscoveryCallback != null)
            {
                IHostDiscoveryCallback.Delete(m_pHostDiscoveryCallback);
                m_pHostDiscoveryCallback = null;
            }
        }

        /// <summary>
        /// Starts a search for hosts that fit the search filter; the events report its progress.
        /// </summary>
        public unsafe void StartDiscovery()
        {
            if (m_pHostFinder != null)
            {
                m_pHostFinder->StartDiscovery(m_strFilterTextName, m_strFilterTextDesc);
            }
        }

        public unsafe void StopDiscovery()
        {
            if (m_pHostFinder != null)
            {
                m_pHostFinder->StopDiscovery();
            }
        }
    }
}
