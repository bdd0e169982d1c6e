/*
 * Port output flip modes: none, horizontal, vertical or diagonal.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum OutPortOutputInversion
    {
        NoInversion = 0,
        HorizontalFlip = 1,
        VerticalFlip = 2,
        DiagonalFlip = 3
    }
}
