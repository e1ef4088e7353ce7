/*
 * Appointment list cell: it passes the appointment id to the base entity cell, keeps the order id,
 * and uses a named color from the app resources, converted to hex, as the title color. Comparison
 * uses the aggregated property string.
 */
using System;
using Forms.Helpers;
using Forms.Views;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using ViewModels.Infos;


namespace Forms.ViewModels
{
    public class AppointmentCellViewModel : EntityCellViewModel
    {
        public int? OrderId { get; set; }

        public DateTime? ScheduledDateTime { get; set; }

        public AppointmentCellViewModel(CellInfo info, int appointmentId, int? orderId, IAppSettings appSettings) : base(info, appointmentId, appSettings)
        {
            OrderId = orderId;
            TitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
        }

        protected override string GetDefaultComparisonString()
        {
            return GetAggregatedPropertiesForComparison();
        }
    }
}
