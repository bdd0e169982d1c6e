namespace LDMSFileUtility
{
    /// <summary>
    /// Enumumeration for office document format
    /// </summary>
    public enum DocumentFormat
    {
        /// <summary>
        /// Enumerator for office document file format
        /// </summary>
        xml,

        /// <summary>
        /// Enumerator for office document file format
        /// </summary>
        jpg,

        /// <summary>
        /// Enumerator for office document file format
        /// </summary>
        Unknown
    }
}
