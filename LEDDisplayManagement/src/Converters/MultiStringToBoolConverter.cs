/*
 * Folds several bound values into one bool. A first value whose text is "True" in any letter case
 * wins outright; otherwise the result is false when any non-null value has empty text, and true in
 * every other case.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    public class MultiStringToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            /* check if view model has equal-to-true string
             else check if view has empty string as value */
            bool value = true;
            if (values[0] != null)
            {
                var topValue = values[0].ToString();
                if (!string.IsNullOrEmpty(topValue) && string.Equals(topValue, "True", StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            // Null entries are skipped, so an empty array or all-null values give true; for
            // example {"False","abc",""} gives false and {"true",""} gives true.
            foreach (var val in values)
            {
                if (val != null)
                {
                    string val1 = val.ToString();
                    if (val1 != null)
                        if (val1.Equals(string.Empty))
                        {
                            value = false;
                            break;
                        }
                }
            }
            return value;
        }

        /// <summary>
        /// Returns a non-null value as a one-element array whatever targetTypes holds, and null as
        /// an empty array.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (value == null)
                return new object[] { };

            return new object[] { value };
        }
    }
}
