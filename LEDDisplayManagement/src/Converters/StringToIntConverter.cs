/*
 * Two WPF value converters that turn a model type into a Visibility, so an element bound with a
 * numeric string parameter shows or hides for one group of model types. The value is compared by
 * its ToString text against enum names, so either a ModelType or its name as a string matches.
 * StringToIntConverter gives Visible on a match and Collapsed otherwise, and
 * StringToIntInverterConverter gives the reverse. ConvertBack in both maps Visible to true and
 * anything else to false.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement.Converters
{
    class StringToIntConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value makes ToString throw and a null parameter makes Equals throw. The
                // catches below turn both into Collapsed.
                string modelNameString = value.ToString();
                // Each code from "0" to "6" is checked against its own group: "4" covers the 8K
                // and 4K pillar types, "6" covers both outdoor types, and the others cover one
                // type each. For example, WithCabinetIPUHD with parameter "2" gives Visible, while
                // the same value with "1" or "7" falls through to Collapsed.
                if (parameter.Equals("0"))
                {
                    // string.Compare with two arguments is case-sensitive, so a lowercase type
                    // name does not match.
                    if (string.Compare(modelNameString, ModelType.WithoutCabinetIP.ToString()) == 0) return Visibility.Visible;
                }
                if (parameter.Equals("1"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIPFHD.ToString()) == 0) return Visibility.Visible;
                }
                if (parameter.Equals("2"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIPUHD.ToString()) == 0) return Visibility.Visible;
                }
                if (parameter.Equals("3"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIP8KTWL.ToString()) == 0) return Visibility.Visible;
                }
                if (parameter.Equals("4"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIP8K.ToString()) == 0 ||
                        string.Compare(modelNameString, ModelType.WithCabinetIP4KPILLAR.ToString()) == 0) return Visibility.Visible;
                }
                if (parameter.Equals("5"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIPAllInOne.ToString()) == 0) return Visibility.Visible;
                }
                if (parameter.Equals("6"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIP4KOutdoor.ToString()) == 0 ||
                        string.Compare(modelNameString, ModelType.WithCabinetIP4KOutdoorFascia.ToString()) == 0) return Visibility.Visible;
                }

                // This is reached for any parameter outside "0" to "6", or for a value that is not
                // in its group.
                return Visibility.Collapsed;
            }
            catch (FormatException )
            {
                return Visibility.Collapsed;
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }

        }
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed Visibility is accepted. Any other value throws InvalidCastException,
            // which this method does not catch.
            Visibility visibility = (Visibility)value;

            return visibility == Visibility.Visible ? true : false;
        }
    }
    class StringToIntInverterConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string modelNameString = value.ToString();
                // This uses the same parameter-to-type table as StringToIntConverter, but a match
                // yields Collapsed.
                if (parameter.Equals("0"))
                {
                    if (string.Compare(modelNameString, ModelType.WithoutCabinetIP.ToString()) == 0) return Visibility.Collapsed;
                }
                if (parameter.Equals("1"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIPFHD.ToString()) == 0) return Visibility.Collapsed;
                }
                if (parameter.Equals("2"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIPUHD.ToString()) == 0) return Visibility.Collapsed;
                }
                if (parameter.Equals("3"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIP8KTWL.ToString()) == 0) return Visibility.Collapsed;
                }
                if (parameter.Equals("4"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIP8K.ToString()) == 0 ||
                        string.Compare(modelNameString, ModelType.WithCabinetIP4KPILLAR.ToString()) == 0) return Visibility.Collapsed;
                }
                if (parameter.Equals("5"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIPAllInOne.ToString()) == 0) return Visibility.Collapsed;
                }
                if (parameter.Equals("6"))
                {
                    if (string.Compare(modelNameString, ModelType.WithCabinetIP4KOutdoor.ToString()) == 0 ||
                        string.Compare(modelNameString, ModelType.WithCabinetIP4KOutdoorFascia.ToString()) == 0) return Visibility.Collapsed;
                }

                // A non-match and every caught failure show the element rather than hide it.
                return Visibility.Visible;
            }
            catch (FormatException)
            {
                return Visibility.Visible;
            }
            catch (Exception)
            {
                return Visibility.Visible;
            }

        }
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = (Visibility)value;

            return visibility == Visibility.Visible ? true : false;
        }
    }
}
