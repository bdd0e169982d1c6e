/*
 * Checks SunriseSunsetCalculator against two reference sunrise and sunset times, allowing four
 * minutes either way. The calculator returns DateTimes that are converted to UTC before their time
 * of day is compared.
 */
using System;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class SunriseSunsetCalculatorTests
    {
        // Published times (UTC): equator at Greenwich on the March equinox; Seoul at the June solstice.
        [Theory]
        [InlineData(2024, 3, 20, 0.0, 0.0, "06:04", "18:10")]
        [InlineData(2024, 6, 21, 37.5665, 126.978, "20:11", "10:57")]
        public void RiseAndSetTimes_MatchPublishedTimes(int year, int month, int day, double latitude, double longitude, string rise, string set)
        {
            var times = new SunriseSunsetCalculator().GetSunriseSunsetTimes(new DateTime(year, month, day), latitude, longitude);

            AssertNear(rise, times[0]);
            AssertNear(set, times[1]);
        }

        private static void AssertNear(string expectedUtc, DateTime actualLocal)
        {
            // Only the time of day is compared, so the Seoul sunrise at 20:11 UTC matches although
            // it falls on the UTC day before.
            double minutes = Math.Abs((actualLocal.ToUniversalTime().TimeOfDay - TimeSpan.Parse(expectedUtc)).TotalMinutes);
            Assert.True(minutes <= 4, expectedUtc + " vs " + actualLocal.ToUniversalTime().ToString("HH:mm"));
        }
    }
}
