/*
 * Lists the labor (actual time) entries of the order held in ViewModelCache, or of a single order
 * line, as sections per local start date with a daily total in each header. Order-wide lists offer
 * a filter (mine, created by me, all) when the user may view service-tech labor; order-line lists
 * instead limit entries to the current tech when that right is missing. Every reload goes through
 * LoadActualTimes, which serializes loads, queries by mode and filter, then rebuilds the sections;
 * filter changes and delete messages trigger reloads. Pull-to-refresh syncs cells missing data and
 * reloads, while tapping a cell or Add opens a LaborViewModel page.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Pelravel.CustomForms.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ViewModels;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Threading;

namespace Forms.ViewModels
{
  [ViewType(typeof(LaborListPage),
    typeof(LaborCell),
    null,
    1,
    true,
    null,
    true,
    false,
    false,
    false,
    false,
    true,
    true)]
  public class LaborListViewModel : MultiEntityListViewModel
  {
    /// <summary>
    /// A non-null value puts the list in order-line mode; it is re-resolved on every load and
    /// cleared if the line no longer exists.
    /// </summary>
    private int? OrderLineId { get; set; }

    public LaborListViewModel(int orderId)
    {
      LocalizationKey = LLR.Instance.ActualTimeHeaderKey;
      Icon = ImagesHelper.Instance.HourMenu;
      SearchEnabled = false;
      AddEnabled = PermissionManager.Instance.HasRight<ActualTime>(RightAction.Add, (RightState.New | RightState.InProgress));

      // Only users who may view service-tech labor get the filter, starting on all labor;
      // otherwise the filter keeps its default value.
      if (PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, @"SERVICE_TECH", (RightState.New | RightState.InProgress)))
      {
        IsFilterVisible = true;
        _laborFilter = LaborFilter.AllLabor;
      }

      // Pull-to-refresh is offered only with the new sync.
      RefreshEnabled = AppSettings.UseNewSync;
    }

    public LaborListViewModel(int orderId, int orderLineId, string title = null)
    {
      OrderLineId = orderLineId;

      if (title != null)
      {
        SetTitle(title);
      }
      else
      {
        LocalizationKey = LLR.Instance.ActualTimeHeaderKey;
      }

      Icon = ImagesHelper.Instance.HourMenu;
      SearchEnabled = false;
      AddEnabled = false;
      IsFilterVisible = false;

      // Without the service-tech view right, the line's entries are restricted to the current
      // tech.
      if (!PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, @"SERVICE_TECH",
        (RightState.New | RightState.InProgress)))
      {
        limitingTechId = MobileApp.CurrentApp.CurrentTechId;
      }

      RefreshEnabled = AppSettings.UseNewSync;
    }

    /// <summary>
    /// Null means entries of every tech are queried.
    /// </summary>
    private int? limitingTechId;
    private LaborFilter _laborFilter;
    private ICommand _filterCommmand;
    private bool _isFilteringExecuting;
    private List<ActualTime> _actualTimes;
    /// <summary>
    /// Delete messages, filter changes and LoadDataAction can each start a load; this lock makes
    /// them run one at a time so ActualTimes and the sections are not rebuilt concurrently.
    /// </summary>
    private readonly SemaphoreSlim _loadLock = new SemaphoreSlim(1, 1);

    public override Task OnViewAppearing()
    {
      // Returning from a picker clears the flag and skips re-subscribing and the base reload;
      // OnViewDisappearing leaves the subscription in place while a picker is showing.
      if (MobileApp.CurrentApp.IsPickerScreenShowing)
      {
        MobileApp.CurrentApp.IsPickerScreenShowing = false;
        return Task.CompletedTask;
      }

      // Each delete message reloads the list.
      this.ToggleDeleteMessage(this, Forms.Helpers.MessagingCenterHelper.ActualTimeDelete, (idh) =>
      {
        LoadActualTimes().ConfigureAwait(false);
      });

      return base.OnViewAppearing();
    }

    public override Task OnViewDisappearing()
    {
      if (MobileApp.CurrentApp.IsPickerScreenShowing)
        return Task.CompletedTask;

      // Called without a handler, pairing with the subscription made in OnViewAppearing.
      this.ToggleDeleteMessage(this, Forms.Helpers.MessagingCenterHelper.ActualTimeDelete);
      return base.OnViewDisappearing();
    }

    public bool IsFilterVisible { get; private set; }

    public LaborFilter LaborFilter
    {
      get { return _laborFilter; }
      // Setting a new filter reloads through OnLaborFilterChanged.
      set { SetProperty(ref _laborFilter, value, onChanged: OnLaborFilterChanged); }
    }

    private void OnLaborFilterChanged(LaborFilter laborFilter)
    {
      LoadActualTimes().ConfigureAwait(false);
    }

    public ICommand FilterCommand => _filterCommmand ?? (_filterCommmand = new Command(ExecuteFilter));

    private void ExecuteFilter()
    {
      ExecuteFilterAsync().ConfigureAwait(false);
    }

    private async Task ExecuteFilterAsync()
    {
      // Guards against opening a second action sheet while one is already shown.
      if (_isFilteringExecuting)
        return;

      _isFilteringExecuting = true;

      // The active filter's option gets the check suffix; results are compared against the plain
      // labels, so picking the checked option matches none and leaves the filter as is.
      var check = " " + LLR.Instance.MobileCheckIcon;
      var myLabor = LLR.Instance.MobileMyLabor;
      var myLaborCreated = LLR.Instance.MobileMyCreatedLabor;
      var allLabor = LLR.Instance.MobileAllLabor;

      if (LaborFilter == LaborFilter.MyLabor)
        myLabor += check;
      else if (LaborFilter == LaborFilter.MyCreatedLabor)
        myLaborCreated += check;
      else if (LaborFilter == LaborFilter.AllLabor)
        allLabor += check;


      var result = await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.Filter, LLR.Instance.Cancel, null, myLabor, myLaborCreated, allLabor);

      // Cancel or an empty result changes nothing.
      if (!string.IsNullOrWhiteSpace(result))
      {
        if (result.Equals(LLR.Instance.MobileMyLabor))
        {
          LaborFilter = LaborFilter.MyLabor;
        }
        else if (result.Equals(LLR.Instance.MobileMyCreatedLabor))
        {
          LaborFilter = LaborFilter.MyCreatedLabor;
        }
        else if (result.Equals(LLR.Instance.MobileAllLabor))
        {
          LaborFilter = LaborFilter.AllLabor;
        }
      }

      _isFilteringExecuting = false;
    }

    public List<ActualTime> ActualTimes
    {
      get { return _actualTimes; }
      set
      {
        SetProperty(ref _actualTimes, value);
      }
    }

    protected override Task LoadDataAction()
    {
      return LoadActualTimes();
    }

    private async Task LoadActualTimes()
    {
      // Concurrent callers wait here and then load in turn.
      await _loadLock.WaitAsync();
      try
      {
        await LoadActualTimesCore();
      }
      finally
      {
        // Released in finally so a failed load does not block later ones.
        _loadLock.Release();
      }
    }

    private async Task LoadActualTimesCore()
    {
      // The order line is fetched again; if it is gone, OrderLineId becomes null and the list
      // falls back to the order-wide, filter-based query below.
      OrderLineId = (OrderLineId != null
          ? await DM.CDB.GetByIdAsync<Common.Models.Generated.OrderLine>(OrderLineId)
          : null)
        ?.Id;

      if (OrderLineId != null)
      {
        // limitingTechId is passed through, so users without the service-tech right see only their
        // own entries.
        ActualTimes = await DM.CDB.GetActualTimeForOrderLineOnOrder(ViewModelCache.Instance.OrderId, OrderLineId.Value,
          limitingTechId);
      }
      else
      {
        // A filter value matching none of these cases leaves ActualTimes unchanged.
        switch (LaborFilter)
        {
          case LaborFilter.MyLabor:
            ActualTimes = await DM.CDB.GetActualTimesForTechOnOrder(ViewModelCache.Instance.OrderId, MobileApp.CurrentApp.CurrentTechId);
            break;
          case LaborFilter.MyCreatedLabor:
            ActualTimes = await DM.CDB.GetActualTimesForUserOnOrder(ViewModelCache.Instance.OrderId, MobileApp.CurrentApp.CurrentUserId);
            break;
          case LaborFilter.AllLabor:
            ActualTimes = await DM.CDB.GetActualTimesOnOrder(ViewModelCache.Instance.OrderId);
            break;
        }
      }

      await BuildDateSections();
    }

    /// <summary>
    /// Rebuilds sections from the current ActualTimes without querying; being async void, its
    /// caller cannot await it.
    /// </summary>
    public async void CreateDateSections()
    {
      await BuildDateSections();
    }

    private async Task BuildDateSections()
    {
      var sections = CreateSectionCollection().ToList();

      // Entries are grouped by the local calendar day of their start; entries without a start
      // share the default DateTime's day, which sorts last in the descending order.
      var wrapped = ActualTimes.GroupBy(x => x.StartDateTime.GetValueOrDefault().ToLocalTime().Date);
      foreach (var group in wrapped.OrderByDescending(x => x.Key))
      {
        var cells = new List<EntityCellViewModel>();

        // Null hours count as 0: entries of 3.5 and 4.75 hours give 8.25, shown as "8h 15m".
        var totalHours = group.Select(x => x.TotalHours.GetValueOrDefault()).Sum();
        var totalTs = totalHours.TryFromHours();
        var tsFormat = totalTs.Days > 0
          ? @"d'd 'h'h 'mm'm'"
          : @"h'h 'mm'm'";

        // Within a day, entries run from earliest start to latest.
        foreach (var actualTime in group.OrderBy(x => x.StartDateTime))
        {
          // Order-line mode uses the general cell showing the line's total, without the associated
          // item or multi-delete.
          if (OrderLineId != null)
            cells.Add(await CellProvider.Instance.GetGeneralLaborCellViewModel(actualTime, shouldDisplayAssociatedItem: false, shouldDisplayInTitle: false, displayOrderLineQuantity: true, useMultiDelete: false));
          else
            cells.Add(await CellProvider.Instance.GetLaborCellViewModel(actualTime));
        }

        // Header reads like "{short date} - 8h 15m" in the current UI culture.
        sections.Add(CreateSection($"{group.Key:d} - {totalTs.ToString(tsFormat, CultureInfo.CurrentUICulture)}",
          cells));
      }

      // Replaces all displayed sections with the rebuilt set.
      Reset(sections);
    }

    public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(async (CancellationToken token) => { await PullToRefresh(); });

    private async Task PullToRefresh(CancellationToken token = default)
    {
      // Syncing runs only when a pull-to-refresh could be started.
      var didInitiateSync = await SyncHelper.InitiatePullToRefresh(this);
      if (didInitiateSync)
      {
        var cells = new List<EntityCellViewModel>();
        foreach (var section in Source)
        {
          // Only cells flagged as missing data are sent for refresh.
          cells.AddRange(section.Items.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing));
        }

        if (cells.Any())
        {
          await SyncDataController.Instance.ActualTimeListScreenPullToRefresh(cells.Select(x => x.EntityId).ToList());
        }
        else
        {
          // Nothing is missing, so the refresh is finished at once.
          SyncDataController.Instance.FinishPullToRefresh();
        }
      }

      // Reset and reload happen whether or not a sync was started.
      SyncHelper.ResetPullToRefresh(this);
      await LoadData();
    }

    protected override async Task OnBaseViewModelSelected(ICellViewModel o)
    {
      // Non-entity cells are ignored.
      if (!(o is EntityCellViewModel cell))
        return;

      // Cells missing data show an alert instead of opening.
      if (cell.IsDataMissing)
      {
        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
        return;
      }
      if (!await CheckHasTapRight<ActualTime>()) return;
      var laborVM = new LaborViewModel(cell.EntityId);
      await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(laborVM)).ConfigureAwait(false);
    }

    protected override async Task ExecuteAddAction()
    {
      ShouldBypassTimedDialog = true;
      // New labor is attached to the order's first open segment; with no open segment the user is
      // alerted and nothing is created.
      var segment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();

      if (segment == null)
      {
        await FormsDialoger.Instance.AlertNoOpenSegment();
        return;
      }
      var actualTime = await EntityCreator.CreateNewLabor(segment.Id, MobileApp.CurrentApp.CurrentTechId);

      // Creation returned nothing, so there is no page to open.
      if (actualTime == null)
        return;

      // Without the view right the entry is still created, but the user stays on the list.
      if (PermissionManager.Instance.HasRight<ActualTime>(RightAction.View, (RightState.New | RightState.InProgress)))
      {
        var laborVM = new LaborViewModel(actualTime.Id);
        await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage(laborVM)).ConfigureAwait(false);
      }
    }
  }
}
