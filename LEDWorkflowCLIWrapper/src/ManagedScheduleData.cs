/// <summary>
/// Holds one schedule entry: an hour and minute with a brightness, all starting at zero.
/// </summary>
public class ManagedScheduleData
{
    public int Hour;
    public int Min;
    public int Brightness;
    public ManagedScheduleData()
    {
    }
}
