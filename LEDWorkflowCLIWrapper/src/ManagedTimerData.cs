public class ManagedTimerData
{
    public int OnHour;
    public int OnMin;
    public int OnAmPm;
    public bool OnActivate;
    public int OffHour;
    public int OffMin;
    public int OffAmPm;
    public bool OffActivate;
    public int RepeatOn;     // 0- Daily, 1- Monthly, 2- Manual, 3- Weekly
    public int ManualWeekdayOn; // Unused as of Now
    public int RepeatOff;    // 0- Daily, 1- Monthly, 2- Manual, 3- Weekly
    public int ManualWeekdayOff;  // Unused as of Now
    public int Volume;
    public int Source;
    public int HolidayEnable; // 0- Disabled, 1- Holiday Date, 2- Weekend, 3- Both
    public ManagedTimerData()
    {
    }
}
