/*
 * Maps an integer or a status string to a hex colour string or a status label, with the converter
 * parameter choosing the mapping for integers. An integer value needs a non-null parameter. A
 * string value is handled whatever the parameter is.
 */
using LEDDisplayManagement.ViewModel;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    class ValueToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int && parameter.Equals("0"))
            {
                // Parameter "0" sorts the value into bands of 5: below 35, then [35,40) through
                // [80,85), then 85 and above. For example, 62 falls in [60,65) and gives #edd874.
                if ((int)value < 35)
                    return ("#2d5087");
                else if ((int)value >= 35 && (int)value < 40)
                    return ("#346b9e");
                else if ((int)value >= 40 && (int)value < 45)
                    return ("#4588bf");
                else if ((int)value >= 45 && (int)value < 50)
                    return ("#70a9cc");
                else if ((int)value >= 50 && (int)value < 55)
                    return ("#8bc6d4");
                else if ((int)value >= 55 && (int)value < 60)
                    return ("#b2d6d6");
                else if ((int)value >= 60 && (int)value < 65)
                    return ("#edd874");
                else if ((int)value >= 65 && (int)value < 70)
                    return ("#f1c044");
                else if ((int)value >= 70 && (int)value < 75)
                    return ("#eda13e");
                else if ((int)value >= 75 && (int)value < 80)
                    return ("#e17e32");
                else if ((int)value >= 80 && (int)value < 85)
                    return ("#d8562b");
                else if ((int)value >= 85)
                    return ("#c42d22");
                else
                    return null;             
            }
            else if (value is int && parameter.Equals("1"))
            {
                // Parameters "1" and "2" read the threshold from ApplicationVM on every call. The
                // test is strictly greater, so a value equal to TempAlertValue still gives "OK" or
                // the second colour.
                if ((int)value > ApplicationVM.Instance.SupportVM.TempAlertValue)
                    return ("Warning");
                else
                    return ("OK");
            }
            else if (value is int && parameter.Equals("2"))
            {
                if ((int)value > ApplicationVM.Instance.SupportVM.TempAlertValue)
                    return ("#af75ff");
                else
                    return ("#3196ff");                
            }
            else if (value is string)
            {
                // "Normal" and empty or whitespace-only text share one colour, and any other text
                // gets the other colour.
                if ((string)value == "Normal")
                    return ("#7ed597");
                else if (string.IsNullOrWhiteSpace(value.ToString()))
                    return ("#7ed597");
                else
                    return ("#fb7172");
            }
            else if (value is int && parameter.Equals("3"))
            {
                // Parameter "3" gives one colour for exactly zero and another for any other value,
                // negatives included.
                if ((int)value == 0)
                    return ("#7ed597");
                else
                    return ("#e1b9f9");
            }
            // This is reached for a null value, a value of any other type, or an int with a
            // parameter other than "0" to "3".
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
