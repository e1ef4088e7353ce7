/*
 * Abstract base for view models whose page lists several kinds of order data in separate sections:
 * order lines (inspections, labour, parts, tasks, resources), segment tasks, repair items,
 * equipment components, meters, notes, purchase orders and history attachments. A subclass fills
 * the page in LoadDataAction by calling the Get…Cells and Get…Section builders; each builder
 * checks view rights, and for most kinds field visibility too, then sorts, wraps rows in cell view
 * models and may attach an add command. Add commands run through AddLineItemAsync and CreateNew.
 * CreateNew needs SegmentId, so SetupSegmentId must have found an open segment first, except for
 * equipment. Taps are routed by OnBaseViewModelSelected to a detail page chosen by the cell's
 * ItemTypeString, and all rights checks go through CheckRight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Database.Repositories;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using PunchClock = Common.Models.PunchClock;
using SectionViewModel = ViewModels.SectionViewModel<ViewModels.ICellViewModel, ViewModels.Infos.SectionInfo<ViewModels.ICellViewModel>>;
using SectionPageInfo = ViewModels.Infos.CollectionPageInfo<ViewModels.SectionViewModel<ViewModels.ICellViewModel, ViewModels.Infos.SectionInfo<ViewModels.ICellViewModel>>>;
using ViewModels;
using ViewModels.Infos;
using Resource = Common.Models.Generated.Resource;

namespace Forms.ViewModels
{
    /// <summary>
    /// The generic arguments fix the page shape: sections of ICellViewModel rows described by
    /// SectionInfo and hosted in a CollectionPageInfo, so every builder below returns the same
    /// SectionViewModel type through CreateSection.
    /// </summary>
    public abstract class MultiEntityListViewModel : GroupedListViewModel<SectionViewModel, SectionInfo<ICellViewModel>, ICellViewModel, SectionPageInfo>
    {
        /// <summary>
        /// Subclasses load their entities and build the sections here; LoadData awaits it before
        /// any search is reapplied.
        /// </summary>
        protected abstract Task LoadDataAction();
        /// <summary>
        /// The segment that new inventory, inspection, task, resource and labour lines are attached
        /// to; CreateNew treats 0 as "no open segment" and refuses to create those types.
        /// </summary>
        protected int SegmentId { get; set; }
        /// <summary>
        /// Passed unchanged to every EntityCreator add call in CreateNew except equipment, so new
        /// lines can be tied to a repair item; null is allowed.
        /// </summary>
        protected int? RepairItemId { get; set; }
        /// <summary>
        /// Used only by CreateNew for the "Equipment" type, where it is passed with the cached
        /// order id to EntityCreator.AddEquipment.
        /// </summary>
        protected int EquipmentId { get; set; }

        protected IOrderNoteListRepository noteRepository { get; set; }
        /// <summary>
        /// If the current order has no open segment, SegmentId keeps its previous value, which is 0
        /// unless it was set earlier.
        /// </summary>
        protected async Task SetupSegmentId()
        {            
            // The segment is taken from the order held in ViewModelCache, so this must run after
            // the current order is cached.
            var segment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();

            if (segment != null)
                SegmentId = segment.Id;
        }
        protected List<string> otherTypesForFVSQuery =  new List<string> { "OrderLine" };
        /// <summary>
        /// The page info comes from DependencyManager, which builds a collection page for
        /// SectionViewModel, rather than from the caller.
        /// </summary>
        protected MultiEntityListViewModel() : base(DependencyManager.GetInfo<SectionPageInfo>(x => x.CreateCollectionPage<SectionViewModel>()))
        {
        }
        /// <summary>
        /// The items are handed to the base list; the page info is obtained from DependencyManager
        /// the same way as in the parameterless constructor.
        /// </summary>
        protected MultiEntityListViewModel(IEnumerable<SectionViewModel> items,SectionPageInfo info)
            : base(items, DependencyManager.GetInfo<SectionPageInfo>(x => x.CreateCollectionPage<SectionViewModel>()))
        {
        }
        protected bool ShouldBypassTimedDialog { get; set; }
        /// <summary>
        /// The short delay gives the loaded sections time to settle before the active search text
        /// is applied to them again.
        /// </summary>
        public override async Task LoadData()
        {
            // Awaited first so that the search below runs over the freshly built sections and not
            // the previous ones.
            await LoadDataAction();

            if (SearchEnabled)
            {
                await Task.Delay(100);
                // Reapplies the current search text so a reload does not show unfiltered rows
                // while the search box still holds text.
                await PerformTextSearch();
            }
        }
        /// <summary>
        /// Returning from a picker sets the flag; the first appearance after that clears it and
        /// skips both re-subscribing and the base handling, so the list is not reloaded under the
        /// picker's result.
        /// </summary>
        public override Task OnViewAppearing()
        {
            
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                // The flag is reset before returning, so only one appearance is skipped and the
                // next one subscribes and reloads normally.
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            // Subscribes so that a delete made on another page reloads this list; the reload is
            // fired and not awaited so the message handler returns at once.
            this.ToggleDeleteMessage(this, MessagingCenterHelper.GetDeleteMessageForPage<MultiEntityListViewModel>(this), (idh) =>
            {
#pragma warning disable 4014
                LoadData().ConfigureAwait(false);
#pragma warning restore 4014
            });

            // The base handling runs only after the delete subscription is in place.
            return base.OnViewAppearing();
        }

        /// <summary>
        /// While a picker is showing, the delete subscription is kept so this page still hears
        /// deletions when it comes back.
        /// </summary>
        public override Task OnViewDisappearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            // Passing null as the handler removes the subscription set up in OnViewAppearing.
            this.ToggleDeleteMessage(this, MessagingCenterHelper.GetDeleteMessageForPage<MultiEntityListViewModel>(this), null);
            // The base handling runs after the subscription is removed, mirroring the order used
            // in OnViewAppearing.
            return base.OnViewDisappearing();
        }

        /// <summary>
        /// Sections are already built and grouped by the Get…Cells builders, so the base class's
        /// grouping step has nothing left to do here.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the detail page that matches the tapped cell's item type; a case whose tap-right
        /// check fails matches nothing, so the tap does nothing.
        /// </summary>
        protected override async Task OnBaseViewModelSelected(ICellViewModel e)
        {
            // Only entity cells carry the ItemTypeString and EntityId needed for routing; any
            // other cell type is ignored.
            var ecvm = e as EntityCellViewModel;
            if (ecvm == null)
                return;

            // A cell flagged as missing data only shows an alert and never opens.
            if (ecvm.IsDataMissing)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails,
                    LLR.Instance.Ok);
                return;
            }

            // Each case guard runs only when its string matches, and the strings are distinct, so
            // at most one rights check happens per tap. A check that fails leaves the switch with
            // nothing done.
            switch (ecvm.ItemTypeString)
            {
                case "order segment" when await this.CheckHasTapRight<OrderSegment>():
                    {
                        // The segment page needs both the cached order id and the tapped segment's
                        // id.
                        var orderSegmentViewModel= new OrderSegmentViewModel(ViewModelCache.Instance.OrderId,ecvm.EntityId);
                        await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(orderSegmentViewModel), false);
                        break;
                    }
                case "order segment task" when await this.CheckHasTapRight<OrderSegmentTask>():
                {
                    var segmentTaskViewModel= new OrderSegmentTaskViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(segmentTaskViewModel), false);
                    break;
                }
                // Inspections and checklists both open through LoadInspectionLine; they differ
                // only in the right checked.
                case "inspection" when await this.CheckHasTapRight<Common.Models.Generated.Inspection>():
                    await LoadInspectionLine(ecvm);
                    break;

                // The checklist right is looked up by its model name, and the denial alert is
                // passed in as a callback, so a refused tap shows that alert.
                case "checklist" when await PermissionManager.Instance.CheckHasTapRight(ModelsFullName.Checklist, () => FormsDialoger.Instance.DisplayAlert(LLR.Instance.PermissionDeniedTitle, LLR.Instance.PermissionDeniedBody, LLR.Instance.Ok)):
                    await LoadInspectionLine(ecvm);
                    break;
                // The type is fully qualified because Task alone would refer to
                // System.Threading.Tasks.Task, which this file also imports.
                case "task" when await this.CheckHasTapRight<Common.Models.Generated.Task>():
                    var taskLineViewModel= new TaskLineViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(taskLineViewModel), false);
                    break;

                // Part entries are gated by the Inventory right and open the inventory line page
                // for the cell's entity.
                case "part entry" when await this.CheckHasTapRight<Inventory>():
                    var inventoryLineViewModel= new InventoryLineViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(inventoryLineViewModel), false);
                    break;

                // Labour entries are gated by the ActualTime right and open the actual time page
                // directly, unlike "labor actual time entry" below.
                case "labor entry" when await this.CheckHasTapRight<ActualTime>():
                    var actualTimeViewModel = new ActualTimeViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushPageAsync(
                        ViewFactory.CreatePage(actualTimeViewModel), false);
                    break;

                // The tap right is checked only after the pattern test so a cell that is not a
                // LaborCellViewModel returns before any rights lookup.
                case "labor actual time entry":
                    if (!(ecvm is LaborCellViewModel laborCellVM) || !await this.CheckHasTapRight<ActualTime>())                    
                        return;

                    // The list view model is built from the cell's order line and its third text
                    // line; Initialize must complete before ActualTimes is read on the next check.
                    var llvm = new LaborListViewModel(ViewModelCache.Instance.OrderId, laborCellVM.OrderLineId, ecvm.LineThree);
                    await llvm.Initialize();
                    // Several actual times for the line open the list page; zero or one opens the
                    // single labour page for the cell's entity.
                    if (llvm.ActualTimes.Count > 1)
                    { 
                        var vm = ViewFactory.CreatePage(llvm);
                        await FormsNavigator.Instance.PushPageAsync(vm, false);
                    }
                    else
                    {
                        var viewModel = new LaborViewModel(laborCellVM.EntityId);
                        await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(viewModel), false);
                    }
                    break;

                // scanCode is false because the page is opened from a tap, not from a scan.
                case "equipment" when await this.CheckHasTapRight<Equipment>():
                    var equipmentViewModel =
                        new EquipmentViewModel(ecvm.EntityId, scanCode: false);
                   await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(equipmentViewModel), false);
                    break;

                // The generic argument selects the reading type: standard meters open with
                // EquipmentMeterReading, while location meters below use
                // EquipmentMeterLocationReading.
                case "equipment meter" when await this.CheckHasTapRight<EquipmentMeter>():
                    var equipmentMeterViewModel =
                        new EquipmentMeterViewModel<EquipmentMeterReading>(ecvm.EntityId, scanCode: false);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(equipmentMeterViewModel),
                        false);
                    break;

                case "equipment meter location" when await this.CheckHasTapRight<EquipmentMeterReading>():
                    var equipmentMLVM = new EquipmentMeterViewModel<EquipmentMeterLocationReading>(ecvm.EntityId,
                        scanCode: false);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(equipmentMLVM), false);
                    break;

                // Repair items open their own page for the cell's entity id.
                case "repair item" when await this.CheckHasTapRight<RepairItem>():
                    var repairItemViewModel = new RepairItemViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(repairItemViewModel),
                        false);
                    break;

                case "punch clock" when await this.CheckHasTapRight<PunchClock>():
                    // A cell that is not a PunchClockCellViewModel still opens the page, but
                    // without the ability to stop the punch clock.
                    var pcVM = ecvm as PunchClockCellViewModel;
                    var viewModelVM = new PunchClockViewModel(ecvm.EntityId, pcVM?.CanStopPunchClock ?? false);

                    await FormsNavigator.Instance.PushPageAsync(
                        ViewFactory.CreatePage(viewModelVM), false);
                    break;

                case "purchase order" when await this.CheckHasTapRight<PurchaseOrder>():
                    // Purchase orders open the purchase order page for the tapped entity.
                    var poViewModel = new PurchaseOrderViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(poViewModel), false);
                    break;

                case "resource" when await this.CheckHasTapRight<Resource>():
                    // The resource page is pushed with PushAsync, the only case here that does not
                    // go through PushPageAsync.
                    var resourceViewModel = new ResourceLineViewModel(ecvm.EntityId);
                    await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(resourceViewModel));
                    break;
                // Call notes and order notes share one handler, which picks the page from the
                // cell's own type.
                case "call note" when await this.CheckHasTapRight<CallNote>():
                        await OnNoteCellViewModelSelected(ecvm);
                    break;
                case "order note" when await this.CheckHasTapRight<OrderNote>():
                        await OnNoteCellViewModelSelected(ecvm);
                    break;
            }
        }

        /// <summary>
        /// These wrappers match the CancellationToken signature AsyncRelayCommand expects and
        /// forward a fixed type string; the strings must match the case labels in CreateNew, or
        /// nothing is created.
        /// </summary>
        protected Task AddInspectionLine(CancellationToken token = default) {return AddLineItemAsync("Inspection"); }
        protected Task AddServiceTechLine(CancellationToken token = default) { return AddLineItemAsync("ServiceTech"); }
        /// <summary>
        /// Part sections use the "Inventory" type, which CreateNew sends to
        /// EntityCreator.AddInventoryOptions.
        /// </summary>
        protected Task AddInventoryLine(CancellationToken token = default) { return AddLineItemAsync("Inventory"); }
        /// <summary>
        /// Task sections use the "Task" type, which CreateNew sends to EntityCreator.AddTasks.
        /// </summary>
        protected Task AddTaskLine(CancellationToken token = default) { return AddLineItemAsync("Task"); }
        /// <summary>
        /// When the user cannot view actual times, the reload after creation is skipped and the new
        /// labour page is allowed to open instead; CreateNew receives the inverse of this flag.
        /// </summary>
        protected Task AddLabor(CancellationToken token = default) { return AddLineItemAsync("ServiceTech", !PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, RightState.Any)); }
        /// <summary>
        /// Resource sections use the "Resource" type, which CreateNew sends to
        /// EntityCreator.AddResource.
        /// </summary>
        protected Task AddResourceLine(CancellationToken token = default) { return AddLineItemAsync("Resource"); }

        /// <summary>
        /// IsAdding guards against a second tap starting another add while one is still running;
        /// finally clears it even when creation throws, so the button never stays locked.
        /// </summary>
        protected async Task AddLineItemAsync(string type, bool shouldPerformReload = true)
        {
            // A second call while one add is running returns at once without creating anything.
            if (IsAdding)
                return;

            try
            {
                // Set inside the try so the finally block always resets it, whatever the hook or
                // creation does.
                IsAdding = true;

                // The virtual hook runs before the segment check in CreateNew, so a subclass can
                // prepare state such as SegmentId first.
                await PreOrderLineCreateWorkTask();

                // The inverse of shouldPerformReload is passed, so the detail page opens only when
                // the list will not be reloaded.
                await CreateNew(type, !shouldPerformReload);

                // With the default of true, the list is reloaded without the detail page; AddLabor
                // passes false for users who cannot view actual times, so the new labour page
                // opens instead.
                if (shouldPerformReload)
                    await Reload(false);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                IsAdding = false;
            }
        }

        /// <summary>
        /// Sends a line type to the matching EntityCreator call. allowPageToDisplay only matters
        /// for "ServiceTech". Example: AddLabor for a user without the ActualTime view right gives
        /// shouldPerformReload false, so this receives true and pushes the new LaborViewModel. A
        /// type string not listed passes the segment check and then does nothing.
        /// </summary>
        async Task CreateNew(string type, bool allowPageToDisplay)
        {
            // Every line type except Equipment must be attached to an open segment; SegmentId
            // stays 0 until SetupSegmentId finds one, and in that case the user is alerted and
            // nothing is created.
            if (type != "Equipment" && SegmentId == 0)
            {
                await FormsDialoger.Instance.AlertNoOpenSegment();
                return;
            }

            switch (type)
            {
                case "Inventory":
                    // The empty string is passed as the third argument to AddInventoryOptions
                    // together with the segment and repair item.
                    await EntityCreator.AddInventoryOptions(SegmentId, RepairItemId,"");
                    break;
                case "Inspection":
                    await EntityCreator.AddInspections(SegmentId, RepairItemId);
                    break;
                case "Task":
                    await EntityCreator.AddTasks(SegmentId, RepairItemId);
                    break;
                case "Resource":
                    await EntityCreator.AddResource(SegmentId, RepairItemId);
                    break;
                case "Equipment":
                    // Equipment is created against the order and EquipmentId, not the segment,
                    // which is why it is exempt from the open-segment check above.
                    await EntityCreator.AddEquipment(ViewModelCache.Instance.OrderId, EquipmentId);
                    break;
                case "ServiceTech":
                    // The new labour is created for the segment, the app's current technician and
                    // the optional repair item.
                    var labor = await EntityCreator.CreateNewLabor(SegmentId, MobileApp.CurrentApp.CurrentTechId, RepairItemId);                    

                    // A null result means nothing was created, so no page is opened.
                    if (labor != null)
                    {
                        if (allowPageToDisplay)
                        {
                            await FormsNavigator.Instance.PushPageAsync(
                                ViewFactory.CreatePage(new LaborViewModel(labor.Id)), false);
                        }                    
                    }
                    break;
            }
        }

        /// <summary>
        /// Default does nothing; subclasses can override it to run work before each line is
        /// created.
        /// </summary>
        protected virtual Task PreOrderLineCreateWorkTask()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Inspection and checklist cells use the order line's local id, translated from the cell's
        /// entity id.
        /// </summary>
        private async Task LoadInspectionLine(EntityCellViewModel cellVm)
        {
            // Only inspection line cells carry what InspectionLineViewModel needs; any other cell
            // type returns without navigating.
            var myCellVm = cellVm as InspectionLineCellViewModel;
            if (myCellVm == null)
                return;

            var orderLineLocalId = await DM.CDB.TranslateId(ModelsFullName.OrderLine, myCellVm.EntityId);

            var inspectLineViewModel = new InspectionLineViewModel(orderLineLocalId, myCellVm,true);
            // Initialize is awaited before either opening the inspection or creating the page, so
            // both see loaded data.
            await inspectLineViewModel.Initialize();

            var inspectionLinePage = ViewFactory.CreatePage(inspectLineViewModel);
            // With landing bypassed, the inspection opens directly, and the landing page is then
            // slotted under the current top page so going back lands on it; with a modal showing,
            // the stack is left as it is.
            if (SettingsAbstraction.Instance.MobileBypassInspectionLanding)
            {
                // Opening the inspection pushes its own page; the landing page is then inserted
                // before the last entry of the navigation stack, that is, under whatever is now on
                // top.
                await inspectLineViewModel.OpenInspectionAsync();
                if (!FormsNavigator.Instance.ShowingModal)
                    FormsNavigator.Instance.InsertPageBefore(inspectionLinePage,
                        FormsNavigator.Instance.NavigationStack[FormsNavigator.Instance.NavigationStack.Count - 1]);
            }
            else
                await FormsNavigator.Instance.PushPageAsync(inspectionLinePage, false);
        }

        /// <summary>
        /// Equipment misses required data when its serial number is not on the device.
        /// </summary>
        protected async Task<bool> IsRequiredEquipmentDataMissing(int? serialNumberId) =>
            serialNumberId.HasValue && await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM SerialNumber WHERE Id = ?", serialNumberId.Value) == 0;

        /// <summary>
        /// Returns null when the user lacks the RepairItem view right, so a caller must allow for a
        /// missing section.
        /// </summary>
        protected async Task<SectionViewModel> GetRepairItemCellsAsync(List<RepairItem> repairItems)
        {
            if (!GetHasRightToView<RepairItem>())
                return null;

            var cells = await BuildRepairItemCells(repairItems);
            // The section gets no add command; repair items are listed here but not created from
            // this section.
            return CreateSection(LLR.Instance.RepairItemsKey, cells, null);
        }

        /// <summary>
        /// With the MobileIsGalvera setting, repair items with no equipment are removed from the
        /// caller's list before custom data is collected; the loop reads
        /// ri.Equipment.SerialNumberId for every item.
        /// </summary>
        protected async Task<IEnumerable<EntityCellViewModel>> BuildRepairItemCells(List<RepairItem> repairItems)
        {
            // Cells are added in the order of the caller's list; no sorting is applied here.
            var cells = new List<EntityCellViewModel>();

            // Stays null unless MobileIsGalvera is set, and is passed to the cell provider either
            // way.
            Dictionary<int, Tuple<string, string, string, string, string, string>> userFieldAndValues = null;
            if (SettingsAbstraction.Instance.MobileIsGalvera)
            {
                repairItems.RemoveAll(x => (x.Equipment == null));
                userFieldAndValues = await ItemOperationHelper.Instance.CollectGALVERACustomData(repairItems);
            }

            foreach (var ri in repairItems)
            {
                // Each item awaits its own serial number count query, so the number of queries
                // grows with the number of repair items.
                cells.Add(CellProvider.Instance.GetMultiRepairItemCellViewModel( ri, ri.Equipment,
                    await IsRequiredEquipmentDataMissing(ri.Equipment.SerialNumberId), userFieldAndValues));
            }

            return cells;
        }

        /// <summary>
        /// Built without any awaits, and returns null when the OrderSegmentTask view right is
        /// missing; the section gets no add command.
        /// </summary>
        protected SectionViewModel GetSegmentTaskCells(List<OrderSegmentTask> segmentTasks, bool allowAddWithRights, bool showSegmentNumber = true)
        {
            if (!GetHasRightToView<OrderSegmentTask>())
                return null;

            // Open tasks come before completed ones (false sorts before true), then by segment
            // order, then by task order.
            var cells = segmentTasks.OrderBy(st => st.IsCompleted)
                .ThenBy(st => st.OrderSegment?.SortOrder)
                .ThenBy(st => st.TaskSort).Select(st =>
                CellProvider.Instance.GetOrderSegmentTaskCellViewModel(st, showSegmentNumber));

            // The segment tasks section uses the SegmentTasks header and no add command.
            return CreateSection(LLR.Instance.SegmentTasks, cells, null);
        }

        protected async Task<SectionViewModel> GetInspectionCells(List<OrderLine> ols, FieldVisibilitySettings visibilitySetting, bool allowAddWithRights)
        {           
            // Both the Inspection view right and the field visibility setting must allow it,
            // otherwise the section is null.
            if (GetHasRightToView<Common.Models.Generated.Inspection>() && visibilitySetting.GetShowOnMobile())
            {
                try
                {
                    bool desc = true;
                    // desc starts true and is passed by reference, so GetOrderLineSortField can
                    // change the direction as well as choose the field; CreatedDateTime is the
                    // default field handed to it.
                    string sortingField = GetOrderLineSortField(nameof(OrderLine.CreatedDateTime), ref desc);
                    // The parameter is shared by every part of the expression tree built below,
                    // which compiles to a lambda over a single OrderLine.
                    var parameter = Expression.Parameter(typeof(OrderLine), "p");                    
                    // Sorts open inspections first: a line with no InspectionResult, or one with
                    // no CompletedDateTime, maps to DateTime.MaxValue, so with the descending flag
                    // those lines come before completed ones, and completed ones come newest
                    // first.
                    var sortColumn = new SortColumn(
                        Expression.Lambda<Func<OrderLine, DateTime>>(
                            Expression.Condition( 
                             Expression.Equal(Expression.Property(parameter, typeof(OrderLine).GetProperty(nameof(OrderLine.InspectionResult))), Expression.Constant(null)),
                             Expression.Field(null, typeof(DateTime), nameof(DateTime.MaxValue)),  
                         Expression.Condition(Expression.Equal(
                                 Expression.Property(Expression.Property(parameter, typeof(OrderLine).GetProperty(nameof(OrderLine.InspectionResult))), typeof(InspectionResult).GetProperty(nameof(InspectionResult.CompletedDateTime))), Expression.Constant(null, typeof(DateTime?))), 
                                 Expression.Field(null, typeof(DateTime), nameof(DateTime.MaxValue)),
                                 Expression.Property(Expression.Property(Expression.Property(parameter, typeof(OrderLine).GetProperty(nameof(OrderLine.InspectionResult))), typeof(InspectionResult).GetProperty(nameof(InspectionResult.CompletedDateTime))),typeof(DateTime?).GetProperty(nameof(Nullable<DateTime>.Value)) )                            
                             )),
                             parameter), true);


                    // Only lines that have an inspection id and the "Inspection" line type become
                    // cells. Example: one open line and two completed ones give the open line
                    // first, then the later completion before the earlier one.
                    var inspectCells = new List<EntityCellViewModel>();
                    // The completion-date key is applied first and the configured or default field
                    // second, so the setting only breaks ties within the same completion date.
                    foreach (var ol in ols.Where(x => x.InspectionId != null && x.LineType == "Inspection").OrderByHelper(sortColumn, new SortColumn(sortingField, desc)))
                    {
                        // Cells are built one at a time with await, so their order follows the
                        // sorted sequence.
                        inspectCells.Add(
                            await CellProvider.Instance.GetMultiInspectionLineCellViewModel(ol, GetPageTarget()));
                    }

                    var section = CreateSection(LLR.Instance.InspectionKey, inspectCells, null);
                    // The add command needs both the caller's flag and the Inspection add right.
                    if (allowAddWithRights &&  GetHasRightToAdd<Common.Models.Generated.Inspection>())
                    {
                        section.Icon = FontIconHelper.Instance.Add;
                        section.PrimaryCommand = new AsyncRelayCommand(AddInspectionLine);
                    }
                    return section;
                }
                catch (Exception e)
                {
                    // Any failure while sorting or building cells shows a load-failure alert and
                    // yields no section instead of propagating.
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader,
                        LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                    return null;
                }
            }

            return null;
        }

        protected bool CanDisplayActualTimes(FieldVisibilitySettings visibilitySetting)
        {
            // Lets callers apply the same view-right and visibility test that the other builders
            // apply internally, since GetActualTimeCells does not check either.
            return GetHasRightToView<ActualTime>() && visibilitySetting.GetShowOnMobile();
        }

        protected async Task<SectionViewModel> GetActualTimeCells(List<OrderLine> ols, List<ActualTime> actualTimes, bool displayShowOnMobileWarning, bool allowAddWithRights)
        {
            // Unlike the other builders, this one checks neither the view right nor visibility
            // before building cells.
            var laborCells = new List<EntityCellViewModel>();
            // On repair item and equipment pages, the two leading flags are passed as false for
            // every labour cell.
            var isRepairItemPage = (GetType() == typeof(RepairItemViewModel) || GetType() == typeof(EquipmentViewModel));
            SectionViewModel section;
            if (string.IsNullOrWhiteSpace(SettingsAbstraction.Instance.MobileOrderLineSortingField))
            {
                // With no configured sort field, entries without a start time map to
                // DateTime.MaxValue and, in descending order, appear at the top.
                foreach (var at in actualTimes.OrderByDescending(x => x.StartDateTime ?? DateTime.MaxValue))
                {
                    // The two leading flags are true except on repair item and equipment pages;
                    // the remaining true and false arguments are the same for every cell.
                    laborCells.Add(await CellProvider.Instance.GetMultiGeneralLaborCellViewModel(at, !isRepairItemPage, !isRepairItemPage, true, false, GetPageTarget()));
                }
            }
            else
            {
                try
                {
                    bool desc = true;
                    // desc starts true and may be changed by GetOrderLineSortField through the ref
                    // argument before the column is built.
                    var sortColumn = new SortColumn(GetOrderLineSortField(nameof(OrderLine.CreatedDateTime), ref desc), desc);

                    var sortedOLIds = ols.OrderByHelper(sortColumn).Select(ol => ol.Id).ToList();

                    // Labour rows follow the position of their order line in the sorted list; a
                    // row whose line is not in the list, or has no line (treated as id 0), gets
                    // IndexOf -1 and goes first.
                    foreach (var at in actualTimes.OrderBy(at => sortedOLIds.IndexOf(at.ActualOrderLineId.GetValueOrDefault())))
                    {
                        laborCells.Add(
                            await CellProvider.Instance.GetMultiGeneralLaborCellViewModel(at, !isRepairItemPage, !isRepairItemPage, true, false, GetPageTarget()));
                    }
                }
                catch (Exception e)
                {
                    // A failure in sorting shows the load-failure alert and returns no section.
                    FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader,
                        LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                    return null;
                }
            }

            // Both sorting paths end here with one section under the actual time header.
            section = CreateSection(LLR.Instance.ActualTimeHeaderKey, laborCells, null);
            // The add command uses AddLabor, which decides from the ActualTime view right whether
            // to reload or open the new labour page.
            if (allowAddWithRights && GetHasRightToAdd<ActualTime>())
            {
                section.Icon = FontIconHelper.Instance.Add;
                section.PrimaryCommand = new AsyncRelayCommand(AddLabor);                                    
            }
            return section;
        }

        protected async Task<SectionViewModel> GetPartCells(List<OrderLine> ols, FieldVisibilitySettings visibilitySetting, bool allowAddWithRights)
        {
            SectionViewModel section;
            // Needs the Inventory view right and the visibility setting; otherwise no section is
            // built.
            if (GetHasRightToView<Inventory>() && visibilitySetting.GetShowOnMobile())
            {
                try
                {
                    bool desc = true;
                    // When IsVista is set, PromiseDate is the default sort field instead of
                    // CreatedDateTime; desc starts true here, so parts default to descending.
                    var sortColumn = new SortColumn(
                        GetOrderLineSortField(
                            SettingsAbstraction.Instance.IsVista
                                ? nameof(OrderLine.PromiseDate)
                                : nameof(OrderLine.CreatedDateTime), ref desc),
                        desc);

                    var partCells = new List<EntityCellViewModel>();

                    // Only lines with an inventory id become part cells.
                    foreach (var ol in ols.Where(x => x.InventoryId != null)
                        .OrderByHelper(sortColumn))
                    {
                        // Each part cell receives the order line and its Inventory entity.
                        partCells.Add(await CellProvider.Instance.GetMultiPartCellViewModel(ol, ol.Inventory, GetPageTarget()));
                    }

                    section = CreateSection(LLR.Instance.InventoryKey, partCells, null);
                    // The add command is attached only when the caller allows it and the Inventory
                    // add right is held.
                    if (allowAddWithRights && GetHasRightToAdd<Inventory>())
                    {
                        section.Icon = FontIconHelper.Instance.Add;
                        section.PrimaryCommand = new AsyncRelayCommand(AddInventoryLine);
                    }
                    return section;
                }
                catch (Exception e)
                {
                    // The load-failure alert is shown and the section is dropped when sorting or
                    // cell building throws.
                    FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader,
                        LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                    return null;
                }
            }

            return null;
        }

        protected async Task<SectionViewModel> GetTaskCellsAsync(List<OrderLine> ols, FieldVisibilitySettings visibilitySetting, bool allowAddWithRights)
        {
            SectionViewModel section;
            // Needs the Task view right and the visibility setting, as for parts.
            if (GetHasRightToView<Common.Models.Generated.Task>() && visibilitySetting.GetShowOnMobile())
            {
                try
                {
                    // desc starts false here, so tasks default to ascending, the reverse of parts
                    // and inspections.
                    bool desc = false;
                    var sortColumn = new SortColumn(
                        GetOrderLineSortField(
                            SettingsAbstraction.Instance.IsVista
                                ? nameof(OrderLine.PromiseDate)
                                : nameof(OrderLine.CreatedDateTime), ref desc),
                        desc);

                    // Materialised once so the same sorted list is handed to the custom data
                    // collector and then iterated for cells.
                    var taskLines = ols.Where(x => x.TaskId != null).OrderByHelper(sortColumn).ToList();
                    Dictionary<int, Tuple<string, string, string, string, string, int, int>> userFieldAndValues = null;
                    // Custom field data is collected only when MobileIsAlnodor is set; otherwise
                    // the cells receive null.
                    if (SettingsAbstraction.Instance.MobileIsAlnodor)
                    {
                        userFieldAndValues = await ItemOperationHelper.Instance.CollectDrariraCustomData(taskLines);
                    }

                    var taskCells = new List<EntityCellViewModel>();

                    foreach (var ol in taskLines)
                    {
                        // Each cell gets the line, its Task, its OrderSegment and the optional
                        // custom data.
                        taskCells.Add(await CellProvider.Instance.GetMultiTaskCellViewModel(ol, ol.Task, ol.OrderSegment, userFieldAndValues, GetPageTarget()));
                    }
                    section = CreateSection(LLR.Instance.TasksKey, taskCells, null);
                    // The add command needs the caller's flag and the Task add right.
                    if (allowAddWithRights && GetHasRightToAdd<Common.Models.Generated.Task>())
                    {
                        section.Icon = FontIconHelper.Instance.Add;
                        section.PrimaryCommand = new AsyncRelayCommand(AddTaskLine);
                    }

                    return section;
                }
                catch (Exception e)
                {
                    // A failure shows the load-failure alert and returns no section.
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader,
                        LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);

                    return null;
                }
            }
            return null;

                
        }

        protected async Task<SectionViewModel> GetResourceCells(List<OrderLine> ols, FieldVisibilitySettings visibilitySetting, bool allowAddWithRights)
        {
            SectionViewModel section;
            // Needs the Resource view right and the visibility setting.
            if (GetHasRightToView<Resource>() && visibilitySetting.GetShowOnMobile())
            {
                try
                {
                    // desc starts false, so resources default to ascending like tasks.
                    bool desc = false;
                    var sortColumn = new SortColumn(
                        GetOrderLineSortField(
                            SettingsAbstraction.Instance.IsVista
                                ? nameof(OrderLine.PromiseDate)
                                : nameof(OrderLine.CreatedDateTime), ref desc),
                        desc);

                    var resourceCells = new List<EntityCellViewModel>();
                    // Only lines with a resource id become resource cells.
                    foreach (var ol in ols.Where(z => z.ResourceId != null)
                        .OrderByHelper(sortColumn))
                    {
                        resourceCells.Add(await CellProvider.Instance.GetMultiResourceCellViewModel(ol, GetPageTarget()));
                    }

                    section = CreateSection(LLR.Instance.Resource, resourceCells, null);
                    // The add command needs the caller's flag and the Resource add right.
                    if (allowAddWithRights && GetHasRightToAdd<Resource>())
                    {
                        section.Icon = FontIconHelper.Instance.Add;
                        section.PrimaryCommand = new AsyncRelayCommand(AddResourceLine);
                    }
                    return section;
                }
                catch (Exception e)
                {
                    // A failure shows the load-failure alert and returns no section.
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader,
                        LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Lists the direct children of an equipment, those whose ParentEquipmentId is the given id
        /// and that are not deleted; returns null when there is no id or no Equipment view right.
        /// </summary>
        protected async Task<SectionViewModel> GetComponentsAsync(int? equipmentId)
        {
            if (equipmentId.HasValue && GetHasRightToView<Equipment>())
            {
                List<EntityCellViewModel> ecvms = new List<EntityCellViewModel>();
                // Inactive components are filtered out unless the setting asks to show them.
                var showInactive = SettingsAbstraction.Instance.ShowInactiveEquipment ? string.Empty : $"AND IsActive = 1";                
                var components = await DM.CDB.QueryAsync<Equipment>($"SELECT * FROM {ModelsFullName.Equipment} WHERE {nameof(Equipment.ParentEquipmentId)} = {equipmentId} AND {nameof(Equipment.IsDeleted)} = 0 {showInactive}");
                // Components that have a repair item are shown as repair item cells and removed
                // from the plain equipment list, so each component appears once.
                var riComponents = await DM.CDB.QueryAsync<RepairItem>("SELECT * FROM RepairItem WHERE EquipmentId IN (" + string.Join(", ", components.Select(x => x.Id)) + ")");
                // Example: children 5, 6 and 7 with a repair item on 6 give one repair item cell
                // for 6 followed by equipment cells for 5 and 7.
                var componentRepairItems = riComponents;
                if (componentRepairItems.Any())
                {
                    // RemoveAll works on the list the query returned, so the removal is in place
                    // before the equipment cells are built.
                    components.RemoveAll(e => componentRepairItems.Any(ri => ri.EquipmentId == e.Id));
                    // Each repair item gets its Equipment filled in before cell building, because
                    // BuildRepairItemCells reads it.
                    var componentEquips = await DM.CDB.QueryAsync<Equipment>("SELECT * FROM Equipment WHERE Id IN (" + string.Join(", ", componentRepairItems.Select(x => x.EquipmentId)) + ")");
                    if (componentEquips.Any())
                    {
                        foreach (var riComponent in componentRepairItems)
                        {
                            riComponent.Equipment = componentEquips.FirstOrDefault(x => x.Id == riComponent.EquipmentId);
                        }
                    }
                    // The repair item cells come first in the section, ahead of the plain
                    // equipment cells.
                    var ricvms = await BuildRepairItemCells(componentRepairItems);
                    ecvms.AddRange(ricvms);
                }

                foreach (var c in components.Where(x => x != null))
                {
                    // Each equipment cell awaits its own serial number check.
                    ecvms.Add(CellProvider.Instance.GetEquipmentCellViewModel(c, await IsRequiredEquipmentDataMissing(c.SerialNumberId)));
                }

                var section = CreateSection(LLR.Instance.ComponentsKey, ecvms, null);
                // Unlike the order line builders there is no caller flag; only the Equipment add
                // right decides whether the add command is shown.
                if (GetHasRightToAdd<Equipment>())
                {
                    section.Icon = FontIconHelper.Instance.Add;
                    section.PrimaryCommand = new AsyncRelayCommand(CreateNewComponent);
                }
                return section;
            }

            return null;
        }

        /// <summary>
        /// Uses the "Equipment" type, which CreateNew exempts from the open-segment check, so
        /// components can be added while SegmentId is 0.
        /// </summary>
        private async Task CreateNewComponent(CancellationToken token = default)
        {
            await CreateNew("Equipment", true);
        }

        protected async Task<SectionViewModel> GetOrderNoteSectionAsync()
        {
            // The repository must be initialised for the cached order before LoadNotes is called
            // on the next line.
            await NoteHelper.Instance.InitializeRepository(ViewModelCache.Instance.OrderId);

            // Every loaded note becomes a note cell in the order LoadNotes returns them.
            var laborCells = (await NoteHelper.Instance.LoadNotes()).Select(CellProvider.Instance.GetNoteCellViewModel);

            var section = CreateSection(LLR.Instance.MobileOrderNotes, laborCells, null);
            // No view right is checked for this section; only the add command depends on the
            // OrderNote add right.
            if (PermissionManager.Instance.HasRight<OrderNote>(RightAction.Add, RightState.Any))
            {
                section.Icon = FontIconHelper.Instance.Add;
                section.PrimaryCommand = new AsyncRelayCommand(NoteHelper.Instance.AddOrderNoteAsync);
            }
           
            return section;
        }
        
        /// <summary>
        /// Any note cell that is not an OrderNoteCellViewModel is opened as a call note.
        /// </summary>
        async Task OnNoteCellViewModelSelected(EntityCellViewModel ecvm)
        {
            if (!(ecvm is NoteCellViewModel cell))
                return;

            if (cell is OrderNoteCellViewModel)
                await NoteHelper.Instance.OpenOrderNoteViewModelAsync(cell.EntityId);
            else
                await NoteHelper.Instance.OpenCallNoteViewModelAsync(cell.EntityId);
        }

        protected async Task<SectionViewModel> GetPurchaseOrdersSectionAsync()
        {
            // Purchase orders are fetched for the cached order and the last logged-in user.
            var pos = await DM.CDB.GetPurchaseOrders(ViewModelCache.Instance.OrderId, AppSettings.LastLoggedInUserId,false);
            var vms = new List<EntityCellViewModel>();

            // Newest purchase orders come first by creation time.
            foreach (var po in pos.OrderByDescending(x => x.CreatedDateTime))
            {
                vms.Add(await CellProvider.Instance.GetPurchaseOrderViewModels(po, true, GetPageTarget()));
            }

            var section = CreateSection(LLR.Instance.PurchaseOrder, vms, null);
            // No view right is checked; the add command depends only on the PurchaseOrder add
            // right.
            if (PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Add, RightState.Any))
            {
                section.Icon = FontIconHelper.Instance.Add;
                section.PrimaryCommand = new AsyncRelayCommand(AddPurchaseOrder);                
            }

            return section;
        }

        protected Task AddPurchaseOrder(CancellationToken token = default)
        {
            // Creates a purchase order for the cached order; the token is accepted to fit
            // AsyncRelayCommand.
            return EntityCreator.AddPurchaseOrder(ViewModelCache.Instance.OrderId);
        }

        protected async Task<SectionViewModel> GetMeterReadingCells(int equipmentId, FieldVisibilitySettings visibilitySetting)
        {
            // Needs the EquipmentMeter view right and the visibility setting; otherwise no
            // section.
            if (GetHasRightToView<EquipmentMeter>() && visibilitySetting.GetShowOnMobile())
            {
                // Left joins keep a meter even when it has no type or readings. DateMeterRead
                // takes the standard reading's date and falls back to the location reading's date,
                // and IsLocation comes from the meter type's Location column.
                string query = $@"SELECT 
                    em.{nameof(EquipmentMeter.Id)}, em.{nameof(EquipmentMeter.EquipmentMeterName)}, em.{nameof(EquipmentMeter.EquipmentMeterNumber)},
                    mt.{nameof(MeterType.Value)}, mt.{nameof(MeterType.CodeNumber)}, 
                    emr.{nameof(EquipmentMeterReading.Reading)}, emr.{nameof(EquipmentMeterReading.CreatedDateTime)}, CASE WHEN emr.{nameof(EquipmentMeterReading.DateMeterRead)} IS NULL THEN emlr.{nameof(EquipmentMeterLocationReading.DateMeterRead)} ELSE emr.{nameof(EquipmentMeterReading.DateMeterRead)} END AS DateMeterRead,
                    mt.{nameof(MeterType.Location)} AS IsLocation,
                    emlr.{nameof(EquipmentMeterLocationReading.Latitude)}, emlr.{nameof(EquipmentMeterLocationReading.Longitude)}
                    FROM {ModelsFullName.EquipmentMeter} AS em
                    LEFT JOIN {ModelsFullName.MeterType} AS mt ON em.{nameof(EquipmentMeter.MeterTypeId)} = mt.{nameof(MeterType.Id)}
                    LEFT JOIN {nameof(EquipmentMeterReading)} AS emr ON em.{nameof(EquipmentMeter.Id)} = emr.{nameof(EquipmentMeterReading.MeterId)}
                    LEFT JOIN {nameof(EquipmentMeterLocationReading)} AS emlr ON em.{nameof(EquipmentMeter.Id)} = emlr.{nameof(EquipmentMeterLocationReading.MeterId)}
                    WHERE em.{nameof(EquipmentMeter.EquipmentId)} = {equipmentId} AND em.{nameof(EquipmentMeter.IsDeleted)} = 0
                    ";                

                // Rows are ordered newest read first before grouping, so FirstOrDefault in each
                // group is the latest reading for that meter; count is the number of joined
                // reading rows, e.g. a meter with 3 readings gets Count 3 and its newest row.
                var models = ((await DM.CDB.QueryAsync<EquipmentMeterData>(query))
                    .OrderByDescending(x => x.DateMeterRead)
                    .GroupBy(x => x.Id)
                    .Select(x => new { row = x.FirstOrDefault(), count = x.Count() }));
                // One row per meter ends up here, each carrying its reading count.
                List<EquipmentMeterData> modelList = new List<EquipmentMeterData>();
                foreach (var m in models)
                {
                    // The row object that is returned carries the count in its own Count, which
                    // GetMeterCellViewModel uses to word the delete prompt.
                    m.row.Count = m.count;
                    modelList.Add(m.row);
                }
                // Every meter row is turned into a quick entry cell by GetMeterCellViewModel.
                var mvms = modelList.Select(GetMeterCellViewModel);

                var section = CreateSection(LLR.Instance.Meters, mvms, null);
                // The add command opens the meter type picker for this equipment.
                if (PermissionManager.Instance.HasRight<EquipmentMeter>(RightAction.Add, RightState.Any))
                {
                    section.Icon = FontIconHelper.Instance.Add;
                    section.PrimaryCommand = new AsyncRelayCommand(token => EntityCreator.PickMeterType(equipmentId));
                }
                return section;
            }

            return null;
        }
        /// <summary>
        /// A meter with no meter type code is marked missing data and its quick entry is turned
        /// off, so tapping it only shows the missing-data alert.
        /// </summary>
        protected EntityCellViewModel GetMeterCellViewModel(EquipmentMeterData e)
        {
            
            // Example: name "Main" with number "M1" gives "Main (M1)"; with no number the title is
            // the name followed by a space.
            string fullTitle = $"{e.EquipmentMeterName} {(e.EquipmentMeterNumber == null  ? "" : $"({e.EquipmentMeterNumber})")}";
            string noReading = LLR.Instance.MobileMeterNoPreviousReading;
            string deleteMessage = LLR.Instance.MobileDeleteMeterTitle;

            // With readings present the prompt states how many will go with the meter; otherwise
            // only the title is used.
            if (e.Count > 0)            
                deleteMessage = string.Format(LLR.Instance.MobileDeleteMeterDescription, e.Count);            
            

            // CanDelete groups as Any-delete OR (New-delete AND id below 0), because && binds
            // tighter than ||, so the New-state right only covers meters with a negative id.
            ReadingQuickEntryCellViewModel vm = new ReadingQuickEntryCellViewModel(e, AppSettings)
            {
                Subtitle = $"{LLR.Instance.MobileType}: {e.Value}, {LLR.Instance.MobileLastReading}: {(e.Reading?.ToString() ?? noReading)}",
                MeterTypeValue = e.Value,
                EntryEnabled = true,
                IsEnabled = true,
                BackgroundColor = "#FFE9E9E9",
                Icon = ImagesHelper.Instance.MeterBlue,
                ItemTypeString = "equipment meter",
                CanDelete = PermissionManager.Instance.HasRight<EquipmentMeter>(RightAction.Delete, RightState.Any) || PermissionManager.Instance.HasRight<EquipmentMeter>(RightAction.Delete, RightState.New) && e.Id < 0,
                DeletePromptString = deleteMessage,
                DeleteInactiveString = $"{LLR.Instance.MobileMeterUnableToDelete} {fullTitle}",
                IsMultiEntity = true
            };

            // Location meters show latitude and longitude as the last reading and use the location
            // button and item type, so a tap goes to the location-reading case in
            // OnBaseViewModelSelected.
            if (e.IsLocation)
            {
                // Either coordinate missing falls back to the "no previous reading" text.
                string lastReading = (e.Latitude == null || e.Longitude == null) ? noReading :
                    $"{LLR.Instance.MobileLatitude}: {e?.Latitude}, {LLR.Instance.MobileLongitude}: {e?.Longitude}";
                // LastReading is set to the meter type value, not to a reading.
                vm.LastReading = e.Value;
                vm.LineThree = $"{LLR.Instance.MobileLastReading}: {lastReading}";
                vm.MeterType = EquipmentMeterType.Location;
                vm.ButtonImage = (FileImageSource)ImagesHelper.Instance.Location;
                vm.ItemTypeString = "equipment meter location";
                vm.ButtonAction = ItemOperationHelper.Instance.AddQuickLocationReading;

                // The delete task is assigned only when deleting is allowed, so cells without the
                // right have no delete action.
                if (vm.CanDelete)
                    vm.DeleteTask = ItemDeletionHelper.Instance.DeleteEquipmentMeter<ICellViewModel>;
            }
            else
            {
                // Standard meters keep the "equipment meter" item type and use the check button
                // for quick readings.
                vm.MeterType = EquipmentMeterType.Standard;
                vm.ButtonImage = (FileImageSource)ImagesHelper.Instance.Check;
                vm.ButtonAction = ItemOperationHelper.Instance.AddQuickReading;

                if (vm.CanDelete)
                    vm.DeleteTask = ItemDeletionHelper.Instance.DeleteEquipmentMeter<ICellViewModel>;
            }
            // The title is set after both branches so it is the same for standard and location
            // meters.
            vm.SetTitle(fullTitle);
            if (e.CodeNumber == null)
            {
                vm.MarkMissingData();
                vm.EntryEnabled = false;
            }

            return vm;
        }

        /// <summary>
        /// Readings are deleted before the meter so none are left pointing at a removed meter.
        /// </summary>
        protected async Task DeleteMeterAndData(int id)
        {
            // Runs as two statements in array order, readings first, then the meter row.
            string[] queries = { $"DELETE FROM {ModelsFullName.EquipmentMeterReading} WHERE {nameof(EquipmentMeterReading.MeterId)}= {id}", 
                $"DELETE FROM {ModelsFullName.EquipmentMeter} WHERE {nameof(EquipmentMeter.Id)} = {id}" };
            foreach (var query in queries)
            {
                // Each statement is awaited before the next starts, so the order above holds.
                await DM.CDB.ExecuteAsync(query);
            }
        }

        /// <summary>
        /// Of the given attachments, only those that were downloaded and are not favourites qualify
        /// for deletion.
        /// </summary>
        protected async Task<List<Attachment>> FindAttachmentsToDelete(List<Attachment> attachments)
        {
            // Only the ids of the given attachments are used; the rows themselves are re-read by
            // the query.
            List<int> ids = new List<int>();
            foreach (var attachment in attachments)
            {
                var id = attachment.Id;
                ids.Add(id);
            }

            // The filter is applied in the database, so what qualifies depends on the stored
            // flags, not on the objects passed in.
            var attachmentsToDelete = await DM.CDB.QueryAsync<Attachment>($"SELECT * FROM Attachment WHERE Id IN ({string.Join(",", ids)}) AND  WasDownloaded = true AND IsFavorite = false");

            return attachmentsToDelete;
        }

        /// <summary>
        /// Asks first; on No nothing is removed and false is returned. On Yes, local files of
        /// qualifying attachments are deleted, and database rows are removed only when a purchase
        /// order or equipment link with a negative id exists for them.
        /// </summary>
        protected async Task<bool> DeleteAllAttachments(List<Attachment> attachments)
        {
            // The confirmation is the only way in; on No the method returns false at the end.
            if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.DeleteSectionAttachments, LLR.Instance.Yes, LLR.Instance.No))
            {
                var attachmentsToDelete = await FindAttachmentsToDelete(attachments);

                foreach (var attachment in attachmentsToDelete)
                {
                    // Attachments with no file name skip the file step but still go through the
                    // link checks below.
                    var filePath = attachment.FileName;

                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        // Only the file name is kept, so the file is looked up in the attachment
                        // folder whatever path was stored.
                        filePath = Path.GetFileName(filePath);

                        if (CrossFileStorage.Current.AttachmentExists(filePath))
                        {
                            var path = Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(), filePath);
                            // The attachment is deleted through its full path built from the
                            // attachment folder and the bare file name.
                            CrossFileStorage.Current.DeleteAttachmentOrThumbnail(path);
                        }
                    }

                    // Purchase order links are searched with a negative Id and this attachment's
                    // id.
                    var purchaseOrderAttachmentEntry =
                        await DM.CDB.QueryAsync<PurchaseOrderAttachment>(
                            $"SELECT * FROM {ModelsFullName.PurchaseOrderAttachment} WHERE {nameof(PurchaseOrderAttachment.Id)} < 0 AND {nameof(PurchaseOrderAttachment.AttachmentId)} = {attachment.Id}");
                    if (purchaseOrderAttachmentEntry != null && purchaseOrderAttachmentEntry.Any())
                    {
                        // The attachment row is fetched by the link's AttachmentId and deleted,
                        // then the link itself.
                        var attachmentToDelete = await DM.CDB.GetByIdAsync<Attachment>(purchaseOrderAttachmentEntry
                            .First()
                            .AttachmentId);
                        await DM.CDB.DeleteAsync(attachmentToDelete);
                        await DM.CDB.DeleteAsync(purchaseOrderAttachmentEntry.First());
                    }

                    // The same check and delete are repeated for equipment links, independently of
                    // the purchase order result.
                    var equipmentAttachmentEntry =
                        await DM.CDB.QueryAsync<EquipmentAttachment>(
                            $"SELECT * FROM {ModelsFullName.EquipmentAttachment} WHERE {nameof(EquipmentAttachment.Id)} < 0 AND {nameof(EquipmentAttachment.AttachmentId)} = {attachment.Id}");

                    if (equipmentAttachmentEntry != null && equipmentAttachmentEntry.Any())
                    {
                        var attachmentToDelete = await DM.CDB.GetByIdAsync<Attachment>(equipmentAttachmentEntry.First()
                            .AttachmentId);

                        await DM.CDB.DeleteAsync(attachmentToDelete);
                        await DM.CDB.DeleteAsync(equipmentAttachmentEntry.First());
                    } 
                }

                // The list is reloaded once after all attachments are handled, not after each one.
                await Reload(false);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the stored attachment file name, or null when permission is refused or no photo
        /// is taken.
        /// </summary>
        protected async Task<string> CaptureImage()
        {
            // Without the needed permissions no capture is attempted.
            if (!await AttachmentHelper.CheckPermissions())
                return null;

            FileInfo fileInfo=null;
            // The using block disposes the media file after the copy, resize and save steps below.
            using (MediaFile mediaFile = await CrossVisual.Current.GetMedia(true, true, false))
            {
                if (mediaFile == null)
                    return null;
                // On iOS 13 and later the photo file is rewritten with its rotation applied before
                // resizing, so the stored image is upright.
                if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS && Xamarin.Essentials.DeviceInfo.Version >= new Version(13, 0))
                {
                    // The captured file is opened for writing at its own path, so the rotated
                    // stream replaces its content in place.
                    FileInfo fileInfoOrig = new FileInfo(mediaFile.Path);
                    using (FileStream fs = fileInfoOrig.OpenWrite())
                    {
                        using (var stream = mediaFile.GetStreamWithImageRotatedForExternalStorage())
                        {
                            stream.CopyTo(fs);
                            stream.Close();
                        }

                        fs.Close();
                    }
                }

                // Images are stored as JPEG, with quality and maximum width or height taken from
                // settings.
                TransformSettings transformSettings = new TransformSettings
                {
                    IsJpeg = true,
                    Quality = SettingsAbstraction.Instance.MobileImageQuality,
                    MaxDimension = SettingsAbstraction.Instance.MobileMaxImageHeightOrWidth
                };
                // The resize writes back to the captured file path, so the next FileInfo sees the
                // resized image.
                await CrossGraphicTransformer.Current.ResizeImageAsync(mediaFile.Path,transformSettings);

                FileInfo fileInfo2 = new FileInfo(mediaFile.Path);
                
                // If a file with the same name is already in the attachment folder it is reused
                // instead of being saved again.
                if(!CrossFileStorage.Current.AttachmentExists(Path.GetFileName(fileInfo2.Name)))
                    fileInfo = await CrossFileStorage.Current.SaveAttachment(mediaFile.Path, CrossGraphicTransformer.Current);
                else
                    fileInfo= new FileInfo(Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(),Path.GetFileName(fileInfo2.Name)));

                // The temporary capture file is removed once its content is stored in the
                // attachment folder.
                if (File.Exists(mediaFile.Path))
                {
                    // Runs in both branches above, after the file was either saved or found in the
                    // attachment folder.
                    File.Delete(mediaFile.Path);
                }
            }

            // Only the file name is returned, without the folder; the caller is expected to
            // resolve it against the attachment folder.
            return fileInfo?.Name;
        }

        /// <summary>
        /// Names the page for rights checks; subclasses other than the four listed get null.
        /// </summary>
        protected string GetPageTarget()
        {
            // "is" also matches subclasses, and the first matching check wins.
            if (this is SummaryViewModel)
                return "SUMMARY";
            if (this is OrderSegmentViewModel)
                return "ORDER_SEGMENT";
            if (this is EquipmentViewModel)
                return "EQUIPMENT";
            if (this is RepairItemViewModel)
                return "REPAIR_ITEM";

            return null;
        }

        /// <summary>
        /// When the permission manager uses options, rights are looked up by the entity's option
        /// code instead of by entity type and page.
        /// </summary>
        bool CheckRight(RightAction action, string entityType, RightState state)
        {
            // Without options, the right is looked up by action, entity type, this page's target
            // and state.
            if (!PermissionManager.Instance.ShouldUseOptions)
                return PermissionManager.Instance.HasRight(action, entityType, GetPageTarget(), state);
            return CheckOptions(action, entityType, state);
        }

        /// <summary>
        /// An entity type not listed leaves the option empty.
        /// </summary>
        bool CheckOptions(RightAction action, string entityType, RightState state)
        {
            string option = string.Empty;
            switch (entityType)
            {
                case nameof(Common.Models.Generated.Task):
                    option = "TASK";
                    break;
                case nameof(RepairItem):
                    option = "REPAIR_ITEM";
                    break;
                case nameof(Common.Models.Generated.Inspection):
                    option = "INSPECTION";
                    break;
                case nameof(Inventory):
                    option = "INVENTORY";
                    break;
                case nameof(ActualTime):
                    option = "ACTUAL_TIME";
                    break;
                case nameof(Resource):
                    option = "RESOURCE";
                    break;
                case nameof(EquipmentMeter):
                    option = "EQUIPMENT_METER";
                    break;
                case nameof(OrderSegmentTask):
                    option = "ORDER_SEGMENT_TASK";
                    break;
                case nameof(PurchaseOrder):
                    option = "PURCHASE_ORDER";
                    break;
            }

            // The entity type is passed as null and the option code takes the slot that CheckRight
            // fills with the page target.
            return PermissionManager.Instance.HasRight(action, null, option, state);
        }

        protected bool GetHasRightToPricing<TModel>(RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            // typeof(TModel).Name drops the namespace, so Common.Models.Generated.Task becomes
            // "Task", which matches nameof in CheckOptions.
            return CheckRight(RightAction.Pricing, typeof(TModel).Name, state);
        }

        protected bool GetHasRightToPricing(string entityType = null, RightState state = RightState.Any)
        {
            // entityType defaults to null, which CheckOptions maps to no listed case.
            return CheckRight(RightAction.Pricing, entityType, state);
        }
        protected bool GetHasRightToView<TModel>(RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            // Used by every section builder above as its first gate.
            return CheckRight(RightAction.View, typeof(TModel).Name, state);
        }
        protected bool GetHasRightToView(string entityType = null, RightState state = RightState.Any)
        {
            return CheckRight(RightAction.View, entityType, state);
        }
        protected bool GetHasRightToAdd<TModel>(RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            // Used by the builders to decide whether a section gets its add icon and command.
            return CheckRight(RightAction.Add, typeof(TModel).Name, state);
        }

        protected bool GetHasRightToDelete<TModel>(RightState state = RightState.Any) where TModel : class, ISQLiteModel
        {
            // Follows the same path through CheckRight as the other right helpers, with the Delete
            // action.
            return CheckRight(RightAction.Delete, typeof(TModel).Name, state);
        }

        /// <summary>
        /// Builds two sections for one equipment, order summaries and inspection reports, from the
        /// order history of the cached order; each section's trash icon deletes its attachments
        /// after confirmation.
        /// </summary>
        protected async Task<List<SectionViewModel>> GetEquipmentHistorySection(int id)
        {
            // The list starts from CreateSectionCollection, and the two history sections are
            // appended to it.
            var tmpList = CreateSectionCollection().ToList();

            // A new repository is created and initialised on every call, so the history is
            // reloaded each time.
            OrderHistoryListRepository _repository = new OrderHistoryListRepository();

            await _repository.Initialize(ViewModelCache.Instance.OrderId);

            // Every document type is read so the summary filter can look up the type by its code
            // number.
            var documentTypes = await DM.CDB.QueryAsync<DocumentType>("SELECT * FROM DocumentType");

            // Collects the orders of repair items on this equipment; OrderId.Value assumes each
            // such repair item has an order id.
            var orderIds = _repository.Orders?.SelectMany(x => x.RepairItem ?? Enumerable.Empty<RepairItem>())
                .Where(repairItem => repairItem.EquipmentId == id).Select(o => o.OrderId.Value).ToList();

            var orderSummaryAttachments = new List<Attachment>();
            var inspectionReportAttachments = new List<Attachment>();
            // orderIds is null when the repository has no orders, and then both lists stay empty
            // until the re-read below.
            if (orderIds != null)
            {
                foreach (var orderId in orderIds)
                {
                    // Only attachments whose document type code is "ORDER SUMMARY" are taken for
                    // the summary section.
                    orderSummaryAttachments.AddRange(_repository.Orders?.Where(order => order.Id == orderId)
                        .SelectMany(x => x.OrderAttachment.Select(oa => oa.Attachment).Where(a => a.DocumentTypeId == documentTypes.FirstOrDefault(dt=>dt.CodeNumber == "ORDER SUMMARY").Id)).ToList());

                    // Keeps lines of that order whose repair item is on this equipment, then their
                    // inspection result attachments that exist and have a non-blank file name.
                    inspectionReportAttachments.AddRange( _repository.Orders?.Where(order => order.Id == orderId).SelectMany(order =>
                        order.OrderSegment.SelectMany(segment => segment.OrderLine)
                            .SelectWhere(orderLine => orderLine, orderLine => orderLine.RepairItem?.EquipmentId == id))
                            .SelectWhere(orderLine => orderLine.InspectionResult?.Attachment,
                                at => at != null && !string.IsNullOrWhiteSpace(at.FileName)).ToList());
                }
            }

            // Both lists are re-read from the database so the cells show stored attachment rows
            // rather than those from the history repository.
            orderSummaryAttachments = await DM.CDB.QueryAsync<Attachment>(
                $"SELECT * FROM Attachment WHERE Id IN ({string.Join(", ", orderSummaryAttachments.Select(ira => ira.Id))})");
            inspectionReportAttachments = await DM.CDB.QueryAsync<Attachment>(
                $"SELECT * FROM Attachment WHERE Id IN ({string.Join(", ", inspectionReportAttachments.Select(ira => ira.Id))})");

            // Summary cells use the "order history attachment" item type, and this view model is
            // passed as their owner.
            var orderSummaryCells = orderSummaryAttachments.Select(x =>CellProvider.Instance.GetAttachmentCellViewModel(x, "order history attachment", null,false, this));
            var orderSummarySection = CreateSection(LLR.Instance.OrderSummariesHeader, orderSummaryCells, null);
            // The trash icon replaces the add icon used by other sections.
            orderSummarySection.Icon = FontIconHelper.Instance.TrashCan;
            // The trash icon deletes every qualifying attachment in the section after
            // confirmation.
            orderSummarySection.PrimaryCommand = new AsyncRelayCommand(async t => await DeleteAllAttachments(orderSummaryAttachments));            
            // The summary section is added before the inspection report section.
            tmpList.Add(orderSummarySection);
            
            // Inspection report cells use the "inspection  attachment" item type as written, with
            // two spaces.
            var inspectionReportCells = inspectionReportAttachments.Select(x =>
                CellProvider.Instance.GetAttachmentCellViewModel(x, "inspection  attachment", null, false, this));
            
            var inspectionReportSection = CreateSection(LLR.Instance.InspectionReportsHeader, inspectionReportCells, null);

            inspectionReportSection.Icon = FontIconHelper.Instance.TrashCan;
            // Deleting here uses the inspection report list, which also holds the re-read rows.
            inspectionReportSection.PrimaryCommand = new AsyncRelayCommand(async t => await DeleteAllAttachments(inspectionReportAttachments));            
            tmpList.Add(inspectionReportSection);

            // The returned list holds whatever CreateSectionCollection produced, followed by the
            // two history sections.
            return tmpList;
        }
    }
}
