/*
 * Picks the auto power-off option list for a WPF multi-binding from a model code in values[0] and
 * a model series in values[1]. The series is checked first, so an MMFA device gets the combined
 * list whatever its code. Otherwise T40, T60 and T65 send boxes share one list, and every other
 * code gets the default list.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    public class AutoPowerOffItemSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                ModelCode modelCode = (ModelCode)values[0];
                ModelNameSeries modelSeries = (ModelNameSeries)values[1];
                if (modelSeries == ModelNameSeries.eMMFA)
                    return UIHelpers.AutoPowerOffCombinedOptions;
                switch (modelCode)
                {
                    case ModelCode.eSendBoxT40:
                    case ModelCode.eSendBoxT60:
                    case ModelCode.eSendBoxT65:
                        return UIHelpers.AutoPowerOffTizen40Options;
                    default:
                        return UIHelpers.AutoPowerOffOptions;
                }
            }
            catch (FormatException)
            {
                return UIHelpers.AutoPowerOffOptions;
            }
            catch (Exception)
            {
                return UIHelpers.AutoPowerOffOptions;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
