/*
 * Pairs one actual time entry with its order's site address and coordinates, and derives display
 * text from them. That text covers an address that falls back to coordinates, the total hours
 * split into hour and minute parts, the start-end span and an order label.
 */
using System;

using Common.Extensions;
using Common.Helpers;

namespace Common.Models
{
    public class OrdersAndTimes
    {
        public int ActualTimeId { get; set; }
        public double? ActualTimeTotalHours { get; set; }
        public int? ActualTimeLaborTypeId { get; set; }
        public DateTime ActualTimeStartTime { get; set; } = new DateTime();
        public DateTime ActualTimeEndTime { get; set; } = new DateTime();
        public int? OrderId { get; set; }
        public int? OrderNumber { get; set; }
        public string OrderSiteAddress1 { get; set; }
        public string OrderSiteCity { get; set; }
        public string OrderSiteRegion { get; set; }
        public string OrderSitePostalCode { get; set; }
        public double? OrderLatitude { get; set; }
        public double? OrderLongitude { get; set; }

        /// <summary>
        /// Always at least two spaces because of the separators, so CompleteAddress falls back to
        /// LatLong only when all three parts are blank; OrderSiteRegion is not included.
        /// </summary>
        public string StreetAddress => OrderSiteAddress1 + " "
                                               + OrderSiteCity + " "
                                               + OrderSitePostalCode;

        public string LatLong => $"{OrderLatitude}, {OrderLongitude}";

        public string CompleteAddress => string.IsNullOrWhiteSpace(StreetAddress) ? LatLong : StreetAddress;

        public TimeSpan TotalTime => TimeSpan.FromHours(ActualTimeTotalHours ?? 0);

        /// <summary>
        /// TimeSpan.Hours is the hours component (0 to 23): 1.75 total hours gives 1 hour and 45
        /// minutes, while 25.5 gives 1 hour and 30 minutes.
        /// </summary>
        public string TotalTimeHours => $"{TotalTime.Hours}{LLR.Instance.MobileHoursAbbreviation}";

        public string TotalTimeMinutes => $"{TotalTime.Minutes}{LLR.Instance.MobileMinutesAbbreviation}";

        public string TotalTimeSpanAsString
        {
            get
            {
                // ToLocalTime treats Unspecified-kind values as UTC.
                var time = ActualTimeStartTime.ToLocalTime().ToString("hh:mm tt");
                time += " - ";
                time += ActualTimeEndTime.ToLocalTime().ToString("hh:mm tt");
                return time;
            }
        }

        /// <summary>
        /// A null OrderNumber compares false, so null, zero and negative numbers all give "New
        /// Mobile Order".
        /// </summary>
        public string FormattedOrderNumber => OrderNumber > 0 ? $"OrderNumber: {OrderNumber}" : "New Mobile Order";
    }
}
