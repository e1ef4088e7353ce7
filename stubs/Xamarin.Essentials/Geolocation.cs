// Stand-in for Xamarin.Essentials: the served build throws on this platform, so the device's side
// stands in here. Only the members the app calls.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public double? Accuracy { get; set; }
        public double? Speed { get; set; }
        public double? Course { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The device's last fix; null until the device has one (the phone's position sets it).</summary>
        public static Location LastKnownLocation { get; set; }

        public static Task<Location> GetLastKnownLocationAsync()
            => Task.FromResult(LastKnownLocation);

        /// <summary>The device answers a fix request with a new fix where it is, or none while it has no position.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
            => Task.FromResult(LastKnownLocation == null ? null : LastKnownLocation = new Location(LastKnownLocation.Latitude, LastKnownLocation.Longitude));
    }

    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }
}
