/*
 * Holds one correction method code, whose only member is 5.
 */
namespace LEDDisplayManagement.Calibration
{
    public enum CorrectionMethod
    {
        Gen_7_Color_Correction = 5,
    }
}
