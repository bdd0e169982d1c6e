/*
 * Chooses the on/off timer source option list for a WPF multi-binding. A false flag in values[0]
 * gives the Orsay list, and a true one reads the model code, type and series from values[1] to
 * values[3]. The static UIHelpers timer dictionary loses its SDI entry at the start of each
 * true-flag call and gets it back only for a T65 of the CV4B series. Unlike the input source
 * rules, there is no MMFA or resolution check here.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    public class OnOffTimerSourceItemSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool valueToCheck = System.Convert.ToBoolean(values[0], CultureInfo.InvariantCulture);
                if (valueToCheck)
                {
                    ModelCode modelCode = (ModelCode)values[1];
                    ModelType modelType = (ModelType)values[2];
                    ModelNameSeries ModelNameSeries = (ModelNameSeries)values[3];
                    if (UIHelpers.OnOffTimerSourceOptionsTizen.Contains("SDI"))
                    {
                        UIHelpers.OnOffTimerSourceDictionaryTizen.Remove("SDI");
                    }

                    // T60 returns its own list before any Add. Codes other than T60 and T65 get
                    // the Tizen list after the SDI removal above.
                    if (modelCode == ModelCode.eSendBoxT60)
                    {
                        return UIHelpers.OnOffTimerSourceOptionsTizen60;
                    }
                    if (modelCode == ModelCode.eSendBoxT65)
                    {
                        // Series is checked before model type, so a CV4B device gets SDI whatever
                        // its type.
                        if (ModelNameSeries == ModelNameSeries.eCV4B)
                        {
                            UIHelpers.OnOffTimerSourceDictionaryTizen.Add("SDI", 53);
                            return UIHelpers.OnOffTimerSourceOptionsTizen;

                        }
                        else if (modelType == ModelType.WithCabinetIP4KOutdoor ||
                            modelType == ModelType.WithCabinetIP4KOutdoorFascia ||
                            modelType == ModelType.WithCabinetIPUHD)
                        {
                            // The outdoor and UHD cabinet types on T65 share the Tizen list, and
                            // the remaining T65 types get the Tizen65 list.
                            return UIHelpers.OnOffTimerSourceOptionsTizen;
                        }
                        else
                        {
                            return UIHelpers.OnOffTimerSourceOptionsTizen65;
                        }
                    }
                    else
                    {
                        return UIHelpers.OnOffTimerSourceOptionsTizen;
                    }
                }
                else
                {
                    return UIHelpers.OnOffTimerSourceOptionsOrsay;
                }
            }
            catch (FormatException)
            {
                // A flag string that is not a boolean raises FormatException, and a missing or
                // wrongly typed element reaches the general catch. Both give the Orsay list.
                return UIHelpers.OnOffTimerSourceOptionsOrsay;
            }
            catch (Exception)
            {
                return UIHelpers.OnOffTimerSourceOptionsOrsay;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
