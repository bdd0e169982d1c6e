/*
 * Resolution codes; the only value, e960X540, is code 3.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum IGResolution
    {
        e960X540 = 3
    }
}
