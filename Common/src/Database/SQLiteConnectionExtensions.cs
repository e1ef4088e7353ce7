/*
 * Synchronous helpers for a SQLite connection: GetById finds a row by id and also follows negative
 * ids to the new id recorded for them in IdChanges, while InsertOrReplaceAll writes a batch of
 * objects inside one transaction.
 */
using System;
using System.Collections;

using Common.Models;

using SQLite;

namespace Common.Database
{
    public static class SQLiteConnectionExtensions
    {
        public static T GetById<T>(this SQLiteConnection conn, int? id)
            where T : ModelEntity, new()
        {
            if (!id.HasValue)
            {
                return null;
            }

            // Only positive ids are looked up directly; zero, negative or missing ids fall through
            // to the query below.
            var ret = id > 0 ? conn.Find<T>(x => x.Id == id) : null;
            if (ret == null)
            {
                var typeName = typeof(T).Name;
                // Matches the row with this id or with the NewId recorded for this type and old
                // id; ORDER BY Id DESC picks the highest, so for id -3 mapped to 42 with both rows
                // present, row 42 is returned.
                var query = "SELECT * FROM `" + typeName + "` AS ITEM " +
                    $"WHERE ITEM.Id = {id} " +
                    "OR ITEM.Id IN " +
                    $"(SELECT IDC.NewId FROM `IdChanges` AS IDC WHERE IDC.EntityType = '{typeName}' AND IDC.OldId = {id}) " +
                    "ORDER BY ITEM.Id DESC";
                ret = conn.FindWithQuery<T>(query);
            }

            return ret;
        }

        public static void InsertOrReplaceAll(this SQLiteConnection target, IEnumerable objects)
        {
            Action doWork = () =>
            {
                foreach (var obj in objects)
                {
                    target.InsertOrReplace(obj);
                }
            };

            // Inside a caller's transaction the writes join it; otherwise they get their own, so
            // the batch commits or rolls back as a whole.
            if (target.IsInTransaction)
            {
                doWork();
            }
            else
            {
                target.RunInTransaction(doWork);
            }
        }
    }
}
