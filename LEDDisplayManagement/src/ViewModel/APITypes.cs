/*
 * Types the in/out view API parameter classes (APIParams.cs) are built on.
 */
namespace LEDDisplayManagement.ViewModel
{
    public class APISetVirtualGroupResult
    {
    }

    public static class InOutAPI
    {
        public struct API_SEND_INPUT_ARGS
        {
        }

        public struct API_POLLING_ARGS
        {
        }

        public struct API_GET_SBOX_COMMAND_ARGS
        {
        }
    }
}
