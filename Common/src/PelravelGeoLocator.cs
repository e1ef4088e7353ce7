/*
 * Supplies a device location through Xamarin.Essentials geolocation. A real lookup runs only when
 * ShouldBypassCheckIfGPSIsEnabled is set. Otherwise callers get a zero-coordinate placeholder
 * position.
 */
using Xamarin.Essentials;
using System;
using System.Threading.Tasks;

namespace Common
{
    public class PelravelGeoLocator : IPelravelGeoLocator
    {
        protected static IPelravelGeoLocator _instance;

        [Obsolete]
        public static IPelravelGeoLocator Instance
        {
            get
            {
                return _instance ?? (_instance = new PelravelGeoLocator());
            }
        }

        [Obsolete]
        public bool ShouldBypassCheckIfGPSIsEnabled { get; set; }

        /// <summary>
        /// Builds a new placeholder on every access, stamped with the current time.
        /// </summary>
        public Location EmptyPosition => new Location()
        {
            Accuracy = 0d,
            Altitude = 0d,
            Latitude = 0,
            Longitude = 0,
            Speed = 0d,
            Timestamp = DateTimeOffset.Now
        };

        [Obsolete]
        public virtual Task<Location> GetPosition(GeolocationAccuracy desiredAccuracy = GeolocationAccuracy.Medium, int? timeoutInSeconds = null)
        {
            // This catch only covers exceptions thrown while starting the lookup, and a failure
            // inside the returned task reaches the awaiting caller.
            try
            {
                // A null timeout uses DefaultTimeoutInSeconds, which gives a 30-second request
                // unless changed.
                if (ShouldBypassCheckIfGPSIsEnabled)
                    return Geolocation.GetLocationAsync(new GeolocationRequest(desiredAccuracy, TimeSpan.FromSeconds(timeoutInSeconds ?? DefaultTimeoutInSeconds)));
            }
            catch (Exception)
            {
                //whatever failure there is, fall back gracefully
            }
            return Task.FromResult(EmptyPosition);
        }

        [Obsolete]
        public int DefaultTimeoutInSeconds { get; set; } = 30;
    }
}
