/*
 * Fetches all equipment changed since the stored last sync date through the serial "Equipment/All"
 * request, with SerialNumber expanded. It saves the equipment and then its serial numbers, each
 * with InstallDateTime taken from InServiceDate. The third delegate passed to the component
 * updates the stored sync date for Equipment.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class StaticEquipmentRetrevialSyncChain : SyncChain
    {
        public StaticEquipmentRetrevialSyncChain(SyncChainIdentifier id = SyncChainIdentifier.StaticEquipmentRetrieval) : base(id)
        {
            {
                var _lsdr = new LastSyncDateRepo();
                var component = new RetrieveDataComponent<Equipment>(async () =>
                {
                    var lastSyncDate = await _lsdr.GetOrCreateLastSyncDate<Equipment>();
                    return await RENTADEXService.Instance.GetAllEntitiesSerial<Equipment>("Equipment/All", null, lastSyncDate, null, new List<string> { nameof(Equipment.SerialNumber) }, new List<string> { "*" }).ConfigureAwait(false);
                }, x => ProcessEquipment(x), () => _lsdr.UpdateLastSyncDateAsync<Equipment>());
                Add(component);
            }

        }

        async Task ProcessEquipment(IEnumerable<Equipment> equipment)
        {
            var serialNumbers = equipment.WhereSelect(x => x.SerialNumber != null, x =>
            {
                var sn = x.SerialNumber;
                sn.InstallDateTime = x.InServiceDate;
                return sn;
            });

            await CDB.InsertOrReplaceAllAsync(equipment);
            // Serial numbers are written only when at least one equipment record carries one.
            if (serialNumbers?.Any() == true)
                await CDB.InsertOrReplaceAllAsync(serialNumbers);
        }
    }
}
