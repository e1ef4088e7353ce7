/*
 * Builds the retrieval chain for model T from the chain identifier. Inspection, equipment, user
 * defined field, site details and contract identifiers get their own components and return early.
 * For those identifiers the update sender and the factory component are never added. Every other
 * identifier optionally gets an UpdateSendingComponent for T, then the component
 * RetrieveDataFactory returns for T. Each RetrieveDataComponent is built from three delegates: one
 * fetches entities, one stores them, and one advances that type's last sync date.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Linq;

namespace Common.Sync
{
    public class StaticSyncChain<T> : StaticSyncChain where T : class, ISQLiteModel 
    {
        /// <summary>
        /// For the special-cased identifiers, T and shouldSendUpdates are ignored.
        /// </summary>
        public StaticSyncChain(SyncChainIdentifier id, bool shouldSendUpdates = false) : base(id)
        {
            var repo = new LastSyncDateRepo();

            switch (id)
            {
                case SyncChainIdentifier.Inspection:
                case SyncChainIdentifier.InspectionPage:
                case SyncChainIdentifier.InspectionSection:
                case SyncChainIdentifier.InspectionQuestion:
                case SyncChainIdentifier.InspectionQuestionChoiceList:
                case SyncChainIdentifier.InspectionQuestionChoice:
                    // All six inspection identifiers share one setup.
                    SetupInspectionRetrieval(id, repo);
                    return;
                case SyncChainIdentifier.EquipmentSending:
                    {
                        // The last-sync-date getter is passed as a delegate, so the date is read
                        // when the fetch runs, not when the chain is built.
                        var retrieve = new RetrieveDataComponent<Equipment>(
                            () => RENTADEXService.Instance.GetAllEntitiesSerial<Equipment>(typeof(Equipment).Name, repo.GetOrCreateLastSyncDate<Equipment>, true),
                            x => CDB.InsertOrReplaceAllAsync(x),
                            () => repo.UpdateLastSyncDateAsync<Equipment>());
                        Add(retrieve);
                        return;
                    }
                case SyncChainIdentifier.UserDefinedField:
                    // The query expands UserDefinedType so its CodeNumber can be copied into Type
                    // below.
                    Add(new RetrieveDataComponent<UserDefinedField>(
                        () => RENTADEXService.Instance.GetAllEntities<UserDefinedField>(nameof(UserDefinedField), repo.GetOrCreateLastSyncDate<UserDefinedField>, false, "?$select=*,UserDefinedType/CodeNumber&$expand=UserDefinedType"),
                        async x =>
                        {
                            foreach (var udf in x)
                            {
                                // The signature components select fields by Type == "SIGNATURE",
                                // so they depend on this copy.
                                udf.Type = udf.UserDefinedType.CodeNumber;
                            }

                            await CDB.InsertOrReplaceAllAsync(x);
                            // Fields hidden from mobile are stored and then removed, so only
                            // ShowOnMobile fields remain locally.
                            await CDB.ExecuteAsync("DELETE FROM UserDefinedField WHERE ShowOnMobile = 0");
                        },
                        () => repo.UpdateLastSyncDateAsync<UserDefinedField>()));
                    return;
                case SyncChainIdentifier.SiteDetails:
                    Add(new RetrieveDataComponent<SiteDetails>(
                        async () =>
                        {
                            // Falls back to the stored last logged-in tech id and caches it on the
                            // service.
                            var techID = RENTADEXService.Instance.LoggedInTechId ?? (RENTADEXService.Instance.LoggedInTechId = DependencyManager.GetSetting<int>(x => x.LastLoggedInTechId));
                            // Selects sites reached through orders to appointments assigned to
                            // this tech; the WHERE on the appointment drops sites with no such
                            // appointment.
                            var sql = $"SELECT DISTINCT s.{nameof(Site.Id)} " +
                                      $"FROM '{nameof(Site)}' AS s " +
                                      $"LEFT JOIN '{nameof(Order)}' AS o ON s.{nameof(Site.Id)}=o.{nameof(Order.SiteId)} " +
                                      $"LEFT JOIN {nameof(Appointment)} AS a ON o.{nameof(Order.Id)}=a.{nameof(Appointment.OrderId)} WHERE a.{nameof(Appointment.AssignedTechId)} = {techID}";
                            var siteIds = await CDB.QueryAsync<Site>(sql).ConfigureAwait(false);
                            var sitedetails = await RENTADEXService.Instance.GetItems<SiteDetails>(siteIds.SelectDistinct(x => x.Id), nameof(SiteDetails.SiteId), new[] { "*" }, new[] { nameof(Attachment) }).ConfigureAwait(false);
                            // Accesses Attachment on every detail; details without an expanded
                            // attachment are skipped.
                            var attachments = sitedetails.Select(x => x.Attachment).Where(x => x != null && x.Id > 0);
                            // Expanded attachments are stored during the fetch, before the details
                            // themselves.
                            await CDB.InsertOrReplaceAllAsync(attachments);
                            return sitedetails;
                        },
                        async x =>
                        {
                            await CDB.InsertOrReplaceAllAsync(x);

                            // These are SiteDetails ids; local details missing from the returned
                            // set are treated as unused.
                            var siteIdsFromServer = x.SelectDistinct(s => s.Id);
                            string GET_SITEDETAIL_IDS = "SELECT Id, AttachmentId " +
                                                      $"FROM {nameof(SiteDetails)} " +
                                                      $"WHERE NOT Id IN ({string.Join(",", siteIdsFromServer)})";

                            // For example, local details 1, 2 and 3 with 1 and 3 returned leaves
                            // detail 2, which is deleted below along with its attachment.
                            var unused = await CDB.QueryAsync<SiteDetails>(GET_SITEDETAIL_IDS);

                            string DELETE_DETAILS = "DELETE FROM SiteDetails " +
                                                    $"WHERE Id IN ({string.Join(",", unused.Select(sd => sd.Id))})";
                            await CDB.ExecuteAsync(DELETE_DETAILS);

                            string DELETE_ATTACHMENTS = "DELETE FROM Attachment " +
                                                $"WHERE Id IN ({string.Join(",", unused.Where(sd => sd.AttachmentId.HasValue).Select(sd => sd.AttachmentId))})";
                            await CDB.ExecuteAsync(DELETE_ATTACHMENTS);
                        },
                        () => repo.UpdateLastSyncDateAsync<SiteDetails>()));
                    return;
                case SyncChainIdentifier.Contracts:
                    // The Contracts identifier adds two components, contracts first and then
                    // equipment contracts.
                    Add(new RetrieveDataComponent<Contract>(
                        () => RENTADEXService.Instance.GetAllEntities<Contract>("Contract", repo.GetOrCreateLastSyncDate<Contract>, true),
                        x => CDB.InsertOrReplaceAllAsync(x),
                        () => repo.UpdateLastSyncDateAsync<Contract>()));
                    Add(new RetrieveDataComponent<EquipmentContract>(
                        () => RENTADEXService.Instance.GetAllEntities<EquipmentContract>("EquipmentContract", repo.GetOrCreateLastSyncDate<EquipmentContract>, true),
                        x => CDB.InsertOrReplaceAllAsync(x),
                        () => repo.UpdateLastSyncDateAsync<EquipmentContract>()));
                    return;
            }

            // Reached only by identifiers with no case above.
            if (shouldSendUpdates)
            {
                Add(new UpdateSendingComponent(typeof(T)));
            }   

            // The factory chooses the retrieval component for T using the tech path dictionary and
            // the shared sync date repo.
            var factory = new RetrieveDataFactory(TechPathDictionary.Instance, repo);
            Add(factory.GetComponent<T>());
        }
    }
}
