/*
 * Carries a clock setting as plain fields, filled either one by one or through the six-argument
 * constructor.
 */
using System.Runtime.InteropServices;

public class ManagedClockSet
{
    /// <summary>
    /// With the empty constructor, Year through Minute stay 255 and AMPM stays false, which means
    /// 24-hour format.
    /// </summary>
    public int Year = 255;
    public int Month = 255;
    public int Day = 255;
    public int Hour = 255;
    public int Minute = 255;
    // 12/24 Hour Format: 0-24Hr, 1-12Hr
    public bool AMPM;
    public ManagedClockSet()
    {
    }
    public ManagedClockSet(int year, int month, int day, int hour, int min, [MarshalAs(UnmanagedType.U1)] bool ampm)
    {
        Year = year;
        Month = month;
        Day = day;
        Hour = hour;
        Minute = min;
        AMPM = ampm;
    }
}
