/*
 * Builds the Options and Settings sync chain. In developer mode it first adds components that send
 * deletions, new entities and updates and that remove deleted items. The retrieve component is
 * always added last.
 */
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    public class OptionsAndSettingsSyncChain : SyncChain
    {
        public OptionsAndSettingsSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OptionsAndSettings) : base(id)
        {
            if (RENTADEXService.Instance.DeveloperModeIsEnabled)
            {
                Add(new DeletionSendingComponent(typeof(Options), "{0}/{1}"));
                Add(new OptionsAndSettingsNewEntitySendingComponent());
                Add(new UpdateSendingComponent(nameof(Options)));
                Add(new UpdateSendingComponent(nameof(Settings)));

                Add(new DeletedItemRemovingComponent(nameof(Options)));
                Add(new DeletedItemRemovingComponent(nameof(Settings)));
            }

            // Added outside the developer-mode check, so a chain without developer mode contains
            // only the download.
            Add(new OptionsAndSettingsRetrieveDataComponent());
        }
    }
}
