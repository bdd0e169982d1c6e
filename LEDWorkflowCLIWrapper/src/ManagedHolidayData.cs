/// <summary>
/// Stores holiday start and end as month/date ints plus a label string that stays null until set.
/// </summary>
public class ManagedHolidayData
{
    public int StartMonth;
    public int StartDate;
    public int EndMonth;
    public int EndDate;
    public string HolidayEntry;
    public ManagedHolidayData()
    {
    }
}
