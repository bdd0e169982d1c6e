/*
 * Holds minimum and maximum picture sizes in pixels for several resolution classes and
 * orientations. Many values are defined from other constants, so changing a base value also moves
 * every constant derived from it.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class LEDPictureSizeConstants
    {
        public const int RESMINWIDTHHEIGHTFHD = 182;
        public const int RESMINWIDTHHEIGHTUHD = 408;
        public const int RESMINWIDTHFHDUHDT65 = 126;
        public const int RESMINHEIGHTFHDUHDT65 = 42;
        /// <summary>
        /// The 4K minimums reuse the full HD maximums: 1920 by 1080 landscape, 1080 by 1920
        /// portrait.
        /// </summary>
        public const int RESMINWIDTHLANDSCAPE4K = RESMAXWIDTHLANDFHD;
        public const int RESMINHEIGHTLANDSCAPE4K = RESMAXHEIGHTLANDFHD;
        public const int RESMINWIDTHPORTAIT4K = RESMAXWIDTHPORTRAITFHD;
        public const int RESMINHEIGHTPORTAIT4K = RESMAXHEIGHTPORTRAITFHD;
        public const int RESMINWIDTHLANDSCAPE8K = 3840;
        /// <summary>
        /// Integer math runs left to right: 3840 / 16 = 240, then 240 * 9 = 2160.
        /// </summary>
        public const int RESMINHEIGHTLANDSCAPE8K = RESMINWIDTHLANDSCAPE8K / 16 * 9; // Ensures minimum resolution is an aspect ratio of 16:9
        /// <summary>
        /// Portrait 8K swaps the landscape minimums, giving 2160 wide by 3840 high.
        /// </summary>
        public const int RESMINWIDTHPORTAIT8K = RESMINHEIGHTLANDSCAPE8K;
        public const int RESMINHEIGHTPORTAIT8K = RESMINWIDTHLANDSCAPE8K;
        public const int RESMAXWIDTHLANDFHD = 1920;
        public const int RESMAXHEIGHTLANDFHD = 1080;
        public const int RESMAXWIDTHPORTRAITFHD = 1080;
        public const int RESMAXHEIGHTPORTRAITFHD = 1920;
        public const int RESMAXWIDTHLANDSCAPEUHD = 3840;
        public const int RESMAXHEIGHTLANDSCAPEUHD = 2160;
        public const int RESMAXWIDTHPORTAITUHD = RESMAXHEIGHTLANDSCAPEUHD;
        public const int RESMAXHEIGHTPORTAITUHD = RESMAXWIDTHLANDSCAPEUHD;
        /// <summary>
        /// The 8K maximums double the minimums: 7680 by 4320 landscape, 4320 by 7680 portrait.
        /// </summary>
        public const int RESMAXWIDTHLANDSCAPE8K = RESMINWIDTHLANDSCAPE8K * 2;
        public const int RESMAXHEIGHTLANDSCAPE8K = RESMINHEIGHTLANDSCAPE8K * 2;
        public const int RESMAXWIDTHPORTAIT8K = RESMINWIDTHPORTAIT8K * 2;
        public const int RESMAXHEIGHTPORTAIT8K = RESMINHEIGHTPORTAIT8K * 2;
    }
}
