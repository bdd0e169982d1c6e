/*
 * Stands in for the managed wrapper class of the native LED workflow library (controller protocol
 * and the application's database). Everything is kept in memory.
 */
namespace LEDWorkflowCLIWrapper
{
    public partial class LEDWorkflowCLIWrapper
    {
        private static readonly LEDWorkflowCLIWrapper instance = new LEDWorkflowCLIWrapper();

        public static LEDWorkflowCLIWrapper GetInstance()
        {
            return instance;
        }
    }
}
