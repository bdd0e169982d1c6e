/*
 * Integer codes for four HDMI inputs and one DP input; the HDMI codes are not consecutive.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class HDMIUHDColorConst
    {
        public const int HDMI1 = 0x21;
        public const int HDMI2 = 0x23;
        public const int HDMI3 = 0x31;
        public const int HDMI4 = 0x33;
        public const int DP = 0x25;
    }
}
