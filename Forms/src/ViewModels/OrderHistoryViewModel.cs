/*
 * Builds a read-only, dated history list for one order. LoadDataAction turns the order's
 * appointments, segment tasks, typed order lines and positive-hour time entries into
 * HistoryEntityCellViewModel cells. Each cell gets a date, a few text lines and an icon.
 * PerformGrouping then sorts the dated cells newest first and splits them into sections by
 * GroupID, adds one trailing section for undated cells, and hands the result to ResetAsync.
 * Selecting a cell does nothing.
 */
using Common.Attributes;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// List page for one order's history, with search turned off and every entry built locally from
    /// the order graph passed to the constructor.
    /// </summary>
    [ViewType(typeof(Forms.Views.EntityListPage))]
    public class OrderHistoryViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// Source of every history entry; LoadDataAction reads its appointments and segments, and
        /// writes to the segment link on its resource lines.
        /// </summary>
        private Common.Models.Generated.Order _order;

        public OrderHistoryViewModel(Common.Models.Generated.Order order)
        {
            _order = order;
            // The title is the localized history caption followed by a space and the order number.
            SetTitle(LLR.Instance.OrderHistory + " " + order.OrderNumber);
            this.SearchEnabled = false;
        }

        /// <summary>
        /// LINQ GroupBy keeps first-appearance order, so after the descending sort the sections
        /// follow each group's newest date and keep their items newest first.
        /// </summary>
        protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            // Cast throws if any cell is not a HistoryEntityCellViewModel, so only cells built by
            // this class can pass through here.
            var viewModels = cells.Cast<HistoryEntityCellViewModel>();
            var itemsWithValidDates = viewModels.Where(x => x.DT.HasValue)
                                            .OrderByDescending(x => x.DT)
                                            .GroupBy(x => x.GroupID);
            // Undated cells are kept apart so that a missing date never decides where a dated
            // group lands.
            var itemsWithoutValidDates = viewModels.Where(x => !x.DT.HasValue);

            var sections = CreateSectionCollection().ToList();

            sections.AddRange(itemsWithValidDates.Select(x => CreateSection(x.Key, x.AsEnumerable())));

            if (itemsWithoutValidDates.Count() > 0)
            {
                // All undated cells go into one last section keyed by the first one's GroupID,
                // even when their own GroupIDs differ.
                sections.Add(CreateSection(itemsWithoutValidDates.First().GroupID, itemsWithoutValidDates));
            }

            await this.ResetAsync(sections);
        }

        /// <summary>
        /// Selection is ignored, so tapping a history cell navigates nowhere.
        /// </summary>
        protected override Task OnBaseViewModelSelected(ICellViewModel e)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Collects cells of every kind into one list, then sorts by date and groups them in a
        /// single pass through PerformGrouping.
        /// </summary>
        protected override async Task LoadDataAction()
        {
            List<HistoryEntityCellViewModel> historyItems = new List<HistoryEntityCellViewModel>();

            //Get appointments
            historyItems.AddRange(_order.Appointment.Select(x => GetHistoryCell_Appointment(x)));

            //Get Order Lines
            var segmentLines = _order.OrderSegment.SelectMany(x => x.OrderLine);
            var orderTasks = _order.OrderSegment.SelectMany(s => s.OrderSegmentTask);

            var inventoryItems = segmentLines.Where(x => x.LineType == "Inventory");
            var tasks = segmentLines.Where(x => x.LineType == "Task");
            var inspections = segmentLines.Where(x => x.LineType == "Inspection");
            // This filter does not check LineType, so a line of any type with time records can add
            // labor entries.
            var hasActualTime = segmentLines.Where(x => x.OrderLineActualTime != null && x.OrderLineActualTime.Count() > 0);
            var resources = segmentLines.Where(x => x.LineType == "Resource");

            var pairs = new List<Tuple<OrderLine, ActualTime>>();

            foreach (var line in hasActualTime)
            {
                // Only time records with positive hours become labor entries; a line with records
                // of 2, 0 and 1.5 hours yields two labor cells.
                foreach (var actualTime in line.OrderLineActualTime.Where(x => x.TotalHours > 0))
                {
                    pairs.Add(new Tuple<OrderLine, ActualTime>(line, actualTime));
                }
            }

            historyItems.AddRange(orderTasks.Select(x => GetHistoryCell_SegmentTask(x)));
            historyItems.AddRange(inventoryItems.Select(x => GetHistoryCell_Inventory(x)));
            historyItems.AddRange(tasks.Select(x => GetHistoryCell_Task(x)));
            historyItems.AddRange(inspections.Select(x => GetHistoryCell_Inspection(x)));
            historyItems.AddRange(pairs.Select(x => GetHistoryCell_Labor(x)));

            foreach (var line in resources)
            {
                // Resource lines get their segment set here so GetHistoryCell_Resource can show
                // its SegmentNumber; with no matching Id the link is null and the segment shows as
                // empty. This must run before the resource cells are built.
                line.OrderSegment = _order.OrderSegment.FirstOrDefault(x => x.Id == line.OrderSegmentId);
            }

            historyItems.AddRange(resources.Select(x => GetHistoryCell_Resource(x)));

            await PerformGrouping(historyItems.OrderByDescending(x => x.DT));
        }

        private HistoryEntityCellViewModel GetHistoryCell_Appointment(Appointment t)
        {
            var lines = new List<string>()
            {
                AppointmentLine1(t),
                AppointmentLine2(t),
                t.Notes
            };

            var cell = new HistoryEntityCellViewModel(t.ScheduledDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.AppointmentTab;
            // A status with no color falls back to the app's ServiceProBlue resource, turned into
            // a hex string.
            cell.ImageColor = (string.IsNullOrEmpty(t.AppointmentStatus.Color)) ? ((Xamarin.Forms.Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex() : t.AppointmentStatus.Color;
            cell.Disclosure = true;
            return cell;
        }

        /// <summary>
        /// Joins the localized appointment caption, the local scheduled time (or the Unscheduled
        /// text) and the assigned tech's name with the builder's " - " separator.
        /// </summary>
        public string AppointmentLine1(Appointment appt)
        {
            var time = appt.ScheduledDateTime.HasValue ? appt.ScheduledDateTime.UtcToLocal().ToString(Pelravel.MobileServices.CrossGlobalization.Current.ShortTimePattern) : LLR.Instance.Unscheduled;
            var line = new LineBuilder(" - ");
            line.AddObject(LLR.Instance.MobileHistoryHeader_Appointment);
            line.AddObject(time);
            line.AddObject(appt.AssignedTech?.ServiceTechName);
            return line.ToString();
        }

        public string AppointmentLine2(Appointment appt)
        {
            var items = new List<string>()
            {
                appt.AppointmentStatus.CodeNumber,
                appt.AppointmentName,
                appt.Description,
            };

            // Blank parts are dropped before joining, so a status code "A" with an empty name and
            // description "B" gives "A - B".
            return string.Join(" - ", items.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        public HistoryEntityCellViewModel GetHistoryCell_SegmentTask(OrderSegmentTask segmentTask)
        {
            var header = new LineBuilder(" - ");
            header.AddObject(LLR.Instance.MobileHistoryHeader_SegmentTask);

            var einfo = new LineBuilder(" - ");
            einfo.AddObject(segmentTask.TaskName);
            einfo.AddObject(segmentTask.Description);

            var tech = new LineBuilder(" - ");
            // IsCompleted is compared with true, so both null and false show the incomplete text.
            tech.AddObject(segmentTask.IsCompleted == true ? LLR.Instance.MobileComplete : LLR.Instance.MobileIncomplete);

            var lines = new List<object>()
                    {
                        header,
                        einfo,
                        tech,
                        segmentTask.Notes
                    };

            // Segment-task entries are dated by their creation time.
            var cell = new HistoryEntityCellViewModel(segmentTask.CreatedDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.TaskMenu;
            return cell;
        }

        public HistoryEntityCellViewModel GetHistoryCell_Inventory(OrderLine e)
        {
            var header = new LineBuilder(" - ");
            header.AddObject(LLR.Instance.MobileHistoryHeader_Inventory);

            var info = new LineBuilder(" x ");
            // A missing quantity is shown as 0 here.
            info.AddObject(e.Quantity.GetValueOrDefault());
            info.AddObject(e.Description);

            var time = new LineBuilder(" - ");
            time.AddObject(e.CreatedDateTime.UtcToLocal().ToString(Pelravel.MobileServices.CrossGlobalization.Current.ShortTimePattern));
            // The info builder is nested, so this line reads as the local time, " - ", then
            // quantity " x " description.
            time.AddObject(info);

            var lines = new List<object>()
                {
                    header,
                    time,
                    GetRepairItemLine(e),
                    e.Notes
                };

            var cell = new HistoryEntityCellViewModel(e.CreatedDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.PartMenu;
            return cell;
        }

        public HistoryEntityCellViewModel GetHistoryCell_Labor(Tuple<OrderLine, ActualTime> e)
        {
            var header = new LineBuilder(" - ");
            header.AddObject(LLR.Instance.MobileHistoryHeader_Labor);
            header.AddObject(TechnicianName(e) ?? "");

            var timeDetails = new LineBuilder(" - ");
            // Hours use the default number formatting followed by the localized abbreviation, so
            // 1.5 hours shows as "1.5" plus that abbreviation.
            timeDetails.Add(string.Format("{0} {1}", e.Item2.TotalHours, LLR.Instance.MobileHoursAbbreviation));

            var notes = e.Item2.Notes;
            // Notes on the time record take precedence; the order line's notes are used only when
            // those are blank.
            if(string.IsNullOrWhiteSpace(notes))
            {
                notes = e.Item1.Notes;
            }

            var lines = new List<object>()
            {
                header,
                timeDetails,
                GetAppliedToText(e),
                GetRepairItemLine(e.Item1),
                notes
            };

            // Labor entries are dated by the time record's start, not by the order line's creation
            // time.
            var cell = new HistoryEntityCellViewModel(e.Item2.StartDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.HourMenu;
            return cell;
        }

        private string TechnicianName(Tuple<OrderLine, ActualTime> e)
        {
            // Returns an empty name when the time record, its tech or the tech's name is null.
            if(e.Item2?.ServiceTech?.ServiceTechName == null)
            {
                return string.Empty;
            }

            return e.Item2.ServiceTech.ServiceTechName ?? "";
        }

        /// <summary>
        /// Says which Task or Inspection line the hours were logged on; other line types get an
        /// empty string.
        /// </summary>
        private string GetAppliedToText(Tuple<OrderLine, ActualTime> e)
        {
            if (e.Item1.LineType == "Task")
            {
                return LLR.Instance.MobileAppliedToTask + " " + e.Item1.Description;
            }
            if (e.Item1.LineType == "Inspection")
            {
                return LLR.Instance.MobileAppliedToInspection + " " + e.Item1.Description;
            }
            return string.Empty;
        }

        public HistoryEntityCellViewModel GetHistoryCell_Task(OrderLine e)
        {
            var header = new LineBuilder(" - ");
            header.AddObject(LLR.Instance.MobileHistoryHeader_Task);

            var info = new LineBuilder(" x ");
            // Quantity is passed as-is here, unlike inventory lines, which show 0 for a missing
            // value.
            info.AddObject(e.Quantity);
            info.AddObject(e.Description);

            var time = new LineBuilder(" - ");

            var lines = new List<object>()
                    {
                        header,
                        info,
                        time,
                        GetRepairItemLine(e),
                        e.Notes
                    };

            var cell = new HistoryEntityCellViewModel(e.CreatedDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.TaskMenu;
            return cell;
        }

        public HistoryEntityCellViewModel GetHistoryCell_Resource(OrderLine e)
        {
            var header = new LineBuilder(" - ");
            header.AddObject(LLR.Instance.MobileHistoryHeader_Resource);

            var info = new LineBuilder(", ");
            // Each field is a localized label, a colon and the value, with null values shown as
            // empty, and the fields are joined with ", ".
            info.AddObject(LLR.Instance.ItemNumber + ": " + (e.ItemNumber ?? string.Empty));
            info.AddObject(LLR.Instance.Description + ": " + (e.Description ?? string.Empty));
            info.AddObject(LLR.Instance.Segment + ": " + (e.OrderSegment?.SegmentNumber ?? string.Empty));

            var data = new LineBuilder(", ");
            // A line with no promise date adds an empty string in place of the date.
            data.AddObject(e.PromiseDate?.ToString(Pelravel.MobileServices.CrossGlobalization.Current.ShortDatePattern) ?? "");
            
            data.AddObject(string.Format("{0}: {1}", LLR.Instance.MobileQuantity, e.Quantity));

            var lines = new List<object>()
                {
                    header,
                    info,
                    data,
                    GetRepairItemLine(e),
                    e.Notes
                };

            var cell = new HistoryEntityCellViewModel(e.CreatedDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.PartMenu;
            return cell;
        }

        public HistoryEntityCellViewModel GetHistoryCell_Inspection(OrderLine e)
        {
            var header = new LineBuilder(" - ");
            header.AddObject(LLR.Instance.MobileHistoryHeader_Inspection);

            var info = new LineBuilder(" - ");
            info.AddObject(e.Description);
            // Description comes before the item number in the inspection's info line.
            info.AddObject(e.ItemNumber);

            var lines = new List<object>()
                {
                    header,
                    info,
                    GetRepairItemLine(e),
                    e.Notes,
                };

            var cell = new HistoryEntityCellViewModel(e.CreatedDateTime, lines, AppSettings);
            cell.Icon = ImagesHelper.Instance.InspectionMenu;
            return cell;
        }

        /// <summary>
        /// Returns null when there is no repair item or when both its description and serial number
        /// are blank; otherwise it returns the localized label, ": ", the description and the
        /// serial in parentheses.
        /// </summary>
        private string GetRepairItemLine(OrderLine e)
        {
            if (e.RepairItem == null)
            {
                return null;
            }

            string serialNumber = string.Empty;
            if (!string.IsNullOrWhiteSpace(e.RepairItem.SerialNumber))
            {
                // The serial gets a leading space, so a blank description with serial "S1" yields
                // the label, ": " and " (S1)".
                serialNumber = " (" + e.RepairItem.SerialNumber + ")";
            }

            string description = string.Empty;
            if (!string.IsNullOrWhiteSpace(e.RepairItem.Description))
            {
                description = e.RepairItem?.Description ?? "";
            }

            var line = description + serialNumber;

            // This case is reached only when both description and serial number were blank.
            if (line == string.Empty)
            {
                return null;
            }

            return LLR.Instance.RepairItem + ": " + line;
        }
    }
}
