/*
 * Binds a RadioButton's IsChecked to one member of an enum property: true when the value equals
 * the member named by the converter parameter; checking the button writes that member back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isChecked && isChecked ? Enum.Parse(targetType, parameter.ToString()) : Binding.DoNothing;
        }
    }
}
