/*
 * Shows the one open appointment in a dashboard widget. A SQL query built from the From, Join,
 * Where and OrderBy overrides picks one appointment row, and its order and appointment ids are
 * passed to ViewModelCache.Instance.Initialize. Only the status color is kept locally from that
 * row. Every other display property reads the cached CurrentAppointment or CurrentOrder, so before
 * LoadDataAction completes they yield null or only their fixed text. Tapping opens either the
 * appointment page or the order page, depending on whether the cache holds an order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class CurrentAppointmentWidgetViewModel : BaseWidgetViewModel<Appointment>
    {
        public string AppointmentName => ViewModelCache.Instance.CurrentAppointment?.AppointmentName;

        public override string TabletNormalDefault { get => "PhoneNormalDefault"; }

        const string AppointmentAlias = "app";
        const string AppointmentStatusAlias = "appStat";

        string _appointmentStatusColor;
        public string AppointmentStatusColor { get => _appointmentStatusColor; set => SetProperty(ref _appointmentStatusColor, value); }
        public string AppointmentScheduledDateTime
        {
            get
            {
                // Returns null when there is no appointment or no schedule.
                if (ViewModelCache.Instance.CurrentAppointment?.ScheduledDateTime.HasValue != true)
                    return null;
                DateTime localSchedDT = ViewModelCache.Instance.CurrentAppointment.ScheduledDateTime.Value;

                // The date test compares the local date of the schedule against today's local date,
                // matching the displayed local time.
                return localSchedDT.ToLocalTime().Date == DateTime.Now.Date
                    ? $"Scheduled: Today {localSchedDT.ToLocalTime().ToString("t")}"
                    : $"Scheduled: {localSchedDT.ToLocalTime().ToString("g")}";
            }
        }
        /// <summary>
        /// ScheduledDuration is taken as a number of hours; with no cached appointment or no
        /// duration the span is zero.
        /// </summary>
        public TimeSpan AppointmentScheduledDuration => TimeSpan.FromHours(ViewModelCache.Instance.CurrentAppointment?.ScheduledDuration ?? 0);
        public string AppointmentScheduledDurationString
        {
            get
            {
                // Each part is added only when nonzero. For example, 26.5 hours (1 day, 2 hours,
                // 30 minutes) gives "Duration: 1 Days 2h 30m" with the localized labels, and a
                // zero duration gives just "Duration:". Days are spaced from their label, while
                // hours and minutes are not.
                string scheduledDurationDays = AppointmentScheduledDuration.Days > 0 ? $" {AppointmentScheduledDuration.Days} {LLR.Instance.Days}" : string.Empty;
                string scheduledDurationHours = AppointmentScheduledDuration.Hours > 0 ? $" {AppointmentScheduledDuration.Hours}{LLR.Instance.MobileHoursAbbreviation}" : string.Empty;
                string scheduledDurationMinutes = AppointmentScheduledDuration.Minutes > 0 ? $" {AppointmentScheduledDuration.Minutes}{LLR.Instance.MobileMinutesAbbreviation}" : string.Empty;

                return $"Duration:{scheduledDurationDays}{scheduledDurationHours}{scheduledDurationMinutes}";
            }
        }
        public string AppointmentNotes => ViewModelCache.Instance.CurrentAppointment?.Notes;
        /// <summary>
        /// With no cached appointment the number part is empty, leaving only the icon and the
        /// colon; OrderNumberString behaves the same way for the order.
        /// </summary>
        public string AppointmentNumberString => $"{FontIconHelper.Instance.Truck}:{ViewModelCache.Instance.CurrentAppointment?.AppointmentNumber}";

        public string OrderNumberString => $"{FontIconHelper.Instance.Clipboard}:{ViewModelCache.Instance.CurrentOrder?.OrderNumber}";
        public ICommand LocationCommand => ViewModelCache.Instance.AddressCommand;
        public CurrentAppointmentWidgetViewModel(Widget widget) : base(widget)
        {
            TapEnabled = true;
            // The column aliases AppointmentId, OrderId and AppointmentStatusColor match the
            // property names of SimpleAppointment, which is how the query row maps onto that
            // class.
            DesiredPropertiesForQuery = new List<string>() {
                $"{AppointmentAlias}.Id AS AppointmentId", $"{AppointmentAlias}.OrderId AS OrderId",
                $"{AppointmentStatusAlias}.Color AS AppointmentStatusColor"
            };
        }
        protected override async Task LoadDataAction()
        {
            //query for the SimpleAppointment and get the latest from DB
            SimpleAppointment appt = await DM.CDB.FindWithQueryAsync<SimpleAppointment>(CreateQuery());
            // A missing row leaves the color null and passes null ids to Initialize; the display
            // properties reflect the row only after Initialize completes.
            AppointmentStatusColor = appt?.AppointmentStatusColor; //must be initialized albeit asynchronously
            await ViewModelCache.Instance.Initialize(appt?.OrderId, appt?.AppointmentId);

            //we have to give the ColorView an opportunity
            await Task.Delay(1000).ContinueWith(t => ExecuteChangeView(default));
        }

        /// <summary>
        /// The selection animation runs first. With no cached order, the cache is re-initialized
        /// from the appointment id alone and the appointment page opens; otherwise the order page
        /// is built from both cached ids.
        /// </summary>
        protected override async Task ExecuteTapAction()
        {
            await PerformSelectionAnimation();
            if (ViewModelCache.Instance.CurrentOrder == null)
            {
                await ViewModelCache.Instance.Initialize(null, ViewModelCache.Instance.AppointmentId);
                AppointmentViewModel apptVM = new AppointmentViewModel(ViewModelCache.Instance.AppointmentId);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(apptVM));
            }
            else
            {
                await OrderListViewModel.BuildOrderPage(ViewModelCache.Instance.OrderId, ViewModelCache.Instance.AppointmentId);
            }
        }

        /// <summary>
        /// Appends the appointment alias after the base FROM text, which the join, filter and
        /// ordering sections rely on.
        /// </summary>
        public override string CreateFromSection()
        {
            return $"{base.CreateFromSection()}{AppointmentAlias} ";
        }
        /// <summary>
        /// The inner join keeps only appointments that have a matching status row, whose Closed and
        /// IsDeleted flags the where section then tests.
        /// </summary>
        public override string CreateJoinSection()
        {
            return $"INNER JOIN AppointmentStatus {AppointmentStatusAlias} ON {AppointmentAlias}.AppointmentStatusId = appStat.Id ";
        }
        /// <summary>
        /// Passes only open (Closed = 0), undeleted appointments whose status is also undeleted.
        /// </summary>
        public override string CreateWhereSection()
        {
            return $"WHERE {AppointmentStatusAlias}.Closed = 0 AND {AppointmentAlias}.IsDeleted = 0 AND {AppointmentStatusAlias}.IsDeleted = 0";
        }
        /// <summary>
        /// Rows with no ScheduledDateTime sort after scheduled ones; the clause sets no order
        /// within each group.
        /// </summary>
        public override string CreateOrderBySection()
        {
            return "ORDER BY CASE WHEN app.ScheduledDateTime IS NULL THEN 1 ELSE 0 END ";
        }
    }

    /// <summary>
    /// Target of the single-row widget query; its property names match the aliases in
    /// DesiredPropertiesForQuery.
    /// </summary>
    public class SimpleAppointment
    {
        public int? OrderId { get; set; }
        public int? AppointmentId { get; set; }
        public string AppointmentStatusColor { get; set; }
    }
}
