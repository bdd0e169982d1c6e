/*
 * Holds daylight-saving settings as a start point and an end point, each with a month, two values,
 * an hour and a minute, plus an offset and a tuner flag.
 */
using System.Runtime.InteropServices;

public class ManagedDSTClock
{
    // Starting DST
    // DST 0 - OFF,1 - ON
    public int DST;
    public int MonthStartDate;
    public int Val1StartDate;
    public int Val2StartDate;
    public int HourStartDate;
    public int MinStartDate;
    // Ending DST
    public int MonthEndDate;
    public int Val1EndDate;
    public int Val2EndDate;
    public int HourEndDate;
    public int MinEndDate;
    // Time Offset
    public int TimeOffSet;
    public bool Tuner;
    public ManagedDSTClock()
    {
    }
    /// <summary>
    /// timeOffset arrives as a bool but is stored in the int TimeOffSet, so true becomes 1 and
    /// false becomes 0. The attributes marshal both bools as one byte each.
    /// </summary>
    public ManagedDSTClock(int dst, int monthSDate, int val1SDate, int val2SDate, int hourSDate, int minSDate, int monthEDate, int val1EDate, int val2EDate, int hourEDate, int minEDate, [MarshalAs(UnmanagedType.U1)] bool timeOffset, [MarshalAs(UnmanagedType.U1)] bool tuner)
    {
        DST = dst;
        MonthStartDate = monthSDate;
        Val1StartDate = val1SDate;
        Val2StartDate = val2SDate;
        HourStartDate = hourSDate;
        MinStartDate = minSDate;
        MonthEndDate = monthEDate;
        Val1EndDate = val1EDate;
        Val2EndDate = val2EDate;
        HourEndDate = hourEDate;
        MinEndDate = minEDate;
        TimeOffSet = timeOffset ? 1 : 0;
        Tuner = tuner;
    }
}
