// Stand-in for Mono.Android's Android.Locations: the location manager keeps the proximity alerts it is given.
using System.Collections.Generic;
using Android.App;

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public class ProximityAlert
        {
            public double Latitude { get; set; }

            public double Longitude { get; set; }

            public float Radius { get; set; }

            public long Expiration { get; set; }

            public PendingIntent Intent { get; set; }
        }

        /// <summary>The alerts added (the device side fires them with the "entering" extra).</summary>
        public IList<ProximityAlert> ProximityAlerts { get; } = new List<ProximityAlert>();

        public void AddProximityAlert(double latitude, double longitude, float radius, long expiration, PendingIntent intent)
        {
            ProximityAlerts.Add(new ProximityAlert { Latitude = latitude, Longitude = longitude, Radius = radius, Expiration = expiration, Intent = intent });
        }
    }
}
