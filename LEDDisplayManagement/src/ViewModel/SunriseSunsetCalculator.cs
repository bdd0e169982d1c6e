/*
 * Sunrise and sunset of one day at a latitude/longitude, by the sunrise equation of the
 * Almanac for Computers (zenith 90°50' for refraction and the sun's radius). The times come back
 * in the local time of this computer. Where the sun does not rise or set that day (polar night
 * or day), the hour angle is clamped, which puts both times at solar noon or midnight.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;

    public class SunriseSunsetCalculator
    {
        private const double Zenith = 90.833;

        /// <summary>
        /// Returns [sunrise, sunset] of the given date.
        /// </summary>
        public List<DateTime> GetSunriseSunsetTimes(DateTime date, double latitude, double longitude)
        {
            return new List<DateTime> { GetTime(date, latitude, longitude, true), GetTime(date, latitude, longitude, false) };
        }

        private static DateTime GetTime(DateTime date, double latitude, double longitude, bool rising)
        {
            double lngHour = longitude / 15;
            double t = date.DayOfYear + (((rising ? 6 : 18) - lngHour) / 24);
            double meanAnomaly = (0.9856 * t) - 3.289;
            double trueLongitude = Normalize(meanAnomaly + (1.916 * Sin(meanAnomaly)) + (0.020 * Sin(2 * meanAnomaly)) + 282.634, 360);
            double rightAscension = Normalize(Degrees(Math.Atan(0.91764 * Tan(trueLongitude))), 360);
            rightAscension += (Math.Floor(trueLongitude / 90) * 90) - (Math.Floor(rightAscension / 90) * 90);
            double sinDeclination = 0.39782 * Sin(trueLongitude);
            double cosDeclination = Math.Cos(Math.Asin(sinDeclination));
            double cosHourAngle = (Cos(Zenith) - (sinDeclination * Sin(latitude))) / (cosDeclination * Cos(latitude));
            double hourAngle = Degrees(Math.Acos(Math.Max(-1, Math.Min(1, cosHourAngle))));
            double localMeanTime = ((rising ? 360 - hourAngle : hourAngle) / 15) + (rightAscension / 15) - (0.06571 * t) - 6.622;
            double utcHours = Normalize(localMeanTime - lngHour, 24);
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc).AddHours(utcHours).ToLocalTime();
        }

        private static double Sin(double degrees)
        {
            return Math.Sin(degrees * Math.PI / 180);
        }

        private static double Cos(double degrees)
        {
            return Math.Cos(degrees * Math.PI / 180);
        }

        private static double Tan(double degrees)
        {
            return Math.Tan(degrees * Math.PI / 180);
        }

        private static double Degrees(double radians)
        {
            return radians * 180 / Math.PI;
        }

        private static double Normalize(double value, double range)
        {
            return ((value % range) + range) % range;
        }
    }
}
