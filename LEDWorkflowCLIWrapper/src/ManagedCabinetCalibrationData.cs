/// <summary>
/// Defines two classes with the same nine int fields, named by every pairing of R, G and B. Their
/// constructors set nothing, so all nine fields start at zero.
/// </summary>
public class ManagedFactoryCabinetCalibrationData
{
    public int m_nCabinetRR;
    public int m_nCabinetRG;
    public int m_nCabinetRB;
    public int m_nCabinetGR;
    public int m_nCabinetGG;
    public int m_nCabinetGB;
    public int m_nCabinetBR;
    public int m_nCabinetBG;
    public int m_nCabinetBB;

    public ManagedFactoryCabinetCalibrationData()
    {
    }
}

/// <summary>
/// This is a separate type from the factory class above, so values move between the two only if
/// copied field by field.
/// </summary>
public class ManagedCabinetCalibrationData
{
    public int m_nCabinetRR;
    public int m_nCabinetRG;
    public int m_nCabinetRB;
    public int m_nCabinetGR;
    public int m_nCabinetGG;
    public int m_nCabinetGB;
    public int m_nCabinetBR;
    public int m_nCabinetBG;
    public int m_nCabinetBB;
    public ManagedCabinetCalibrationData()
    {
    }
}
