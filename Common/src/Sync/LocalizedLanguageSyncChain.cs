using Common.Helpers;
using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// Labels added on the device go up, labels deleted on the server are removed, and labels
    /// changed since the last sync are downloaded.
    /// </summary>
    public class LocalizedLanguageSyncChain : SyncChain
    {
        public LocalizedLanguageSyncChain(SyncChainIdentifier id = SyncChainIdentifier.LocalizedLanguage) : base(id)
        {
            Add(new LocalizedLanguageNewEntitySendingComponent());
            Add(new LocalizedLanguageDeletedItemRemovingComponent());
            Add(new RetrieveDataFactory(TechPathDictionary.Instance, new LastSyncDateRepo()).GetComponent<LocalizedLanguage>());
        }
    }
}
