/*
 * Builds the field visibility settings chain. Sending new rows, sending updates and removing
 * deleted items are added only in developer mode, while retrieval from the server is always added,
 * last.
 */
namespace Common.Sync
{
    using Common.Models.Generated;
    using Common.WebService;

    public class FieldVisibilitySettingsSyncChain : SyncChain
    {
        public FieldVisibilitySettingsSyncChain(
            SyncChainIdentifier id = SyncChainIdentifier.FieldVisibilitySettings)
            : base(id)
        {
            if (RENTADEXService.Instance.DeveloperModeIsEnabled)
            {
                Add(new FieldVisibilitySettingsNewEntitySendingComponent());
                Add(new UpdateSendingComponent(nameof(FieldVisibilitySettings)));
                Add(new DeletedItemRemovingComponent(nameof(FieldVisibilitySettings)));
            }

            Add(new FieldVisibilitySettingsRetrieveDataComponent());
        }

    }
}
