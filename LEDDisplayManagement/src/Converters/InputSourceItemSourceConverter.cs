/*
 * Chooses the input source option list for a WPF multi-binding and, while doing so, edits the
 * static Tizen input source dictionary in UIHelpers. values[0] is read as a flag. When it is
 * false, the Orsay list is returned; when it is true, values[1] to values[4] give the model code,
 * model type, series and IG resolution. Each true-flag call first removes entries that later
 * branches add. It then adds back only the entries the current model needs, so the list that is
 * returned reflects those edits.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LEDDisplayManagement.Converters
{
    public class InputSourceItemSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean turns null into false, which gives the Orsay list. A string
                // such as "yes" throws FormatException, which is caught and gives the same list.
                bool valueToCheck = System.Convert.ToBoolean(values[0], CultureInfo.InvariantCulture);
                if (valueToCheck)
                {
                    ModelCode modelCode = (ModelCode)values[1];
                    ModelType modelType = (ModelType)values[2];
                    ModelNameSeries ModelNameSeries = (ModelNameSeries)values[3];
                    IGResolution igResolution = (IGResolution)values[4];
                    // MMFA returns before any dictionary edit, so the Tizen dictionary stays as
                    // the previous call left it.
                    if (ModelNameSeries == ModelNameSeries.eMMFA)
                        return UIHelpers.InputSourceOptionsMMFA;

                    // SDI and SMARTVIEW+ are removed up front because the branches below add them
                    // back with Add, which would throw on a key that is already present.
                    if (UIHelpers.InputSourceOptionsTizen.Contains("SDI"))
                    {
                        UIHelpers.InputSourceDictionaryTizen.Remove("SDI");
                    }
                    if (UIHelpers.InputSourceOptionsTizen.Contains("SMARTVIEW+"))
                    {
                        UIHelpers.InputSourceDictionaryTizen.Remove("SMARTVIEW+");
                    }

                    if (modelCode == ModelCode.eSendBoxT60)
                    {
                        return UIHelpers.InputSourceOptionsTizen60;
                    }
                    if (modelCode == ModelCode.eSendBoxT65)
                    {
                        // For T65 the CV4B series is checked before the model type. Only this path
                        // adds SDI. For the UHD cabinet type, the two AV-owned-key entries are
                        // removed at 960X540 and added at any other resolution; other types leave
                        // them as they were.
                        if (ModelNameSeries == ModelNameSeries.eCV4B)
                        {
                            if (modelType == ModelType.WithCabinetIPUHD && igResolution == IGResolution.e960X540)
                            {
                                if (UIHelpers.InputSourceOptionsTizen.Contains(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOff)))
                                {
                                    UIHelpers.InputSourceDictionaryTizen.Remove(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOff));
                                }
                                if (UIHelpers.InputSourceOptionsTizen.Contains(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOn)))
                                {
                                    UIHelpers.InputSourceDictionaryTizen.Remove(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOn));
                                }
                            }
                            else if (modelType == ModelType.WithCabinetIPUHD && igResolution != IGResolution.e960X540)
                            {
                                // The keys are localized strings from LanguageHelper, and the
                                // Contains check keeps Add from meeting a duplicate key.
                                if (!UIHelpers.InputSourceOptionsTizen.Contains(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOff)))
                                {
                                    UIHelpers.InputSourceDictionaryTizen.Add(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOff), 96);
                                }
                                if (!UIHelpers.InputSourceOptionsTizen.Contains(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOn)))
                                {
                                    UIHelpers.InputSourceDictionaryTizen.Add(LanguageHelper.GetString(LanguageHelper.CommonStringID.AVOwnedKeyOn), 101);
                                }
                            }

                            UIHelpers.InputSourceDictionaryTizen.Add("SDI", 53);
                            return UIHelpers.InputSourceOptionsTizen;
                        }
                        else if (modelType == ModelType.WithCabinetIP4KOutdoor ||
                            modelType == ModelType.WithCabinetIP4KOutdoorFascia ||
                            modelType == ModelType.WithCabinetIPUHD)
                        {
                            // Outdoor and UHD cabinet types share the Tizen list, and SMARTVIEW+
                            // is added only for the CS4B series. Other T65 types get the Tizen65
                            // list.
                            if (ModelNameSeries == ModelNameSeries.eCS4B)
                            {
                                UIHelpers.InputSourceDictionaryTizen.Add("SMARTVIEW+", 105);
                                return UIHelpers.InputSourceOptionsTizen;
                            }
                            else
                            {
                                return UIHelpers.InputSourceOptionsTizen;
                            }
                        }
                        else
                        {
                            return UIHelpers.InputSourceOptionsTizen65;
                        }
                    }
                    else
                    {
                        return UIHelpers.InputSourceOptionsTizen;
                    }
                }
                else
                {
                    return UIHelpers.InputSourceOptionsOrsay;
                }
            }
            catch (FormatException)
            {
                return UIHelpers.InputSourceOptionsOrsay;
            }
            catch (Exception)
            {
                return UIHelpers.InputSourceOptionsOrsay;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
