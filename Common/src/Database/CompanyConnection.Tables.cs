/*
 * Creates or drops the tables for the union of the entity types from EntityHelpers and the
 * ManualTypes list on a synchronous connection. It also builds the list of warehouse ids for a
 * service tech. That list starts with the tech's van id and then takes numbers parsed from a
 * delimited Settings string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Essentials;

namespace Common.Database
{
    public partial class CompanyConnection : MobileSQLiteAsyncConnection
    {
        private static void CreateAllTablesIn(SQLiteConnection c)
        {
            // Union removes duplicates, so a type that is in both lists is created only once.
            foreach (var table in EntityHelpers.GetTypes().Union(CompanyConnection.ManualTypes))
            {
                c.CreateTable(table);
            }
        }

        private static void DropAllTablesIn(SQLiteConnection c)
        {
            foreach (var table in EntityHelpers.GetTypes().Union(CompanyConnection.ManualTypes))
            {
                c.DropTable(c.GetMapping(table));
            }
            // Clearing sqlite_sequence resets the AUTOINCREMENT counters, so recreated tables
            // start their ids again instead of continuing from old values.
            c.Execute("DELETE FROM sqlite_sequence");
        }

        private async Task<List<int>> GetServiceTechWarehouseIdsAsync(ServiceTech st)
        {
            // Reads only the first Settings row; a missing row leaves settings null and no
            // warehouse ids are added.
            var settings = await DM.CDB.FindWithQueryAsync<Settings>("SELECT ServiceTechWarehouseIds FROM Settings LIMIT 1");
            var result = new List<int>();
            // The van id, when set, always comes first in the result.
            if (st?.VanId != null)
            {
                result.Add(st.VanId.Value);
            }
            if (settings?.ServiceTechWarehouseIds != null && !settings.ServiceTechWarehouseIds.Equals(String.Empty))
            {
                // For example, "3|5, 7" splits into "3", "5", "", "7"; the empty piece fails
                // TryParse and is skipped, giving [van, 3, 5, 7]. Duplicates are kept.
                foreach (var idS in settings.ServiceTechWarehouseIds.Split(new[] { '|', ' ', '-', ';', ',' }))
                {
                    if (int.TryParse(idS, out var id))
                    {
                        result.Add(id);
                    }
                }
            }

            return result;
        }
    }
}
