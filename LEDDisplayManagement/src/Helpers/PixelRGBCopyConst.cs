/*
 * Pixel RGB copy status codes: 100 complete, 101 timeout, 255 fail.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class PixelRGBCopyConst
    {
        public const int COPYCOMPLETE = 100;
        public const int COPYTIMEOUT = 101;
        public const int COPYFAIL = 255;
    }
}
