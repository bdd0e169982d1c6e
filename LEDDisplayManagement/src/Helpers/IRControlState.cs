/*
 * Two-valued IR control state, with Inactive as zero and Active as one.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum IRControlState
    {
        Inactive = 0,
        Active = 1
    }
}
