/*
 * Lists the automatic brightness choices, with Off as zero.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum AutoBrightnessPref
    {
        Off = 0,
        BrightnessSensor = 1,
        MultipleDisplayABL = 2,
    }
}
