/// <summary>
/// Holds a flag for each weekday and a restart hour and minute. All seven flags start false and
/// both times start at zero.
/// </summary>
public class ManagedSystemRestartIntData
{
    public bool Sunday;
    public bool Monday;
    public bool Tuesday;
    public bool Wednesday;
    public bool Thursday;
    public bool Friday;
    public bool Saturday;
    public int Hour;
    public int Minute;
    public ManagedSystemRestartIntData()
    {
    }
}
