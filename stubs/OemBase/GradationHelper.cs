/*
 * Stand-in for the OEM library's GradationHelper (namespace OemBase), which no registry serves.
 * It keeps the colour of the gradation calibration picker as hue, saturation and luminance and
 * gives it out as R, G and B texts (0-255). The picker square runs 0-241 in both directions:
 * left to right is the hue circle (0-360 degrees), top to bottom full to no saturation. The
 * luminance is a percentage (0-100) and scales the brightest channel.
 */
using System;
using System.Globalization;

namespace OemBase
{
    public class GradationHelper
    {
        private const double PickerSize = 241;

        private double hue;
        private double saturation;
        private double luminance = 100;

        public GradationHelper()
        {
            UpdateRGB();
        }

        public string colorR { get; private set; }

        public string colorG { get; private set; }

        public string colorB { get; private set; }

        /// <summary>
        /// Takes hue and saturation from the picker dot's position and recomputes R, G and B.
        /// </summary>
        public void changeColorPicker(double x, double y)
        {
            hue = Clamp(x / PickerSize, 0, 1) * 360;
            saturation = 1 - Clamp(y / PickerSize, 0, 1);
            UpdateRGB();
        }

        /// <summary>
        /// Sets the luminance (a number in the current culture); R, G and B follow when updateColor.
        /// </summary>
        public void changeLuminance(string value, bool updateColor)
        {
            luminance = Clamp(double.Parse(value, CultureInfo.CurrentCulture), 0, 100);
            if (updateColor)
            {
                UpdateRGB();
            }
        }

        public double getLumiValue()
        {
            return luminance;
        }

        /// <summary>
        /// Takes R, G and B as typed; when updatePicker, hue, saturation and luminance follow them.
        /// </summary>
        public void changeTextBox(int r, int g, int b, bool updatePicker)
        {
            r = (int)Clamp(r, 0, 255);
            g = (int)Clamp(g, 0, 255);
            b = (int)Clamp(b, 0, 255);
            SetTexts(r, g, b);
            if (!updatePicker)
            {
                return;
            }

            int max = Math.Max(r, Math.Max(g, b));
            int min = Math.Min(r, Math.Min(g, b));
            double delta = max - min;
            luminance = max / 255.0 * 100;
            saturation = max == 0 ? 0 : delta / max;
            if (delta == 0)
            {
                hue = 0;
            }
            else if (max == r)
            {
                hue = 60 * (((g - b) / delta + 6) % 6);
            }
            else if (max == g)
            {
                hue = 60 * ((b - r) / delta + 2);
            }
            else
            {
                hue = 60 * ((r - g) / delta + 4);
            }
        }

        public void changeRGB(int r, int g, int b)
        {
            changeTextBox(r, g, b, true);
        }

        private void UpdateRGB()
        {
            double value = luminance / 100;
            double chroma = value * saturation;
            double h = (hue % 360) / 60;
            double x = chroma * (1 - Math.Abs(h % 2 - 1));
            double r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = chroma; g = x; break;
                case 1: r = x; g = chroma; break;
                case 2: g = chroma; b = x; break;
                case 3: g = x; b = chroma; break;
                case 4: r = x; b = chroma; break;
                default: r = chroma; b = x; break;
            }
            double m = value - chroma;
            SetTexts(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private void SetTexts(int r, int g, int b)
        {
            colorR = r.ToString(CultureInfo.InvariantCulture);
            colorG = g.ToString(CultureInfo.InvariantCulture);
            colorB = b.ToString(CultureInfo.InvariantCulture);
        }

        private static int ToByte(double channel)
        {
            return (int)Math.Round(Clamp(channel, 0, 1) * 255);
        }

        private static double Clamp(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
