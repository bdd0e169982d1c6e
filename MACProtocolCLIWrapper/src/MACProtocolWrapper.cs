namespace MACProtocolCLIWrapper
{
    public partial class MACProtocolWrapper
    {
        /// <summary>
        /// Only GetInstance creates the shared object; it starts without a native helper.
        /// </summary>
        protected MACProtocolWrapper()
        {
        }
    }
}
