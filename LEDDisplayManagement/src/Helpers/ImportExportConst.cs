/*
 * Integer result codes for import and export: 0 FAIL, 1 ERROR, 2 SUCCESS.
 */
namespace LEDDisplayManagement.Helpers
{
    public static class ImportExportConst
    {
        public const int FAIL = 0;
        public const int ERROR = 1;
        public const int SUCCESS = 2;
    }
}
