/*
 * Diagnostic result codes; zero means OK, other values name a failing part.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum DiagnosticStatus
    {
        OK = 0,
        LedModuleFailure = 1,
        SBoxConnectionFailure = 2,
        CabinetConnectionFailure = 3,
    }
}
