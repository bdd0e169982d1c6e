namespace LDMSFileUtility
{
    /// <summary>
    /// Enumeration for system type
    /// </summary>
    public enum SystemType
    {
        /// <summary>
        /// Enumerator for x86 systems
        /// </summary>
        X86, 

        /// <summary>
        /// Enumerator for AMD64 systems
        /// </summary>
        AMD64, 

        /// <summary>
        /// Enumerator for IA64 systems
        /// </summary>
        IA64, 

        /// <summary>
        /// Enumerator for EM64T systems
        /// </summary>
        EM64T,

        /// <summary>
        /// Enumerator for an unknown system
        /// </summary>
        Unknown
    }
}
