/// <summary>
/// Holds six flags, one for each settings group: clock, DST, timer, holidays, restart interval and
/// server connection.
/// </summary>
public class ManagedSboxGetStatusData
{
    public bool   bIsGetClockSet;
    public bool   bIsGetDSTClock;
    public bool   bIsGetTimer;
    public bool   bIsGetHolidays;
    public bool   bIsGetSystemRestartInterval;
    public bool   bIsGetConnectToServer;

    /// <summary>
    /// Setting each flag to false matches the bool default and makes the starting state explicit.
    /// </summary>
    public ManagedSboxGetStatusData()
    {
        bIsGetClockSet = false;
        bIsGetDSTClock = false;
        bIsGetTimer = false;
        bIsGetHolidays = false;
        bIsGetSystemRestartInterval = false;
        bIsGetConnectToServer = false;
    }
}
