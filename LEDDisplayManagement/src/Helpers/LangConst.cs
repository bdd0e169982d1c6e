/*
 * Integer codes 1706 to 1708 for the cabinet log fail, progress and pass entries.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class LangConst
    {
        public const int CABINETLOG_FAIL = 1706;
        public const int CABINETLOG_PROG = 1707;
        public const int CABINETLOG_PASS = 1708;
    }
}
