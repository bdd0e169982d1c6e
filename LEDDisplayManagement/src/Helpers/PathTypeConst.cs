/*
 * Integer path direction codes: 0 forward, 1 reverse, 2 hybrid.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class PathTypeConst
    {
        public const int FORWARD = 0;
        public const int REVERSE = 1;
        public const int HYBRID = 2;
    }
}
