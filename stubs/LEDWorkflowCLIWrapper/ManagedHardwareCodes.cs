/*
 * Stands in for the warning codes the LED workflow wrapper assembly publishes. Each value is the id
 * of the message text in the application's language dictionary (LanguageHelper.GetString(int)).
 * The cabinet-log results share their ids with the application's own cabinet-log texts (LangConst).
 */
namespace ManagedHardwareCodes
{
    public enum WarningMessage
    {
        WM_SERVER_GET_CABINET_LOG = 1706,
        WM_SERVER_CABINET_LOG = 1708,
        WM_SERVER_SYNC = 1709,
        WM_SERVER_ENABLE_DISABLEGAMMA = 1710
    }
}
