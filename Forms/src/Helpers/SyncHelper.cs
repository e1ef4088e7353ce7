/*
 * Drives pull-to-refresh for entity lists. InitiatePullToRefresh sets the list's refreshing flag
 * and tries to get online. It shows an alert and refuses the request when the server can't be
 * reached or a sync is already running; otherwise it marks a sync as running.
 * EquipmentDetailPullToRefresh uses it as a gate, then collects the detail cells flagged as
 * missing data, groups their entity ids by item type and hands them to SyncDataController in one
 * call. When nothing is missing, it finishes the refresh instead. ResetPullToRefresh clears the
 * refreshing flag afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Common.Sync;
using Forms.ViewModels;
using ViewModels;
using ViewModels.Infos;

namespace Forms.Helpers;

public class SyncHelper
{
    /// <summary>
    /// Item types whose entity ids are sent together, as one list, by EquipmentDetailPullToRefresh.
    /// </summary>
    public static string[] OrderLineItemTypes = new[] { "inspection", "part entry", "task", "resource" };

    /// <summary>
    /// Returns true only after claiming the sync-running flag. When it returns false, IsRefreshing
    /// stays set, so the caller must still call ResetPullToRefresh.
    /// </summary>
    public static async Task<bool> InitiatePullToRefresh(IEntityListViewModel lvm)
    {
        lvm.IsRefreshing = true;

        // A session that logged in offline must first switch online. If GoOnline(true) fails, the
        // attempt ends before the connectivity check.
        if (MobileApp.CurrentApp.LoggedInOffline)
        {
            if (!await MobileApp.CurrentApp.GoOnline(true))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);
                return false;
            }
        }

        if (!ConnectivityHelper.Instance.CanSendAPIRequests)
        {
            await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);
            return false;
        }

        // A sync that is already in progress causes the request to be rejected rather than queued.
        if (SyncDataController.Instance.SyncRunning)
        {
            await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSyncRunningPtrTitle, LLR.Instance.MobileSyncRunningPtrMessage, LLR.Instance.Ok);
            return false;
        }

        // This class never clears this flag again.
        SyncDataController.Instance.SyncRunning = true;

        return true;
    }

    public static void ResetPullToRefresh(IEntityListViewModel lvm) =>
        lvm.IsRefreshing = false;

    public static async Task EquipmentDetailPullToRefresh(
            string detailHeaderText,
            ObservableCollection<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> detailSource,
            IEntityListViewModel vm)
    {
        if (await InitiatePullToRefresh(vm))
        {
            var propertyCells = new List<IPropertyCellViewModel>();

            // Property cells with missing data are taken only from the section whose localization
            // key equals detailHeaderText.
            var headerSection = detailSource.Where(x => x.LocalizationKey == detailHeaderText).FirstOrDefault();
            if (headerSection != null)
            {
                propertyCells.AddRange(headerSection.SelectWhere(x => x as IPropertyCellViewModel, x => x.IsDataMissing));
            }

            var entityCells = new List<EntityCellViewModel>();
            // Entity cells are taken from every other section except the tasks segment.
            foreach (var section in detailSource.Where(x => x.LocalizationKey != detailHeaderText && x.LocalizationKey != LLR.Instance.SegmentTasks))
            {
                entityCells.AddRange(section.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing));
            }

            if (propertyCells.Any() || entityCells.Any())
            {
                // This is the missing-data id of the first missing cell bound to
                // ServiceLevelAgreementId, or null when there is none.
                var serviceLevelAgreementId = propertyCells?.WhereSelect(x => x.PropertyName == "ServiceLevelAgreementId", x => x.MissingDataId)?.FirstOrDefault();

                // Ids are split by ItemTypeString. For example, "equipment meter", "task" and
                // "labor actual time entry" cells go to the first, fifth and sixth lists. Because
                // && binds tighter than ||, "equipment" cells always go to the second list.
                // "repair item" cells go to the second list when MobileIsGalvera is set and to the
                // third list otherwise.
                await SyncDataController.Instance.EquipmentDetailPullToRefresh(
                        serviceLevelAgreementId,
                        entityCells.WhereSelect(x => x.ItemTypeString == "equipment meter", x => x.EntityId).ToList(),
                        entityCells.WhereSelect(x => SettingsAbstraction.Instance.MobileIsGalvera && x.ItemTypeString == "repair item" || x.ItemTypeString == "equipment", x => x.EntityId).ToList(),
                        entityCells.WhereSelect(x => !SettingsAbstraction.Instance.MobileIsGalvera && x.ItemTypeString == "repair item", x => x.EntityId).ToList(),
                        entityCells.WhereSelect(x => OrderLineItemTypes.Contains(x.ItemTypeString), x => x.EntityId).ToList(),
                        entityCells.WhereSelect(x => x.ItemTypeString == "labor actual time entry", x => x.EntityId).ToList());
            }
            else
            {
                // Nothing is missing, so the refresh is ended without sending a request.
                SyncDataController.Instance.FinishPullToRefresh();
            }
        }
        // This runs whether or not the initiate step succeeded, and clears the flag that step set.
        ResetPullToRefresh(vm);
    }
}
