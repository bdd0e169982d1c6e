/// <summary>
/// Holds gradation values for twelve numbered blocks, with one red, one green and one blue int
/// each, thirty-six public fields in all. The constructor sets nothing, so every field starts at
/// zero until a caller assigns it. No field is read or checked here, so any range rules fall to the
/// code that fills or reads the object.
/// </summary>
public class ManagedBlockCalibrationGradationData
{
    public int m_nBlock1GradationR;
    public int m_nBlock1GradationG;
    public int m_nBlock1GradationB;
    public int m_nBlock2GradationR;
    public int m_nBlock2GradationG;
    public int m_nBlock2GradationB;
    public int m_nBlock3GradationR;
    public int m_nBlock3GradationG;
    public int m_nBlock3GradationB;
    public int m_nBlock4GradationR;
    public int m_nBlock4GradationG;
    public int m_nBlock4GradationB;
    public int m_nBlock5GradationR;
    public int m_nBlock5GradationG;
    public int m_nBlock5GradationB;
    public int m_nBlock6GradationR;
    public int m_nBlock6GradationG;
    public int m_nBlock6GradationB;
    public int m_nBlock7GradationR;
    public int m_nBlock7GradationG;
    public int m_nBlock7GradationB;
    public int m_nBlock8GradationR;
    public int m_nBlock8GradationG;
    public int m_nBlock8GradationB;
    public int m_nBlock9GradationR;
    public int m_nBlock9GradationG;
    public int m_nBlock9GradationB;
    public int m_nBlock10GradationR;
    public int m_nBlock10GradationG;
    public int m_nBlock10GradationB;
    public int m_nBlock11GradationR;
    public int m_nBlock11GradationG;
    public int m_nBlock11GradationB;
    public int m_nBlock12GradationR;
    public int m_nBlock12GradationG;
    public int m_nBlock12GradationB;

    public ManagedBlockCalibrationGradationData()
    {
    }
}
