/*
 * Downloads the full code dictionary and groups the returned objects by runtime type name. For
 * each group, it deletes local rows with a positive Id that the group lacks, then inserts or
 * replaces the group's rows. A failed request returns without changing anything, and exceptions go
 * to the shared sync handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Models;
using Common.WebService;

namespace Common.Sync
{

    public class CodesRetrieveDataComponent : BaseSyncComponent
    {
        public CodesRetrieveDataComponent() :
            base()
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                IEnumerable<ModelEntity> allObjects = null;
                using (var req = new RENTADEXRequest($"Code/GetAllDictionary"))
                {
                    var response = await RENTADEXService.Instance.RENTADEXGet<TypedCodeResponse>(req).ConfigureAwait(false);

                    allObjects = await Task.Factory.StartNew(() =>
                        response.HasRequestFailed(out TypedCodeResponse __) ? null : __.GetAllObjects()).ConfigureAwait(false);
                }

                if (allObjects == null)
                    return;

                var grouped = allObjects.ToLookup(x => x.GetType().Name, x => x);
                foreach (var group in grouped)
                {
                    // Rows with Id <= 0 survive the prune, and a table with no objects in the
                    // response is not pruned at all.
                    await CDB.ExecuteAsync($"DELETE FROM `{group.Key}` WHERE Id > 0 AND Id NOT IN ({string.Join(",", group.Select(x => x.Id))})");
                    await CDB.InsertOrReplaceAllAsync(group);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
