/*
 * Represents a group of pins drawn as one marker, holding its member pins, the pin whose position
 * it uses and a cluster icon image.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;

namespace Forms.Controls
{
    public class ClusterPin : CustomPin
    {
        private CustomPin _centerPin;
        private IEnumerable<CustomPin> _clusteredPins;

        public ClusterPin(IEnumerable<CustomPin> clusteredPins, Guid? newId = null)
        {
            ClusteredPins = clusteredPins;
            // A given newId keeps a known identity; otherwise a fresh one is made, and
            // ClusterManager writes it into each member's ClusterParentId.
            Id = newId ?? Guid.NewGuid();
            ImageUrl = ImagesHelper.Instance.ClusterGps.TrimFileExtension();
        }

        public CustomPin CenterPin { get => _centerPin; set => _centerPin = value; }

        public IEnumerable<CustomPin> ClusteredPins { get => _clusteredPins; set => _clusteredPins = value; }

        /// <summary>
        /// Tapping a cluster's info window does nothing and completes at once.
        /// </summary>
        protected override Task ExecuteInfoWindowTappedCommand(CancellationToken t = default(CancellationToken))
        {
            return Task.FromResult(true);
        }
    }
}
