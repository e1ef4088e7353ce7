/*
 * Adds up the hours the current technician has logged since local midnight and shows the total as
 * text, with a list of the matching time entries behind it. LoadDataAction fills Contents with one
 * row per ActualTime entry joined to its order line, segment and order. It stores the summed hours
 * in totalTimeSpan, which the display strings read. It then sets Views to those rows, or to a
 * single zero-hour placeholder when nothing was logged. Tapping the widget pushes a page for this
 * same view model, and choosing a row opens that entry's labor page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.Views;
using SQLite;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class TotalTimeWidgetViewModel : BaseWidgetViewModel<ActualTime>, IEntityPageViewModel
    {
        /// <summary>
        /// A plain field, so changes to it raise no notification. The text properties that read it
        /// update only when something else triggers a refresh.
        /// </summary>
        public TimeSpan totalTimeSpan;
        public string noWorkCompleted;
        private ObservableRangeCollection<OrdersAndTimes> _content;
        private const string orderAlias = "ORD";
        private const string orderSegmentAlias = "OS";
        private const string orderLineAlias = "OL";
        private const string actualTimeAlias = "AT";
        private OrdersAndTimes _selectedItem;
        private bool _displayOrderHeader;

        private bool _searchEnabled;
        private ObservableCollection<OrdersAndTimes> _views;

        public TotalTimeWidgetViewModel(Widget widget) : base(widget)
        {
            noWorkCompleted = "No Work\nCompleted";
            _searchEnabled = true;
            DesiredPropertiesForQuery = new List<string>
            {
                $"{actualTimeAlias}.Id AS ActualTimeId",
                $" {actualTimeAlias}.{nameof(ActualTime.StartDateTime)} AS ActualTimeStartTime",
                $" {actualTimeAlias}.{nameof(ActualTime.EndDateTime)} AS ActualTimeEndTime",
                $" {actualTimeAlias}.{nameof(ActualTime.TotalHours)} AS ActualTimeTotalHours",
                $" {actualTimeAlias}.{nameof(ActualTime.LaborTypeId)} AS ActualTimeLaborTypeId",
                $" {orderAlias}.{nameof(Order.SiteAddress1)} AS OrderSiteAddress1",
                $" {orderAlias}.{nameof(Order.SiteCity)} AS OrderSiteCity",
                $" {orderAlias}.{nameof(Order.SiteRegion)} AS OrderSiteRegion",
                $" {orderAlias}.{nameof(Order.SitePostalCode)} AS OrderSitePostalCode",
                $" {orderAlias}.{nameof(Order.OrderNumber)} AS OrderNumber",
                $" {orderAlias}.{nameof(Order.Id)} AS OrderId",
                $" {orderAlias}.{nameof(Order.Latitude)} AS OrderLatitude",
                $" {orderAlias}.{nameof(Order.Longitude)} AS OrderLongitude"
            };

            TapEnabled = true;
            // This assignment sets the flag back to false even though the field was set to true a
            // few lines earlier.
            SearchEnabled = false;
            DisplayOrderHeader = false;

            LocalizationKey = LLR.Instance.MobileMyLaborKey;
        }

        public bool hasWorkedToday => totalTimeSpan.TotalSeconds > 0;

        /// <summary>
        /// Takes each TimeSpan component separately. For example, 25.5 hours gives Days 1, Hours 1
        /// and Minutes 30, so the text shows the day part followed by 1 hour and 30 minutes. When
        /// Days is 0, days is empty and TotalTimeText starts with a space.
        /// </summary>
        public string days => totalTimeSpan.Days > 0 ? $"{totalTimeSpan.Days} {LLR.Instance.Days}" : string.Empty;
        public string hours => $"{totalTimeSpan.Hours}{LLR.Instance.MobileHoursAbbreviation}";
        public string minutes => $"{totalTimeSpan.Minutes}{LLR.Instance.MobileMinutesAbbreviation}";

        public string TotalTimeText => hasWorkedToday ? $"{days} {hours} {minutes}" : noWorkCompleted;

        public string DateText => DateTime.Now.ToString("MMMM dd, yyyy");

        public override string PhoneNormalDefault => "TotalTimeSide";
        public override string PhoneNormalAlt => "SlideViewSide";
        public override string TabletNormalDefault => "TotalTimeSide";
        public override string TabletNormalAlt => "SlideViewSide";

        public string CheckDownTimeText { get; set; }

        public ObservableRangeCollection<OrdersAndTimes> Contents
        {
            get => _content;
            set
            {
                SetProperty(ref _content, value);
            }
        }

        public OrdersAndTimes SelectedItem
        {
            get => _selectedItem;
            set
            {
                // When the value changes, SetProperty runs OnBaseViewModelSelected with the newly
                // selected row.
                SetProperty(ref _selectedItem, value, OnBaseViewModelSelected);
            }
        }

        public bool DisplayOrderHeader
        {
            get => _displayOrderHeader;
            set
            {
                SetProperty(ref _displayOrderHeader, value);
            }
        }

        public bool SearchEnabled
        {
            get => _searchEnabled;
            set
            {
                SetProperty(ref _searchEnabled, value);
            }
        }

        public ObservableCollection<OrdersAndTimes> Views
        {
            get => _views;
            set
            {
                SetProperty(ref _views, value);
            }
        }

        /// <summary>
        /// The labor page is created and pushed only after the view-model cache has finished
        /// initializing for the row's order, and only if that initialization ran to completion. The
        /// push is sent to the main thread because the continuation can run on a background thread.
        /// The backing field is then cleared without a notification, so a later assignment of the
        /// same row differs from the stored value.
        /// </summary>
        private void OnBaseViewModelSelected(OrdersAndTimes newValue)
        {
            ViewModelCache.Instance.Initialize(newValue.OrderId, null).ContinueWith(t =>
            {
                var laborViewModel = new LaborViewModel(newValue.ActualTimeId);
                var page = ViewFactory.CreatePage<LaborViewModel>(laborViewModel);
                Device.BeginInvokeOnMainThread(() =>
                {
                    FormsNavigator.Instance.PushAsync(page);
                });
            }, TaskContinuationOptions.OnlyOnRanToCompletion);

            _selectedItem = default;
        }

        /// <summary>
        /// The push is not awaited, and nothing happens when totalTimeSpan is zero.
        /// </summary>
        protected override Task ExecuteTapAction()
        {
            if (hasWorkedToday)
            {
                FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<TotalTimeWidgetViewModel>(this));
            }

            return Task.CompletedTask;
        }

        protected override async Task LoadDataAction()
        {
            // The query takes no parameters, because CreateWhereSection writes the technician id
            // and the date straight into the SQL text.
            var results = await DM.CDB.QueryAsync<OrdersAndTimes>(CreateQuery());
            Contents = new ObservableRangeCollection<OrdersAndTimes>(results);

            // Null TotalHours values count as zero, so the total is the sum of the recorded hours
            // only.
            totalTimeSpan = TimeSpan.FromHours(Contents.Sum(x => x.ActualTimeTotalHours ?? 0d));

            if (totalTimeSpan.TotalSeconds > 0)
            {
                //This is what we use to when creating list for detail.
                Views = new ObservableRangeCollection<OrdersAndTimes>(results);
            }
            else
            {
                //If the count is  0 then we just want the detail to launch
                var dummyData = new OrdersAndTimes { ActualTimeTotalHours = 0 };
                var emptyData = new List<OrdersAndTimes> { dummyData };
                Views = new ObservableRangeCollection<OrdersAndTimes>(emptyData);
            }

            await Task.Delay(1500).ContinueWith(t => ExecuteChangeView());
        }

        /// <summary>
        /// Builds the select list from DesiredPropertiesForQuery. Its AS aliases must match the
        /// OrdersAndTimes property names.
        /// </summary>
        public override string CreateSelectSection()
        {
            return CreateSelectSection(DesiredPropertiesForQuery);
        }

        public override string CreateFromSection()
        {
            // Replaces the base from section entirely and names ActualTime as AT, which the join
            // and where clauses depend on.
            return $"FROM ActualTime AS {actualTimeAlias} ";
        }

        public override string CreateJoinSection()
        {
            // These aliases are written out literally here, so they must stay in step with the
            // alias constants.
            return "LEFT JOIN OrderLine AS OL " +
                   "ON AT.ActualOrderLineId = OL.Id " +
                   "LEFT JOIN OrderSegment AS OS " +
                   "ON OL.OrderSegmentId = OS.Id " +
                   "LEFT JOIN `Order` AS ORD " +
                   "ON OS.OrderId = ORD.Id";
        }

        public override string CreateWhereSection()
        {
            // Compares StartDateTime with the tick count of local midnight today, so the column
            // must be stored as ticks for the comparison to hold.
            return $"WHERE {actualTimeAlias}.{nameof(ActualTime.ServiceTechId)} " +
                $"= {MobileApp.CurrentApp.CurrentTechId} " +
                $"AND {actualTimeAlias}.{nameof(ActualTime.StartDateTime)} >= {DateTime.Today.Ticks} " +
                "AND ORD.IsDeleted = 0 " +
                "AND OL.IsDeleted = 0 " +
                "AND OS.IsDeleted = 0 " +
                "AND AT.IsDeleted = 0 ";
        }
    }
}
