/*
 * Fills the dashboard header from one appointment row. HeaderSetup builds a SQL query from fixed
 * clause methods and reads an open, undeleted appointment with its status color. It then looks up
 * the assigned tech and sets bindable strings for the greeting, today's date, the status color,
 * the appointment label, name, schedule, duration and number. Finally it seeds the view model
 * cache with the appointment's order and appointment ids. When no row is found, or a
 * NullReferenceException occurs during setup, NoAppointmentSetup fills the same strings with
 * placeholders. The GROUP BY and LIMIT clause methods are virtual so subclasses can change them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Views;
using Xamarin.Forms;
using ViewModels;
using System.Linq.Expressions;
using Common.Extensions;
using Telerik.XamarinForms.DataControls.ListView;
using Common.Helpers;

namespace Forms.ViewModels
{
    [ViewType(typeof(DashboardSlotPage))]
    public class DashboardPageViewModel : WidgetListViewModel
    {
        ObservableCollection<ListViewTemplateCell> widgets = new ObservableCollection<ListViewTemplateCell>();
        public string _welcomeTech;
        public string _date;
        public string _appointmentName;
        public string _appointmentString;
        string  _appointmentStatusColor;
        string _appointmentScheduledDateTime;
        string _appointmentScheduledDurationString;
        string _appointmentNumberString;
        public double _widgetListHeight;
        public string InformationalText { get; set; }

        public string WelcomeTech
        {
            get => _welcomeTech;
            set => SetProperty(ref _welcomeTech, value);
        }

        public string Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public string AppointmentName
        {
            get => _appointmentName;
            set => SetProperty(ref _appointmentName, value);
        }
        public string AppointmentString
        {
            get => _appointmentString;
            set => SetProperty(ref _appointmentString, value);
        }
        public string AppointmentStatusColor
        {
            get => _appointmentStatusColor;
            set => SetProperty(ref _appointmentStatusColor, value);
        }
        public string AppointmentScheduledDateTime
        {
            get => _appointmentScheduledDateTime;
            set => SetProperty(ref _appointmentScheduledDateTime, value);
        }
        public string AppointmentScheduledDurationString
        {
            get => _appointmentScheduledDurationString;
            set => SetProperty(ref _appointmentScheduledDurationString, value);
        }
        public string AppointmentNumberString
        {
            get => _appointmentNumberString;
            set => SetProperty(ref _appointmentNumberString, value);
        }
        public double WidgetListHeight
        {
            get => _widgetListHeight;
            set => SetProperty(ref _widgetListHeight, value);
        }
        public DashboardPageViewModel(int slotConfig, string infoText = null, FlowDirection dataFlow = FlowDirection.LeftToRight) : base(slotConfig, dataFlow)
        {
            LocalizationKey = "My Dashboard";
            InformationalText = infoText;
        }

        protected override async Task HeaderSetup()
        {
            // The widget list takes the page height minus 280 units kept for the header. This runs
            // before the try block, so a failure reading MainPage is not handled by the
            // placeholder fallback.
            WidgetListHeight = Application.Current.MainPage.Height - 280;
            try
            {
                var query = CreateHeaderQuery();
                // The query is rebuilt on every setup call, and the result is read as one
                // HeaderDisplay row or null.
                var currentAppointment = await DM.CDB.FindWithQueryAsync<HeaderDisplay>(query);
                ServiceTech tech = null;
                if (currentAppointment != null)
                {
                    // TechsID is a string; a null id skips the lookup, and the greeting then uses
                    // the generic name Service Tech.
                    if (currentAppointment.TechsID != null)
                    {
                        tech = await DM.CDB.FindAsync<ServiceTech>(currentAppointment.TechsID);
                    }
                    string techName = tech != null ? tech.ServiceTechName : "Service Tech";
                    WelcomeTech = createTechGreeting(techName);
                    // The date is month/day/year without zero padding and does not depend on
                    // culture settings, and it is prefixed by the calendar icon.
                    Date = $"{FontIconHelper.Instance.Calander} {DateTime.Today.Month}/{DateTime.Today.Day}/{DateTime.Today.Year}";
                    AppointmentStatusColor = currentAppointment.AppointmentStatusColor;
                    AppointmentString = createAppointmentString(currentAppointment.AppointmentScheduleDateTime);
                    AppointmentName = currentAppointment.AppointmentName;
                    AppointmentScheduledDateTime = createScheduledDateTimeString(currentAppointment.AppointmentScheduleDateTime);
                    // The duration column is an int of hours, so 2 becomes a two-hour TimeSpan.
                    // Minutes are therefore always zero when createDurationString formats it from
                    // here.
                    TimeSpan AppointmentDurationTime = TimeSpan.FromHours(currentAppointment?.AppointmentDurationTime??0);
                    AppointmentScheduledDurationString = createDurationString(AppointmentDurationTime);
                    AppointmentNumberString = FontIconHelper.Instance.Truck + ":" + currentAppointment?.AppointmentNumber;
                    // The cache is seeded with the row's order and appointment ids; OrderId is
                    // nullable on HeaderDisplay.
                    await ViewModelCache.Instance.Initialize(currentAppointment?.OrderId, currentAppointment.AppointmentId);
                }
                else { NoAppointmentSetup(); }
            }
            catch(NullReferenceException)
            {
                // Any NullReferenceException inside the try, from the query, the lookup or the
                // formatting, falls back to the placeholder header and overwrites fields that were
                // already set.
                NoAppointmentSetup();
            }
            
        }
        /// <summary>
        /// Clauses are appended in SQL order: SELECT, FROM, JOIN, WHERE, GROUP BY, ORDER BY, LIMIT.
        /// Each clause ends in a space except the final LIMIT, and GROUP BY is empty by default.
        /// </summary>
        public string CreateHeaderQuery()
        {
            StringBuilder headerQueryBuilder = new StringBuilder();
            TryAppend(headerQueryBuilder, CreateHeaderSelectSection);
            TryAppend(headerQueryBuilder, CreateHeaderFromSection);
            TryAppend(headerQueryBuilder, CreateHeaderJoinSection);
            TryAppend(headerQueryBuilder, CreateHeaderWhereSection);
            TryAppend(headerQueryBuilder, CreateHeaderGroupBySection);
            TryAppend(headerQueryBuilder, CreateHeaderOrderBySection);
            TryAppend(headerQueryBuilder, CreateHeaderLimitSection);
            return headerQueryBuilder.ToString();
        }
        public string CreateHeaderSelectSection()
        {
            // The AS aliases are the HeaderDisplay property names, so renaming one side without
            // the other leaves that property unfilled.
            var desiredProperties = new List<string>
                { 
                    $"{AppointmentAlias}.Id AS AppointmentId",
                    $"{AppointmentAlias}.AssignedTechId AS TechsID",
                    $"{AppointmentAlias}.AppointmentName AS AppointmentName",
                    $"{AppointmentAlias}.OrderId AS OrderId",
                    $"{AppointmentAlias}.ScheduledDateTime AS AppointmentScheduleDateTime",
                    $"{AppointmentAlias}.ScheduledDuration AS AppointmentDurationTime",
                    $"{AppointmentAlias}.AppointmentNumber AS AppointmentNumber",
                    $"{AppointmentStatusAlias}.Color AS AppointmentStatusColor"
                };
            return CreateSelectSection(desiredProperties);
        }
        private const string AppointmentAlias = "app";
        private const string AppointmentStatusAlias = "appStat";
        /// <summary>
        /// Joins the given column expressions with commas after SELECT, or selects * when the list
        /// is null or empty; for example a and b give "SELECT a,b ".
        /// </summary>
        public string CreateHeaderSelectSection(IEnumerable<string> desiredProperties)
        {

            StringBuilder selectClauseBuilder = new StringBuilder("SELECT ");
            selectClauseBuilder.Append(((desiredProperties != null) && desiredProperties.Any()) ? string.Join(",", desiredProperties) : "*");
            selectClauseBuilder.Append(" ");
            return selectClauseBuilder.ToString();
        }
        public string CreateHeaderFromSection()
        {
            return "FROM Appointment app ";
        }
        public string CreateHeaderJoinSection()
        {
            // The inner join drops any appointment that has no matching status row.
            return "INNER JOIN AppointmentStatus appStat ON app.AppointmentStatusId = appStat.Id ";
        }
        public virtual string CreateHeaderGroupBySection()
        {
            return string.Empty;
        }
        /// <summary>
        /// The row count is capped at the slot configuration value passed to the constructor.
        /// </summary>
        public virtual string CreateHeaderLimitSection()
        {
            //Limites to top of list
            return $"LIMIT {SlotConfig}";
        }
        public string CreateHeaderWhereSection()
        {
            // Only appointments that are not deleted, and whose status is neither closed nor
            // deleted, qualify.
            string section = $"WHERE appStat.Closed = 0 " +
            $"AND app.IsDeleted = 0 " +
            $"AND appStat.IsDeleted = 0 ";
            return section;
        }
        public string CreateHeaderOrderBySection()
        {
            // Rows with a null scheduled time sort last; scheduled rows come earliest first.
            return $"ORDER BY CASE WHEN app.ScheduledDateTime IS NULL THEN 1 ELSE 0 END, app.ScheduledDateTime ";
        }

        /// <summary>
        /// An appointment on any other local date, earlier or later, is labelled Next Appointment.
        /// </summary>
        public string createAppointmentString(DateTime datetime)
        {
            // The local date of the stored UTC time is compared with today's local date.
            if (datetime.ToLocalTime().Date == DateTime.Now.Date)
            {
                return "Current Appointment";
            }
            return "Next Appointment";
        }
        public string createDurationString(TimeSpan AppointmentScheduledDuration)
        {
            // Zero or negative durations show N/A. Each part appears only when it is non-zero:
            // 26.5 hours gives Days 1, Hours 2 and Minutes 30, so the text is "Duration: 1 " plus
            // the days word, then " 2" plus the hours abbreviation, then " 30" plus the minutes
            // abbreviation.
            if (AppointmentScheduledDuration > TimeSpan.FromHours(0))
            {
                string days = AppointmentScheduledDuration.Days > 0 ? $" {AppointmentScheduledDuration.Days} {LLR.Instance.Days}" : string.Empty;
                string hours = AppointmentScheduledDuration.Hours > 0 ? $" {AppointmentScheduledDuration.Hours}{LLR.Instance.MobileHoursAbbreviation}" : string.Empty;
                string minutes = AppointmentScheduledDuration.Minutes > 0 ? $" {AppointmentScheduledDuration.Minutes}{LLR.Instance.MobileMinutesAbbreviation}" : string.Empty;

                return "Duration:" + days + hours + minutes;
            }
            return "Duration: N/A";
        }
        public string createScheduledDateTimeString(DateTime datetime)
        {
            // A same-day local date shows only the local short time ("t"); any other date shows
            // the local date and time ("g").
            if (datetime.ToLocalTime().Date == DateTime.Now.Date)
            {
                return "Scheduled: Today " + datetime.ToLocalTime().ToString("t");
            }
            return "Scheduled: " + datetime.ToLocalTime().ToString("g");
        }
        public string createTechGreeting(string techName)
        {
            // Hours 0–11 give morning, 12–17 afternoon and 18–23 evening; the two leading spaces
            // are part of the greeting text.
            int hour = DateTime.Now.Hour;
            if (hour <= 11)
            {
                return "  Good Morning, " + techName;
            }
            if (hour <= 17)
            {
                return "  Good Afternoon, " + techName;
            }
            return "  Good Evening, " + techName;
        }
        /// <summary>
        /// Sets every header string except AppointmentName, which keeps whatever value it last had.
        /// </summary>
        public void NoAppointmentSetup()
        {
            WelcomeTech = createTechGreeting("Service Tech");
            Date = $"{FontIconHelper.Instance.Calander} {DateTime.Today.Month}/{DateTime.Today.Day}/{DateTime.Today.Year}";
            // The status color falls back to the app's DefaultBackgroundColor resource, cast to
            // Color and converted to a hex string.
            AppointmentStatusColor = ((Color)MobileApp.CurrentApp.Resources["DefaultBackgroundColor"]).ToHex();
            AppointmentString = "No New Appointments";
            AppointmentScheduledDateTime = $"Scheduled: N/A";
            AppointmentScheduledDurationString = $"Duration: N/A";
            AppointmentNumberString = FontIconHelper.Instance.Truck + ": N/A";
        }
    }
    /// <summary>
    /// Holds one header query row; TechsID is kept as a string and passed directly to the
    /// ServiceTech lookup.
    /// </summary>
    public class HeaderDisplay
    {
        public int? OrderId { get; set; }
        public int? AppointmentId { get; set; }
        public string AppointmentStatusColor { get; set; }
        public DateTime AppointmentScheduleDateTime { get; set; }
        public string AppointmentNumber { get; set; }
        public string AppointmentName { get; set; }
        public int AppointmentDurationTime { get; set; }
        public string TechsID { get; set; }
    }
}
