/*
 * Video path codes: 0 none, 1 backward, 2 forward, 3 both, which equals 1 plus 2.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class VideoPathConst
    {
        public const int NOVIDEO = 0;
        public const int BACKWARD = 1;
        public const int FORWARD = 2;
        public const int FORWARD_BACKWARD = 3;
    }
}
