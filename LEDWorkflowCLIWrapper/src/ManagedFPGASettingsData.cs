/// <summary>
/// Carries FPGA settings as plain int fields that all start at zero. Sixteen named fields prefixed
/// nReg come first. They include read-back fields and a separate group for 50Hz, followed by ten
/// custom address and value pairs.
/// </summary>
public class ManagedFPGASettingsData
{
    public int nReg_Sub_Period_Start;
    public int nReg_Dead_Time;
    public int nReg_Scan_Line_Duty;
    public int nReg_Scan_Line_Start;
    public int nReg_Discharge_T1;
    public int nReg_Discharge_T2;
    public int nReg_Discharge_T3;
    public int nReg_Adj_Scan_Line_Duty;
    public int nReg_Adj_TH2_Time;
    public int nReg_Scan_Line_Duty_Read;
    public int nReg_Sub_Period_Num_Read;
    public int nReg_Scan_Line_Order;
    /// <summary>
    /// These four fields apply to 50Hz and sit alongside the general duty and dead-time fields
    /// above.
    /// </summary>
    public int nReg_Sub_Period_Num_50Hz;
    public int nReg_Scan_Line_Duty_50Hz;
    public int nReg_Dead_Time_50Hz;
    public int nReg_PWM_Gain_50Hz;
    /// <summary>
    /// Each Custom_Address_n pairs with the Custom_Value_n that follows it, for n from 1 to 10.
    /// </summary>
    public int nReg_Custom_Address_1;
    public int nReg_Custom_Value_1;
    public int nReg_Custom_Address_2;
    public int nReg_Custom_Value_2;
    public int nReg_Custom_Address_3;
    public int nReg_Custom_Value_3;
    public int nReg_Custom_Address_4;
    public int nReg_Custom_Value_4;
    public int nReg_Custom_Address_5;
    public int nReg_Custom_Value_5;
    public int nReg_Custom_Address_6;
    public int nReg_Custom_Value_6;
    public int nReg_Custom_Address_7;
    public int nReg_Custom_Value_7;
    public int nReg_Custom_Address_8;
    public int nReg_Custom_Value_8;
    public int nReg_Custom_Address_9;
    public int nReg_Custom_Value_9;
    public int nReg_Custom_Address_10;
    public int nReg_Custom_Value_10;
    public ManagedFPGASettingsData()
    {
    
    }
}
