/*
 * Downloads equipment for the sites on which the current technician has assigned appointments and
 * stores it locally. The site ids are split into filter strings such as "(SiteId eq 4 or SiteId eq
 * 7)", each kept to at most 1000 characters. One request per batch is started with SerialNumber
 * expanded. The requests are staggered by an optional delay, awaited together and flattened.
 * ProcessEquipment then stores each serial number, with InstallDateTime copied from InServiceDate,
 * before the equipment.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class OrderEquipmentRetrevialSyncChain : SyncChain
    {
        public OrderEquipmentRetrevialSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderEquipmentRetrevial) : base(id)
        {
            var getData = new Func<Task<IEnumerable<Equipment>>>(() => GetEquipmentWithUdfs());
            var insert = new Func<IEnumerable<Equipment>, Task>(x => ProcessEquipment(x));

            var component = new RetrieveDataComponent<Equipment>(getData, insert);
            Add(component);
        }

        async Task<IEnumerable<Equipment>> GetEquipmentWithUdfs()
        {
            // When no technician is logged in, the last logged-in tech id from settings is used.
            var siteIdsAssigned = await CDB.QueryAsync<Site>($"SELECT DISTINCT s.{nameof(Site.Id)} FROM '{nameof(Site)}' AS s LEFT JOIN '{nameof(Common.Models.Generated.Order)}' AS o ON s.{nameof(Site.Id)}=o.{nameof(Common.Models.Generated.Order.SiteId)} LEFT JOIN {nameof(Appointment)} AS a ON o.{nameof(Common.Models.Generated.Order.Id)}=a.{nameof(Appointment.OrderId)} WHERE a.{nameof(Appointment.AssignedTechId)} = {RENTADEXService.Instance.LoggedInTechId ?? DependencyManager.GetSetting(x => x.LastLoggedInTechId)}").ConfigureAwait(false);

            var siteIds = siteIdsAssigned.Select(x => x.Id);

            var batches = GetFilters(siteIds, "SiteId");

            var tasks = new List<Task<IEnumerable<Equipment>>>();

            // Seconds to wait between starting batch requests; when no delay is configured, one
            // second is used only where MobileIsGalvera is true.
            var delay = SettingsAbstraction.Instance?.MobileDelayBetweenSameRequestsInSeconds ?? (SettingsAbstraction.Instance?.MobileIsGalvera ?? false ? 1 : 0);
            // Requests start without being awaited, so they overlap and the delay only spaces out
            // their starts.
            foreach (var f in batches)
            {
                tasks.Add(RENTADEXService.Instance.GetAllFilteredFromServer<Equipment>(f, nameof(Equipment.SerialNumber), new[] { "*" }));

                await Task.Delay((int)(1000 * delay)).ConfigureAwait(false);
            }

            var equipment = (await Task.WhenAll(tasks).ConfigureAwait(false)).SelectMany(x => x);

            return equipment;
        }


        async Task ProcessEquipment(IEnumerable<Equipment> equipment)
        {
            var serialNumbers = equipment.WhereSelect(x => x.SerialNumber != null, x =>
            {
                var sn = x.SerialNumber;
                sn.InstallDateTime = x.InServiceDate;
                return sn;
            });

            await CDB.InsertOrReplaceAllAsync(serialNumbers);
            await CDB.InsertOrReplaceAllAsync(equipment);
        }

        /// <summary>
        /// Starts at 256 ids per filter and halves the batch size until every filter is at most
        /// 1000 characters, for example 256 then 128 then 64.
        /// </summary>
        protected IEnumerable<string> GetFilters<T>(IEnumerable<T> objs, string p)
        {
            var batchSize = 256;

            var filters = GetFiltersWithLengthLimit(objs, p, batchSize);

            while (filters.Any(x => x.Length > 1000))
            {
                batchSize = batchSize / 2;
                filters = GetFiltersWithLengthLimit(objs, p, batchSize);
            }

            return filters;
        }

        /// <summary>
        /// Nulls are dropped first. The batch count is the rounded-up quotient, so 600 ids at 256
        /// per batch give batches of 256, 256 and 88, joined with "or" in parentheses.
        /// </summary>
        protected IEnumerable<string> GetFiltersWithLengthLimit<T>(IEnumerable<T> objs, string p, int batchSize = 10)
        {
            objs = objs.Where(x => x != null);

            var models = new List<string>();

            var modelBatches = Math.Ceiling((decimal)objs.Count() / batchSize);

            for (int i = 0; i < modelBatches; i++)
            {
                var batch = objs.Skip(batchSize * i).Take(batchSize);
                if (batch.Count() > 0)
                    models.Add($"({string.Join(" or ", batch.Select(x => $"{p } eq {x}"))})");
            }

            return models;
        }
    }
}
