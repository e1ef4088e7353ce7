/*
 * Computes great-circle distances with the haversine formula, where the radius passed in sets the
 * result's unit. Raw coordinate pairs always give miles, while Location pairs use the device
 * region's radius, and UnitString names that same unit.
 */
using System;
using System.Globalization;

using Common.Helpers;

using Xamarin.Essentials;

namespace Forms.Helpers
{
    /// <summary>
    /// Great-circle (haversine) distances: in miles between two coordinate pairs, and between two
    /// locations in the unit of the device's region (miles or kilometres).
    /// </summary>
    public static class DistanceCalcHelper
    {
        private const double EarthRadiusInMiles = 3959d;
        private const double EarthRadiusInKilometers = 6371d;
        private const double MetersPerMile = 1609.344d;

        public static double LocalizedEarthRadius => RegionInfo.CurrentRegion.IsMetric ? EarthRadiusInKilometers : EarthRadiusInMiles;

        /// <summary>
        /// Compares against the miles radius rather than reading IsMetric again, so the label
        /// always matches the radius in use.
        /// </summary>
        public static string UnitString => LocalizedEarthRadius == EarthRadiusInMiles ? LLR.Instance.Miles : LLR.Instance.Kilometers;

        public static double DistanceBetween(double latitude1, double longitude1, double latitude2, double longitude2) =>
            Haversine(latitude1, longitude1, latitude2, longitude2, EarthRadiusInMiles);

        public static double DistanceBetween(Location from, Location to) =>
            Haversine(from.Latitude, from.Longitude, to.Latitude, to.Longitude, LocalizedEarthRadius);

        /// <summary>
        /// Rounds to the nearest whole metre; for example, 1.5 miles is 2414.016 metres, which
        /// gives 2414.
        /// </summary>
        public static int ConvertMilesToMeter(double miles) => (int)Math.Round(miles * MetersPerMile);

        private static double Haversine(double latitude1, double longitude1, double latitude2, double longitude2, double radius)
        {
            double dLat = ToRadians(latitude2 - latitude1);
            double dLon = ToRadians(longitude2 - longitude1);
            // The square of half the chord length between the two points on a unit sphere, which
            // stays between 0 and 1.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRadians(latitude1)) * Math.Cos(ToRadians(latitude2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Atan2 turns the value into the central angle in radians, and the radius scales it to
            // a distance.
            return radius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180d;
    }
}
