/*
 * Main window tabs, numbered 0 to 5 in declaration order.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum MainWindowTabs
    {
        SignInTab,
        SignUpTab,
        NewConnectionTab,
        HomeTab,
        DeviceTab,
        SupportTab
    }
}
