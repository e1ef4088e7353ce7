/*
 * Groups map pins into clusters for one zoom level. Each pin's coordinates are projected onto a
 * Mercator pixel grid and the distances are scaled down to that zoom. Each remaining pin in turn
 * takes in the later pins near it. The result mixes ClusterPin objects with lone CustomPin
 * objects, and the input pins' IsClustered and ClusterParentId are changed along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Forms.Controls
{
    public class ClusterManager
    {
        /// <summary>
        /// This is 2^28, half the projected world width at base scale, so longitude 0 and the
        /// equator both map to this coordinate.
        /// </summary>
        private const int _offset = 268435456;
        private const double _radius = _offset / Math.PI;

        private static double LongitudeToX(double longitude)
        {
            // Linear in longitude: 180 gives _offset + _radius * pi = 2^29, and -180 gives 0.
            return Math.Round(_offset + _radius * longitude * Math.PI / 180);
        }

        private static double LatitudeToY(double latitude)
        {
            // Mercator y, where the equator gives _offset and northern latitudes give smaller y.
            return Math.Round(_offset - _radius * Math.Log((1 + Math.Sin(latitude * Math.PI / 180)) / (1 - Math.Sin(latitude * Math.PI / 180))) / 2);
        }

        private static int PixelDistance(double latitude1, double longitude1, double latitude2, double longitude2, int zoom)
        {
            var x1 = LongitudeToX(longitude1);
            var y1 = LatitudeToY(latitude1);

            var x2 = LongitudeToX(longitude2);
            var y2 = LatitudeToY(latitude2);

            // The base-scale distance is truncated, then shifted right by 21 - zoom, halving it
            // for each level below 21; for example, 640 base pixels at zoom 16 shift by 5 to 20.
            return (int)Math.Sqrt(Math.Pow((x1 - x2), 2) + Math.Pow((y1 - y2), 2)) >> (21 - zoom);
        }

        public static List<CustomPin> Cluster(IEnumerable<CustomPin> pins, int distance, int zoom)
        {
            // At zoom 17 and above nothing is grouped and the pins keep their old flags; this also
            // keeps the shift in PixelDistance at 5 or more.
            if (zoom >= 17) return pins.ToList();

            var merged = new List<CustomPin>();
            var customPins = pins.ToList();

            while (customPins.Count > 0)
            {
                var clusteredPins = new List<CustomPin>();
                var pin = customPins.First();

                customPins.Remove(pin);

                // Only closeness to the seed counts, so a pin near another absorbed pin but not
                // near the seed waits for a later round.
                foreach (var neighbor in customPins)
                {
                    var pixelDistance = PixelDistance(
                        pin.Position.Latitude, pin.Position.Longitude,
                        neighbor.Position.Latitude, neighbor.Position.Longitude,
                        zoom);

                    // The comparison is strict, so a pin exactly at the threshold stays separate.
                    if (distance > pixelDistance)
                    {
                        neighbor.IsClustered = true;
                        clusteredPins.Add(neighbor);
                    }
                }

                if (clusteredPins.Any())
                {
                    // Absorbed pins are dropped so that each pin ends up in only one entry of
                    // merged.
                    customPins = customPins.Except(clusteredPins).ToList();

                    pin.IsClustered = true;
                    clusteredPins.Add(pin);

                    // The cluster takes the seed's position and address, not an average of its
                    // members.
                    var cluster = new ClusterPin(clusteredPins)
                    {
                        Label = pin.Address,
                        Address = pin.Address,
                        Position = pin.Position,
                        CenterPin = pin
                    };

                    foreach (var clusteredPin in clusteredPins)
                    {
                        clusteredPin.ClusterParentId = cluster.Id;
                    }
                    merged.Add(cluster);
                }
                else
                {
                    // Clearing these removes cluster membership left over from an earlier call.
                    pin.IsClustered = false;
                    pin.ClusterParentId = Guid.Empty;
                    merged.Add(pin);
                }
            }

            return merged;
        }
    }
}
