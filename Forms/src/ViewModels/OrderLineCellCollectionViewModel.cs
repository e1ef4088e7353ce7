/*
 * Presents one order line as a section of cells for logging labor, and lets the user move an
 * actual-time record to a different order line. The constructor sets the title, subtitle and ids
 * from the line, then locks any segment pickers on existing service-tech lines to that line's
 * segment. SelectLineCommand opens a line picker page, waits for its result, saves the new line id
 * on the ActualTime with a local change record, and then broadcasts "LaborLineSwitchOccured"
 * through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using ICommand = System.Windows.Input.ICommand;

namespace Forms.ViewModels
{
    public class OrderLineCellCollectionViewModel : SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>
    {
        /// <summary>
        /// Id of the ActualTime that ExecuteSelectLineAsync reloads and repoints to the chosen
        /// line.
        /// </summary>
        int _actualTimeId;
        int lineId;
        int _orderId;
        string _lineType;
        ICommand _selectLineCommand;
        /// <summary>
        /// Guard flag that makes repeated command calls during one selection return immediately.
        /// </summary>
        bool _isSelecting;
        /// <summary>
        /// Field initializers run before the constructor body, so GetTitle can already read this
        /// value during construction.
        /// </summary>
        bool allowManyActualTimes = SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine;

        public OrderLineCellCollectionViewModel(int orderId, int actualTimeId, OrderLine line, IEnumerable<ICellViewModel> list, bool labelEditable)
          : base(list, DependencyManager.GetInfo<SectionInfo<ICellViewModel>>(x => x.CreateSection<ICellViewModel>(null)))
        {
            // GetTitle reads allowManyActualTimes, which is already set at this point.
            SetTitle(GetTitle(line));
            Subtitle = line.Description;
            lineId = line.Id;
            _orderId = orderId;
            _actualTimeId = actualTimeId;
            _lineType = line.LineType;
            DisableSegmentPickers(line);
        }

        public static OrderLineCellCollectionViewModel CreatePropertyCellCollection(int orderId, int actualTimeId, OrderLine line, IEnumerable<ICellViewModel> list, bool labelEditable) =>
          new OrderLineCellCollectionViewModel(orderId, actualTimeId, line, TrySort(list), labelEditable);

        /// <summary>
        /// Builds "&lt;MobileLogLaborTo&gt; &lt;suffix&gt;". For a service-tech line the suffix is
        /// the segment label plus either the segment number or MobileNewSegment, but only when the
        /// user may view in-progress segments. Otherwise the suffix is the item number. A repair
        /// item on a service-tech line overrides either choice when many actual times are allowed.
        /// </summary>
        string GetTitle(OrderLine line)
        {
            string suffix;
            if (line.LineType == "ServiceTech" &&
                PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, RightState.InProgress))
            {

                // The segment number is shown unless IsVista is set and the segment has never been
                // integrated. In that case MobileNewSegment is shown instead.
                var steering = LLR.Instance.SegmentNumber + " " + (!SettingsAbstraction.Instance.IsVista
                                                                   || line.OrderSegment.LastIntegratedDateTime != null
                                                                       ? line.OrderSegment.SegmentNumber
                                                                       : LLR.Instance.MobileNewSegment);
                suffix = steering;
            }
            else
            {
                suffix = line.ItemNumber;
            }

            var t = suffix;
            if (line.LineType == "ServiceTech")
            {
                if (line.RepairItemId != null && allowManyActualTimes)
                {
                    // If RepairItem is null, this leaves t null and the title ends with a blank.
                    t = line.RepairItem?.InventoryNumber;
                }
            }

            return LLR.Instance.MobileLogLaborTo + " " + t;
        }

        public ICommand SelectLineCommand => _selectLineCommand ?? (_selectLineCommand = new Command(ExecuteSelectLine));
        async void ExecuteSelectLine() => await ExecuteSelectLineAsync();

        void DisableSegmentPickers(OrderLine line)
        {
            // Only saved service-tech lines are handled, since a negative Id skips them.
            if (line.LineType != "ServiceTech" || line.Id < 0)
            {
                return;
            }

            foreach (var cell in Items.Where(x => x is EntityPickerViewModel<OrderSegment>))
            {
                var entityPicker = (cell as EntityPickerViewModel<OrderSegment>);
                entityPicker.IsEnabled = false;
                entityPicker.Required = false;
                // Clears the selection first, so the picker stays unselected when no segment
                // matches the line's OrderSegmentId.
                entityPicker.SelectedIndex = -1;
                var i = 0;
                foreach (var item in entityPicker.GetItems())
                {
                    if ((item as OrderSegment).Id == line.OrderSegmentId)
                    {
                        entityPicker.SelectedIndex = i;
                        // The return leaves the whole method, not just the inner loop, so no later
                        // picker is processed.
                        return;
                    }

                    i++;
                }
            }
        }

        async Task ExecuteSelectLineAsync()
        {
            // Sometimes more than one call to SelectLineCommand gets sent from
            // a single tap and then 2+ instances of OrderLinePickerViewController are
            // pushed to the stack.
            if (_isSelecting)
            {
                return;
            }
            _isSelecting = true;
            try
            {
                // Loads the ActualTime by _actualTimeId before the picker is shown.
                var at = await DM.CDB.GetByIdAsync<ActualTime>(_actualTimeId);
                if (at.Id > 0)
                {
                    // Check rights to edit ActualTime's OrderLine.
                    if (PermissionManager.Instance.HasRight(
                        RightAction.Edit,
                        _lineType == "ServiceTech" ? "ActualTime" : _lineType,
                        RightState.Any))
                    {
                        _isSelecting = false;
                        return;
                    }
                }
                // A null ServiceTechId is passed to the line list as 0.
                var serviceTechId = at.ServiceTechId ?? 0;
                var vm = new OrderLineListViewModel(_orderId, serviceTechId, lineId);
                var page = ViewFactory.CreatePage(vm);
                await FormsNavigator.Instance.PushPageAsync(page, false);
                // Blocks until the pushed picker page produces a line id, after which the view
                // model is disposed.
                var resultLineId = await vm.CollectData();
                vm.Dispose();

                // No line selected, do nothing else.
                if (resultLineId == 0)
                {
                    _isSelecting = false;
                    return;
                }

                var newLine = await DM.CDB.GetByIdAsync<Common.Models.Generated.OrderLine>(resultLineId);
                lineId = newLine.Id;
                _lineType = newLine.LineType;
                // Records the change as a LocalChange before the ActualTime row itself is updated.
                await DM.CDB.SaveLocalChange(new LocalChange(at.Id, "ActualTime", "ActualOrderLineId", null, lineId.ToString()));
                at.ActualOrderLineId = lineId;
                await DM.CDB.InsertOrUpdateAsync(at);

                // Listeners for "LaborLineSwitchOccured" receive this instance, so they can read
                // the switched line.
                MessagingCenter.Send<OrderLineCellCollectionViewModel>(
                    this,
                    "LaborLineSwitchOccured");
            }
            catch (Exception)
            {
            }
            // Reached after success or a caught exception, so the guard is always released at the
            // end.
            _isSelecting = false;
        }

        /// <summary>
        /// Orders items by SortOrder. If an InvalidCastException is caught, the unsorted input is
        /// returned as given.
        /// </summary>
        protected internal static IEnumerable<TResult> TrySort<TResult>(IEnumerable<TResult> items) where TResult : ICellViewModel
        {
            var sorted = items;
            try
            {
                sorted = sorted.Cast<TResult>().OrderBy(x => x.SortOrder);
            }
            catch (InvalidCastException)
            {
            }
            return sorted;
        }
    }
}
