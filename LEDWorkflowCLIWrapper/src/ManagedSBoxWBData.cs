/// <summary>
/// Stores one gain and one offset for each of red, green and blue, all starting at zero.
/// </summary>
public class ManagedSBoxWBData
{
    public int RedGain;
    public int GreenGain;
    public int BlueGain;
    public int RedOffset;
    public int GreenOffset;
    public int BlueOffset;
    public ManagedSBoxWBData()
    {
    }
}
