/*
 * Picks the picture mode option list for a WPF multi-binding from a flag in values[0], a model
 * code in values[1] and a series in values[2]. A false flag or any conversion failure gives the
 * Orsay list. With a true flag, MMFA series is checked first. After that, T60 and T65 share one
 * list, T40 has its own, and every other code falls through to the Tizen24 list.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    public class PictureModeItemSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool valueToCheck = System.Convert.ToBoolean(values[0], CultureInfo.InvariantCulture);
                if (valueToCheck)
                {
                    ModelCode modelCode = (ModelCode)values[1];
                    // The series is at index 2 here, not 3 as in the input source and timer
                    // converters, so the binding order must match this converter.
                    ModelNameSeries ModelNameSeries = (ModelNameSeries)values[2];

                    if (ModelNameSeries == ModelNameSeries.eMMFA)
                        return UIHelpers.PictureModeMMFAptions;

                    if (modelCode == ModelCode.eSendBoxT60 || modelCode == ModelCode.eSendBoxT65)
                    {
                        return UIHelpers.PictureModeTizen60Options;
                    }
                    else if (modelCode == ModelCode.eSendBoxT40)
                    {
                        return UIHelpers.PictureModeTizen40Options;
                    }
                    return UIHelpers.PictureModeTizen24Options;
                }
                else
                {
                    return UIHelpers.PictureModeOrsayOptions;
                }
            }
            catch (FormatException)
            {
                return UIHelpers.PictureModeOrsayOptions;
            }
            catch (Exception)
            {
                return UIHelpers.PictureModeOrsayOptions;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
