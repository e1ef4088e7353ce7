/*
 * Builds a sync chain with one retrieval component that loads the contract links of the local
 * equipment and stores them. GetContractData supplies the rows and ProcessContractData saves them,
 * writing each linked Contract before the EquipmentContract rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    public class EquipmentContractRetrievalSyncChain : SyncChain
    {
        public EquipmentContractRetrievalSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Contracts) : base(id)
        {
            Func<Task<IEnumerable<EquipmentContract>>> d = () => GetContractData(null);
            Func<IEnumerable<EquipmentContract>, Task> a = x => ProcessContractData(x);
            var component = new RetrieveDataComponent<EquipmentContract>(d, a);
            Add(component);
        }

        private async Task<IEnumerable<EquipmentContract>> GetContractData(LastSyncDateRepo lastSyncDateRepo)
        {
            // Only equipment with a positive Id that is not flagged deleted is asked about, and
            // only active links are requested, each with its Contract included.
            var equipmentIds = (await CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM `Equipment` WHERE IsDeleted = 0 AND Id > 0").ConfigureAwait(false)).Select(x => x.Result);
            return await RENTADEXService.Instance.GetItems<EquipmentContract>(equipmentIds, "EquipmentId", null, null, new[] { nameof(Contract) }, 10000, null, "Active eq true").ConfigureAwait(false);
        }

        private async Task ProcessContractData(IEnumerable<EquipmentContract> contractEquipments)
        {
            // Links without a Contract are still stored; only the missing contract is skipped.
            var contracts = contractEquipments.WhereSelect(x => x.Contract != null, x => x.Contract);
            await CDB.InsertOrReplaceAllAsync(contracts);
            await CDB.InsertOrReplaceAllAsync(contractEquipments);
        }
    }
}
