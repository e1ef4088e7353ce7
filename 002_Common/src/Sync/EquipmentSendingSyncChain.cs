using Common.Helpers;
using Common.Models.Generated;
using static Common.Database.DM;
using Common.WebService;

namespace Common.Sync
{
    /// <summary>
    /// Equipment created or changed on the device goes up; unless the new sync downloads it
    /// elsewhere, all equipment changed since the last sync is then fetched serially.
    /// </summary>
    public class EquipmentSendingSyncChain : SyncChain
    {
        public EquipmentSendingSyncChain(SyncChainIdentifier id = SyncChainIdentifier.EquipmentSending, bool usingNewSync = false, bool usePostDelay = false) : base(id)
        {
            Add(new EquipmentNewEntitySendingComponent(null, usePostDelay));
            Add(new UpdateSendingComponent(typeof(Equipment), x => x.EntityId > 0 && x.IsReadyToSend));

            if (!usingNewSync)
            {
                var repo = new LastSyncDateRepo();
                Add(new RetrieveDataComponent<Equipment>(
                    () => RENTADEXService.Instance.GetAllEntitiesSerial<Equipment>(nameof(Equipment), repo.GetOrCreateLastSyncDate<Equipment>, true),
                    x => CDB.InsertOrReplaceAllAsync(x),
                    () => repo.UpdateLastSyncDateAsync<Equipment>()));
            }
        }
    }
}
