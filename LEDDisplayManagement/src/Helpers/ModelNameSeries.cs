/*
 * Model name series numbered 1 to 8, with zero for unknown.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum ModelNameSeries
    {
        eUnknown = 0,
        eIABH = 1,
        eIABU = 2,
        eMMFA = 3,
        eCX4B = 4,
        eCV4B = 5,
        eCS4B = 6,
        eCS4BP = 7,
        eIAC = 8,
    }
}
