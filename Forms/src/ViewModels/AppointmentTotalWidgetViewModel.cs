/*
 * Counts today's appointments by status and feeds those counts to a text display and a
 * color-banded gauge for a dashboard widget. LoadDataAction runs the query assembled from the
 * Create*Section overrides, loads the matching AppointmentStatus rows in a second query, and
 * attaches each one to its appointment. Assigning the private Appointments property then raises
 * change notifications for every count, label and gauge property derived from it. After a 1.5
 * second pause the load calls ExecuteChangeView. A tap opens the appointment list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.Helpers;
using Forms.ViewModels;
using Forms.Views;
using SQLite;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// The layout keys below select a text view by default and a gauge view as the alternate on
    /// both phone and tablet.
    /// </summary>
    public class AppointmentTotalWidgetViewModel : BaseWidgetViewModel<Appointment>
    {
        private IEnumerable<Appointment> _appointments;
        public override string PhoneNormalDefault => "TextDisplay";
        public override string PhoneNormalAlt => "GaugeDisplay";
        public override string TabletNormalDefault => "TextDisplay";
        public override string TabletNormalAlt => "GaugeDisplay";
        /// <summary>
        /// The join and where clauses refer to the two tables through these aliases, so they must
        /// match the alias that CreateFromSection appends.
        /// </summary>
        private const string AppointmentAlias = "app";
        private const string AppointmentStatusAlias = "appStat";

        public string TruckString => FontIconHelper.Instance.Truck ?? "";
        public string CheckString => FontIconHelper.Instance.Check ?? "";

        public AppointmentTotalWidgetViewModel(Widget widget) : base(widget)
        {
            Appointments = Enumerable.Empty<Appointment>();
            TapEnabled = true;

            DesiredPropertiesForQuery = new List<string>
            {
                "app.Id", //should have the same name as a porperty inside the Generated Model Class
                "AppointmentStatusId" //should have the same name as a porperty inside the Generated Model Class
            };
        }

        /// <summary>
        /// This is the only state the counts and the gauge read, so the setter raises change
        /// notifications for each derived property and bindings refresh after one assignment.
        /// </summary>
        private IEnumerable<Appointment> Appointments
        {
            get => _appointments;
            set
            {
                SetProperty(ref _appointments, value);
                OnPropertyChanged(nameof(RemainingAppointmentCount));
                OnPropertyChanged(nameof(CompletedAppointmentCount));
                OnPropertyChanged(nameof(TotalAppointmentCount));
                OnPropertyChanged(nameof(RemainingAppointmentCountString));
                OnPropertyChanged(nameof(CompletedAppointmentCountString));
                OnPropertyChanged(nameof(AppointmentGaugeRanges));
            }
        }

        /// <summary>
        /// Builds one gauge band per status color, laid end to end in the order the dictionary
        /// lists its keys. Each band runs from the running total to the running total plus that
        /// color's count, because From is assigned before the compound assignment in To changes
        /// current. For example, two appointments with color A followed by three with color B give
        /// bands 0–2 and 2–5, so the gauge spans the total count.
        /// </summary>
        public Telerik.XamarinForms.DataVisualization.Gauges.GaugeRangesDefinition AppointmentGaugeRanges
        {
            get
            {
                var result = new Telerik.XamarinForms.DataVisualization.Gauges.GaugeRangesDefinition();
                var statusTypes = CountAppointmentStatusTypesByColor();
                double current = 0;
                foreach (var colors in statusTypes.Keys)
                {
                    result.Ranges.Add(new Telerik.XamarinForms.DataVisualization.Gauges.GaugeRange
                    {
                        From = current,
                        To = current += statusTypes[colors],
                        Color = Color.FromHex(colors)
                    });
                }
                return result;
            }
        }

        /// <summary>
        /// Both counts read AppointmentStatus.Closed, so they rely on LoadDataAction having
        /// attached a status to each appointment.
        /// </summary>
        public int RemainingAppointmentCount => Appointments.Count(a => a.AppointmentStatus.Closed == false);

        public int CompletedAppointmentCount => Appointments.Count(a => a.AppointmentStatus.Closed == true);
        public int TotalAppointmentCount => Appointments.Count();

        /// <summary>
        /// The count and the icon glyph appear on separate lines, and the glyph falls back to an
        /// empty string when the icon helper returns null.
        /// </summary>
        public string RemainingAppointmentCountString => string.Format("{0} \n {1}", RemainingAppointmentCount, TruckString);

        public string CompletedAppointmentCountString => string.Format("{0} \n {1}", CompletedAppointmentCount, CheckString);

        protected override async Task LoadDataAction()
        {
            // The bounds cover the current local calendar day, expressed in UTC. todayEnd is one
            // tick before the next local midnight, and the query compares with "<", so the final
            // tick is excluded.
            var todayStart = DateTime.Now.Date.ToUniversalTime();
            var todayEnd = DateTime.Now.AddDays(1).Date.AddTicks(-1).ToUniversalTime();

            var apptStats = new List<AppointmentStatus>();
            var AppStatColums = new List<string>()
            {
                "Id","CodeNumber","Closed","Color"
            };

            // The two values fill the query's ? placeholders in order: first the start bound (>=),
            // then the end bound (<).
            var appointments = await DM.CDB.QueryAsync<Appointment>(CreateQuery(), todayStart, todayEnd);

            // The status rows come from a second query that filters on the status ids collected
            // from the loaded appointments.
            apptStats = await DM.CDB.QueryAsync<AppointmentStatus>($@"SELECT {string.Join(",", AppStatColums)} FROM AppointmentStatus WHERE Id IN ({string.Join(",", appointments.Select(a => a.AppointmentStatusId))})");
            foreach (var appt in appointments)
            {
                // SingleOrDefault throws if two loaded status rows share an Id, and it leaves the
                // status null if no row matches.
                appt.AppointmentStatus = apptStats.SingleOrDefault(stat => stat.Id == appt.AppointmentStatusId);
            }
            Appointments = appointments;

            // The load does not finish until the 1.5 second pause and the ExecuteChangeView
            // continuation have run.
            await Task.Delay(1500).ContinueWith(t => ExecuteChangeView());
        }

        protected override async Task ExecuteTapAction()
        {
            await base.ExecuteTapAction();

            var page = ViewFactory.CreatePage<AppointmentListViewModel>(new AppointmentListViewModel());
            await FormsNavigator.Instance.PushAsync(page);
        }

        /// <summary>
        /// Tallies appointments per status color string. For example, statuses colored A, A, B give
        /// {A: 2, B: 1}.
        /// </summary>
        private Dictionary<string, int> CountAppointmentStatusTypesByColor()
        {
            var result = new Dictionary<string, int>();
            foreach (var appt in Appointments)
            {
                if (result.ContainsKey(appt.AppointmentStatus.Color))
                {
                    result[appt.AppointmentStatus.Color] += 1;
                }
                else
                {
                    result[appt.AppointmentStatus.Color] = 1;
                }
            }

            return result;
        }

        public override string CreateFromSection()
        {
            return base.CreateFromSection() + AppointmentAlias + " ";
        }

        public override string CreateJoinSection()
        {
            // An inner join, so an appointment appears only if its status row exists, and the
            // where clause then excludes deleted statuses.
            return "INNER JOIN AppointmentStatus " + AppointmentStatusAlias + " ON " + AppointmentAlias + ".AppointmentStatusId = " + AppointmentStatusAlias + ".Id ";
        }

        public override string CreateWhereSection()
        {
            return "WHERE " + AppointmentAlias + ".ScheduledDateTime >= ?" +
               " AND " + AppointmentAlias + ".ScheduledDateTime < ?" +
               " AND " + AppointmentAlias + ".IsDeleted = 0" +
               " AND " + AppointmentStatusAlias + ".IsDeleted = 0" +
               " ";
        }
        public override string CreateOrderBySection()
        {
            // Results are ordered by the status sort order, not by time.
            return $"ORDER BY {AppointmentStatusAlias}.SortOrder ";
        }
    }
}
