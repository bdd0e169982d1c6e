/*
 * Device kind codes: the box type is 1, and eight cabinet models take 2 through 9.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum DeviceType
    {
        eMBox = 1,
        eCabinetIWA = 2,
        eCabinetIWB = 3,
        eCabinetIVC = 4,
        eCabinetIFA = 5,
        eCabinetXHB = 6,
        eCabinetMTF = 7,
        eCabinetMSF = 8,
        eCabinetMPF_MPFE = 9
    }
}
