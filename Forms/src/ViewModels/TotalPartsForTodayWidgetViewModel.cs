/*
 * Counts the inventory order lines that belong to orders with an appointment scheduled for the
 * current UTC day. The query joins each order line to its segment, its order, that order's
 * appointment and the appointment's status. Each resulting row is mapped into an OrderLineParts
 * object through the column aliases. A tap runs only the base behavior, and loading pauses 1.5
 * seconds and then calls ExecuteChangeView.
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
using Forms.Views;
using SQLite;
using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// This Widget will display the Total of Parts ordered for the day.
    /// We will be using Order Lines as our data.
    ///It will display  the following information
    ///Order #
    ///Appointment Name
    ///Appointment Schedule Date Time
    ///Order Line- Inventory Item Number
    ///Order Line- Inventory Item Description
    /// </summary>
    public class TotalPartsForTodayWidgetViewModel : BaseWidgetViewModel<OrderLine>
    {
        /// <summary>
        /// Holds one row per order-line and appointment pairing returned by the query. The count is
        /// taken over these rows.
        /// </summary>
        private IEnumerable<OrderLineParts> _totalPartsForToday;

        private const string appointmentAlias = "Appt";
        private const string appointmentStatusAlias = "ApptStat";
        private const string orderAlias = "Ord";
        private const string orderSegmentAlias = "OrdSeg";
        /// <summary>
        /// The from, join and where sections all rely on these aliases, so a change here must be
        /// made in every section that uses them.
        /// </summary>
        private const string orderLineAlias = "OL";

        public TotalPartsForTodayWidgetViewModel(Widget widget) : base(widget)
        {
            TotalPartsForToday = Enumerable.Empty<OrderLineParts>();
            TapEnabled = true;

            // Each alias after AS must match an OrderLineParts property name exactly, spelling
            // included, so that the query maps the column into that property.
            DesiredPropertiesForQuery = new List<string>
            {
                $" {orderAlias}.Id AS OrderId",
                $" {orderAlias}.OrderNumber AS OrderNumber",
                $" {appointmentAlias}.Id AS AppointmentId",
                $" {appointmentAlias}.AppointmentName AS AppointmentName",
                $" {appointmentAlias}.ScheduledDateTime AS AppointmentScheduledTime",
                $" {orderLineAlias}.ItemNumber AS InventoryItemNumber",
                $" {orderLineAlias}.Description AS InvetoryDescription"
            };
        }

        /// <summary>
        /// Assigning this property also raises a change notification for the count, because the
        /// count is derived from it.
        /// </summary>
        private IEnumerable<OrderLineParts> TotalPartsForToday
        {
            get => _totalPartsForToday;
            set
            {
                SetProperty(ref _totalPartsForToday, value);
                OnPropertyChanged(nameof(TotalPartsForTodayCount));
            }
        }

        public int TotalPartsForTodayCount => TotalPartsForToday.Count();

        protected override async Task LoadDataAction()
        {
            var todayStart = DateTime.UtcNow.Date;
            // The bounds cover the current UTC day, and todayEnd is one tick before the next UTC
            // midnight. The where clause compares with "<", so that last tick is not included.
            var todayEnd = DateTime.UtcNow.AddDays(1).Date.AddTicks(-1);

            // The three arguments fill the ? placeholders in the order they appear in
            // CreateWhereSection: the start bound, the end bound, and "Inventory" for the line
            // type.
            TotalPartsForToday = await DM.CDB.QueryAsync<OrderLineParts>(CreateQuery(), todayStart, todayEnd, "Inventory");

            await Task.Delay(1500).ContinueWith(t => ExecuteChangeView());
        }

        protected override async Task ExecuteTapAction()
        {
            await base.ExecuteTapAction();
        }

        public override string CreateFromSection()
        {
            return base.CreateFromSection() + $"{orderLineAlias} ";
        }

        public override string CreateJoinSection()
        {
            // Every join is an inner join, so an order line is counted only when its segment,
            // order, appointment and status rows all exist. An order with several appointments in
            // range produces one row per appointment for each of its lines.
            return $"INNER JOIN OrderSegment AS {orderSegmentAlias} " +
                $"ON {orderLineAlias}.OrderSegmentId = {orderSegmentAlias}.Id " +
                $"INNER JOIN `Order` AS {orderAlias} " +
                $"ON {orderSegmentAlias}.OrderId = {orderAlias}.Id " +
                $"INNER JOIN {nameof(Appointment)} AS {appointmentAlias} " +
                $"ON {orderAlias}.Id = {appointmentAlias}.OrderId " +
                $"INNER JOIN {nameof(AppointmentStatus)} AS {appointmentStatusAlias} " +
                $"ON {appointmentAlias}.AppointmentStatusId = {appointmentStatusAlias}.Id ";
        }

        public override string CreateWhereSection()
        {
            return $"WHERE {appointmentAlias}.IsDeleted = 0 " +
                $"AND {appointmentStatusAlias}.IsDeleted = 0 " +
                $"AND {appointmentAlias}.ScheduledDateTime >= ? " +
                $"AND {appointmentAlias}.ScheduledDateTime < ? " +
                $"AND {orderLineAlias}.{nameof(OrderLine.LineType)} = ?";
        }
    }

    /// <summary>
    /// Receives one row of the order-line query. Its property names are the column aliases listed
    /// in DesiredPropertiesForQuery.
    /// </summary>
    public class OrderLineParts
    {
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }
        public int AppointmentId { get; set; }
        public string AppointmentName { get; set; }
        public DateTime? AppointmentScheduledTime { get; set; }
        public string InventoryItemNumber { get; set; }
        public string InvetoryDescription { get; set; }
    }
}
