/// <summary>
/// Groups color-mapping settings as plain int fields that all start at zero. The first six are
/// switches and levels. They are followed by two three-by-three sets of gamut values and then a
/// start value and an end value for each of twelve hue names. Nothing here links the switches to
/// the values they govern, so callers must set them consistently.
/// </summary>
public class ManagedColorMappingData
{
    public int nColorMappingOn;

    public int nColorMixOn;
    public int nColorGammaOn;
    public int nColorDeGammaOn;
    public int nColorSaturationLevel;
    public int nColorMixingLevel;

    /// <summary>
    /// In and Out each have nine fields, named by a row digit then a column digit (11 to 33).
    /// </summary>
    public int nColorGamutInMat11;
    public int nColorGamutInMat12;
    public int nColorGamutInMat13;
    public int nColorGamutInMat21;
    public int nColorGamutInMat22;
    public int nColorGamutInMat23;
    public int nColorGamutInMat31;
    public int nColorGamutInMat32;
    public int nColorGamutInMat33;
    public int nColorGamutOutMat11;
    public int nColorGamutOutMat12;
    public int nColorGamutOutMat13;
    public int nColorGamutOutMat21;
    public int nColorGamutOutMat22;
    public int nColorGamutOutMat23;
    public int nColorGamutOutMat31;
    public int nColorGamutOutMat32;
    public int nColorGamutOutMat33;

    /// <summary>
    /// Twelve Start fields pair by hue name with the twelve End fields below them.
    /// </summary>
    public int nColorCmsStartRed;
    public int nColorCmsStartRedYellow;
    public int nColorCmsStartYellow;
    public int nColorCmsStartYellowGreen;
    public int nColorCmsStartGreen;
    public int nColorCmsStartGreenCyan;
    public int nColorCmsStartCyan;
    public int nColorCmsStartCyanBlue;
    public int nColorCmsStartBlue;
    public int nColorCmsStartBlueMagenta;
    public int nColorCmsStartMagenta;
    public int nColorCmsStartMagentaRed;
    public int nColorCmsEndRed;
    public int nColorCmsEndRedYellow;
    public int nColorCmsEndYellow;
    public int nColorCmsEndYellowGreen;
    public int nColorCmsEndGreen;
    public int nColorCmsEndGreenCyan;
    public int nColorCmsEndCyan;
    public int nColorCmsEndCyanBlue;
    public int nColorCmsEndBlue;
    public int nColorCmsEndBlueMagenta;
    public int nColorCmsEndMagenta;
    public int nColorCmsEndMagentaRed;
    public ManagedColorMappingData()
    {
    }
}
