/*
 * Picks a background brush for a bound element from five multi-binding values, read in a fixed
 * order: an index, a front flag, a device index, a ModelType and a mouse-over flag. For the two
 * outdoor cabinet model types the device index selects the shade set, and for every other type the
 * index does. Each set has a base shade, a hover shade and a not-front shade. Unmatched indexes
 * fall back to Brushes.Gray, and the converter only works one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement.Converters
{
    internal class IntToBackgroundConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[]
       values, Type targetType, object parameter,
       CultureInfo culture)
        {
           SolidColorBrush brush = null;

            // Each cast assumes the binding supplies all five values in this order with these
            // types; a missing entry, an unset value or a different type makes the index or cast
            // throw rather than yield a default brush.
            int index = (int)values[0];
            bool isFront = (bool)values[1];
            int devIndex = (int)values[2];
            var type = (ModelType)values[3];
            bool isMouseOver = (bool)values[4];

            // BrushConverter parses each hex string below, and its object result is cast to
            // SolidColorBrush.
            var col = new BrushConverter();

            if (type == ModelType.WithCabinetIP4KOutdoor || type == ModelType.WithCabinetIP4KOutdoorFascia)
            {
                // Under these two model types only device indexes 0 and 1 get a shade set, and the
                // index value is ignored.
                switch (devIndex)
                {
                    case 0:
                        brush = (SolidColorBrush)col.ConvertFromString("#58c814");
                        // The checks run in order, so the not-front shade overrides the hover
                        // shade: device index 0 with hover on and isFront false yields "#a2cd9f".
                        if (isMouseOver)
                            brush = (SolidColorBrush)col.ConvertFromString("#8ad95b");
                        if (!isFront)
                            brush = (SolidColorBrush)col.ConvertFromString("#a2cd9f");
                        break;
                    case 1:
                        brush = (SolidColorBrush)col.ConvertFromString("#af75ff");
                        if (isMouseOver)
                            brush = (SolidColorBrush)col.ConvertFromString("#c79fff");
                        if (!isFront)
                            brush = (SolidColorBrush)col.ConvertFromString("#bcb4e6");
                        break;
                    default:
                        brush = Brushes.Gray;
                        break;
                }
            }
            else
            {
                // Here the index decides and the device index is ignored; indexes 0 and 3 share
                // one set, 1 and 2 reuse the sets of device indexes 1 and 0, and any other value,
                // negatives included, is gray.
                switch (index)
                {
                    case 0:
                    case 3:
                        //default gray color
                        brush = (SolidColorBrush)col.ConvertFromString("#747f8a");
                        //Mouseover color
                        if (isMouseOver)
                            brush = (SolidColorBrush)col.ConvertFromString("#9fa8b1");
                        if (!isFront)
                            brush = (SolidColorBrush)col.ConvertFromString("#b2beca");
                        break;
                    case 1:
                        brush = (SolidColorBrush)col.ConvertFromString("#af75ff");
                        if (isMouseOver)
                            brush = (SolidColorBrush)col.ConvertFromString("#c79fff");
                        if (!isFront)
                            brush = (SolidColorBrush)col.ConvertFromString("#bcb4e6");

                        break;

                    case 2:
                        brush = (SolidColorBrush)col.ConvertFromString("#58c814");
                        if (isMouseOver)
                            brush = (SolidColorBrush)col.ConvertFromString("#8ad95b");
                        if (!isFront)
                            brush = (SolidColorBrush)col.ConvertFromString("#a2cd9f");
                        break;
                    default:
                        brush = Brushes.Gray;
                        break;
                }
            }
            col = null;
            return brush;
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
