using System;

public class ManagedDynamicPeakingData
{
    // LED Version
    // LED Version        0 - Unknown 1- A700F, 2- A900F, 3-A1200F, 4-A1700, 5- A1900F, 6- P2300F
    public int nLedVersion;
    public int nDpDecreaseOn;
    public int nDpDecreaseHighTh;
    public int nDpDecreaseLowTh;
    public int nDpDecreaseSetupTime;
    public int nDpDecreaseHoldTime;
    public int nDpDecreaseSpeed;
    public int nDpOn;
    public ManagedDynamicPeakingData()
    {
    }
}
