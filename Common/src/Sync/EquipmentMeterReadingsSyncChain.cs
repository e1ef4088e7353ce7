/*
 * Builds the sync chain for equipment meter readings and adds one set of components for each
 * reading type that the mobile settings allow. Each set covers deletions, new posts, updates and
 * retrieval, added in that order.
 */
namespace Common.Sync
{
    using Common.Helpers;
    using Common.Models;
    using Common.Models.Generated;
    using System;
    using System.Linq;

    internal class EquipmentMeterReadingsSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public EquipmentMeterReadingsSyncChain(
            SyncChainIdentifier id = SyncChainIdentifier.EquipmentMeterReading,
            bool usePostDelay = false)
            : base(id)
        {
            var meterTypesAllowed = SettingsAbstraction.Instance.MobileMeterTypesAllowed;

            // The match ignores case. If neither Standard nor Location is listed, the chain gets
            // no components.
            if (meterTypesAllowed.Contains(EquipmentMeterType.Standard.ToString(), StringComparer.OrdinalIgnoreCase))
                AddComponents<EquipmentMeterReading>(usePostDelay);
            if (meterTypesAllowed.Contains(EquipmentMeterType.Location.ToString(), StringComparer.OrdinalIgnoreCase))
                AddComponents<EquipmentMeterLocationReading>(usePostDelay);
        }

        /// <summary>
        /// T must be a ModelEntity meter reading with a parameterless constructor, as both generic
        /// components require. usePostDelay reaches only the new-entity sender.
        /// </summary>
        private void AddComponents<T>(bool usePostDelay) where T : ModelEntity, IMeterReading, new()
        {
            var typeName = typeof(T).Name;

            Add(new DeletionSendingComponent(typeName, "{0}/{1}"));
            Add(new EquipmentMeterReadingNewEntitySendingComponent<T>(usePostDelay));
            Add(new UpdateSendingComponent(typeName));
            Add(new EquipmentMeterReadingRetrieveDataComponent<T>());
        }
    }
}
