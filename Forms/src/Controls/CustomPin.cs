/*
 * A map pin that carries identifiers, clustering state, image styling and optional order and
 * appointment data. Its info-window command is built on first use. When run, it opens an order
 * page through OrderListViewModel.BuildOrderPage, passing OrderId and AppointmentId.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Forms.ViewModels;

using ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Forms.Controls
{
    public class CustomPin : Pin
    {
        public Guid Id
        {
            get;
            set;
        }

        public string NativePinId
        {
            get;
            set;
        }

        public Guid ClusterParentId
        {
            get;
            set;
        }

        public bool IsClustered
        {
            get;
            set;
        }

        public string ImageUrl
        {
            get;
            set;
        }

        public Color? ImageColor
        {
            get;
            set;
        }

        public int? OrderId
        {
            get;
            set;
        }

        public int? AppointmentId
        {
            get;
            set;
        }

        public DateTime? ScheduledDateTime
        {
            get;
            set;
        }

        AsyncRelayCommand _infoWindowTappedCommand;
        /// <summary>
        /// Created on first access and then reused, so every binding to this property gets the same
        /// command instance.
        /// </summary>
        public AsyncRelayCommand InfoWindowTappedCommand => _infoWindowTappedCommand ?? (_infoWindowTappedCommand = new AsyncRelayCommand(
             new Func<CancellationToken, Task>(ExecuteInfoWindowTappedCommand)));

        /// <summary>
        /// OrderId.Value throws InvalidOperationException when OrderId is null, so this command
        /// needs a pin that has an order. The cancellation token is not used.
        /// </summary>
        protected virtual Task ExecuteInfoWindowTappedCommand(CancellationToken t = default(CancellationToken))
        {
            return OrderListViewModel.BuildOrderPage(OrderId.Value, AppointmentId, false);
        }
    }
}
