using Common.Helpers;
using Common.Models.Generated;
using static Common.Database.DM;
using Common.WebService;

namespace Common.Sync
{
    /// <summary>
    /// Equipment created or changed on the device goes up, then its new attachments; unless the
    /// new sync downloads it elsewhere, all equipment changed since the last sync is then fetched
    /// serially.
    /// </summary>
    public class EquipmentSendingSyncChain : SyncChain
    {
        public EquipmentSendingSyncChain(SyncChainIdentifier id = SyncChainIdentifier.EquipmentSending, bool usingNewSync = false, bool usePostDelay = false) : base(id)
        {
            Add(new EquipmentNewEntitySendingComponent(null, usePostDelay));
            Add(new UpdateSendingComponent(typeof(Equipment), x => x.EntityId > 0 && x.IsReadyToSend));
            // Photos added to an equipment go up once it has the server's id, with their link to it.
            Add(new EquipmentAttachmentNewEntitySendingComponent());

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
