/*
 * Rebuilds the local Vista code tables from two server dictionaries and sets up the chain that
 * runs code sync. VistaCodeRetrieveDataComponent fetches one unfiltered dictionary and one
 * filtered by the logged-in SMCo, then merges them. It prunes and rewrites each table it received,
 * runs a separate sync for each table named in the ignore setting, and refreshes the cached
 * company info. CodeSyncChain adds progression sending components in developer mode, then general
 * code retrieval, then the Vista step in Vista mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Newtonsoft.Json.Linq;
using System.Reflection;

namespace Common.Sync
{
    public class VistaCodeRetrieveDataComponent : BaseSyncComponent
    {
        /// <summary>
        /// Tables served by VistaCode/GetAllDictionary; only ignore-list names found here go into
        /// that request's query string.
        /// </summary>
        private string[] GetAllTables = new[]
        {
            nameof(OrderSegmentStatus),
             nameof(OrderSegmentStatusProgression),
            nameof(Craft),
            nameof(EMRR),
            nameof(JCCostType),
            nameof(LaborClass),
            nameof(PurchaseOrderPayTerms),
            nameof(ResourceCategory),
            nameof(RevenueCode)
        };

        /// <summary>
        /// Tables served by VistaCode/GetDictionaryWithFilter, which is filtered by SMCo; they are
        /// matched against the ignore list the same way.
        /// </summary>
        private string[] GetFilterTables = new[]
        {
            nameof(EquipmentClass),
            nameof(LaborCode),
            nameof(PayType),
            nameof(SegmentCallType),
            nameof(ServiceCenter),
            nameof(ServiceCenterDivision),
            nameof(SMCostType),
            nameof(VistaCompanyInfo)
        };


        public VistaCodeRetrieveDataComponent() :
            base()
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            var vci = DependencyManager.GetService<IVistaCompanyFinder>();
            try
            {
                var codes = new List<ISQLiteModel>();
                // The setting is a '|' separated list of table names, and null means nothing is
                // ignored. Example: "Craft|PayType" sends "?vistaCodeTableIgnoreString=Craft" with
                // the first request and "?vistaCodeTableIgnoreString=PayType" with the second; a
                // name in neither array goes to neither request.
                var ignoreTables = SettingsAbstraction.Instance.MobileCodeTableIgnoreString?.Split('|') ?? new string[0];
                var ignoreGetAll = ignoreTables.Where(x => GetAllTables.Contains(x));
                var queryGetAll = ignoreGetAll.Any() ? "?vistaCodeTableIgnoreString=" + string.Join("|", ignoreGetAll) : string.Empty;
                using (var reqVista = new RENTADEXRequest($"VistaCode/GetAllDictionary{queryGetAll}"))
                {
                    var response = await RENTADEXService.Instance.RENTADEXGet<List<TypedVistaCodeResponse>>(reqVista).ConfigureAwait(false);

                    var result = await Task.Factory.StartNew(() =>
                        response.HasRequestFailed(out List<TypedVistaCodeResponse> __) ? null : __).ConfigureAwait(false);

                    // A failed request ends the run before anything is written, so the local
                    // tables stay as they were.
                    if (result == null)
                        return;

                    codes.AddRange(result.Where(x => x.Value != null).SelectMany(x => x.Value));
                }

                var ignoreGetSM = ignoreTables.Where(x => GetFilterTables.Contains(x));
                var querySM = ignoreGetSM.Any() ? "?vistaCodeTableIgnoreString=" + string.Join("|", ignoreGetSM) : string.Empty;
                using (var reqVista = new RENTADEXRequest($"VistaCode/GetDictionaryWithFilter{querySM}"))
                {
                    reqVista.Arguments.Add(new FilterArgument(new[] { new Filter("VistaSMCo", "eq", vci.GetSMCo().ToString()) }));

                    var response = await RENTADEXService.Instance.RENTADEXGet<List<TypedVistaCodeResponse>>(reqVista).ConfigureAwait(false);

                    var result = await Task.Factory.StartNew(() =>
                            response.HasRequestFailed(out List<TypedVistaCodeResponse> __) ? null : __).ConfigureAwait(false);

                    // Failing here also discards the codes already collected from the first
                    // request.
                    if (result == null)
                        return;

                    codes.AddRange(result.Where(x => x.Value != null).SelectMany(x => x.Value));
                }

                // For each type received, rows with a positive Id that the server no longer
                // returned are deleted, while rows with Id <= 0 are kept. Example: Craft codes 3
                // and 7 give DELETE FROM `Craft` WHERE Id > 0 AND Id NOT IN (3,7). A table with no
                // codes in either response is left untouched.
                foreach (var codeType in codes.Select(x => x.GetType().Name).Distinct())
                    await CDB.ExecuteAsync($"DELETE FROM `{codeType}` WHERE Id > 0 AND Id NOT IN ({string.Join(",", codes.WhereSelect(x => x.GetType().Name == codeType, x => x.Id))})");

                await CDB.InsertOrReplaceAllAsync(codes);

                // Tables left out of both dictionary requests are synced one by one through their
                // own retrieval components.
                await SyncIndividualTables(ct, SettingsAbstraction.Instance.MobileCodeTableIgnoreString).ConfigureAwait(false);

                var vistaCompanyInfo = await CDB.FindWithQueryAsync<VistaCompanyInfo>($"SELECT vci.* FROM {nameof(VistaCompanyInfo)} AS vci WHERE vci.{nameof(VistaCompanyInfo.VistaSMCo)} = {vci.GetSMCo()}").ConfigureAwait(false);
                if (vistaCompanyInfo != null)
                {
                    DependencyManager.GetService<IAppSettings>().LoggedInVistaCompanyInfo = vistaCompanyInfo;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        /// <summary>
        /// Each ignore-list name is resolved to a type in Common.Models.Generated. Names that do
        /// not resolve, or whose component comes back null, are skipped. The generic GetComponent
        /// is called through reflection for each type, and the components run one after another.
        /// </summary>
        private async Task SyncIndividualTables(CancellationToken ct, String ignoreList)
        {
            if (String.IsNullOrWhiteSpace(ignoreList))
            {
                return;
            }

            IEnumerable<string> split = ignoreList.Split('|');
            IEnumerable<Type> typeList = split.Select(x => Type.GetType($"Common.Models.Generated.{x}"));

            var lastSyncDateRepo = new LastSyncDateRepo();
            var factory = new RetrieveDataFactory(TechPathDictionary.Instance, lastSyncDateRepo);
            var factoryMethod = typeof(RetrieveDataFactory).GetMethod("GetComponent");
            foreach (Type type in typeList.Where(x => x != null))
            {
                ISyncComponent component = factoryMethod.MakeGenericMethod(type)?.Invoke(factory, null) as ISyncComponent;

                if (component != null)
                {
                    await component.Run(ct);
                }

            }

        }
    }

    public class CodeSyncChain : SyncChain
    {
        public CodeSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Codes) : base(id)
        {
            // The sending components are added ahead of the retrieval components, so local new,
            // deleted and updated progression rows are handled before the server's code lists
            // overwrite the local tables.
            if (RENTADEXService.Instance.DeveloperModeIsEnabled)
            {
                Add(new AppointmentStatusProgressionNewEntitySendingComponent());
                Add(new DeletionSendingComponent(typeof(AppointmentStatusProgression), "{0}/{1}"));
                Add(new UpdateSendingComponent(nameof(AppointmentStatus), null));
                Add(new UpdateSendingComponent(nameof(AppointmentStatusProgression), null));
                Add(new DeletedItemRemovingComponent(nameof(AppointmentStatusProgression)));
            }

            Add(new CodesRetrieveDataComponent());

            if (SettingsAbstraction.Instance.IsVista)
            {
                Add(new VistaCodeRetrieveDataComponent());
            }
        }
    }
}
