/*
 * Holds time-zone reference data as a tree in which countries contain regions, and regions contain
 * cities with an offset and coordinates.
 */
using System.Collections.Generic;

namespace LEDDisplayManagement.Helpers
{

    public class TimeZoneData
    {
        /// <summary>
        /// Lists start empty rather than null, so loaders can add entries directly.
        /// </summary>
        public List<CountryData> countries = new List<CountryData>();

        public class CountryData
        {
            public string country;

            public List<RegionData> region = new List<RegionData>();
        }
        public class RegionData
        {
            public string region;
            public List<CityData> cityData = new List<CityData>();
        }
        public class CityData
        {
            public string city;
            public double offset;
            public double latitude;
            public double longitude;
        }
    }

}
