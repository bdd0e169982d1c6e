/// <summary>
/// Holds twenty-one int settings for inverse tone mapping. The constructor is empty, so every field
/// starts at zero, including the nItmON switch, until a caller assigns values.
/// </summary>
public class ManagedInverseToneMappingData
{
    public int nItmON;
    public int nItmGlareFreeOn;
    public int nItmIirWeight;
    public int nItmIirWeightTgtPeak;
    public int nItmHistogramBlackOptionOn;
    public int nItmCdfMaxSlopWgt;
    public int nItmTargetPeak;
    public int nItmItmX1Ref;
    public int nItmItmY1CtrlThr;
    public int nItmItmX2Mode0Wgt;
    public int nItmSlope3Thr;
    public int nItmSlope3ThrGlare;
    public int nItmItmX3Ctrl;
    public int nItmItmY3CtrlT2;
    public int nItmItmY3CtrlSlop;
    public int nItmScreenSize;
    public int nItmDispAvgLumaIirWgt;
    public int nItmGlareThrMaxLimit;
    public int nItmScalingCoeff;
    public int nItmShiftingCoeff;
    public int nItmBackgroundLuma;
    public ManagedInverseToneMappingData()
    {
    }
}
