using System;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Models;
using SQLite;

namespace Common
{
    public static class RENTADEXModelExtensions
    {
        /// <summary>
        /// Replace an ID of a model.
        ///
        /// NOTE: Do not replace the ID of a model that is already persisted to SQLite with an ID being used by
        /// another Model of the same type.
        /// </summary>
        /// <param name="model">The ModelEntity instance for which to replace the ID.</param>
        public static Task ReplaceIdAsync(this ModelEntity model, int newId)
        {
            return ReplaceIdAsync(model, newId, _ => { });
        }

        public static Task ReplaceIdAsync(this ModelEntity model, int newId, Action<SQLiteConnection> additionalAction)
        {
            return ReplaceIdAsync(model, newId, true, additionalAction);
        }

        /// <summary>
        /// Only negative, local-only IDs may be replaced; the delete, ID swap, ID-change record and
        /// local change rewrite run in one transaction so they commit or roll back together.
        /// </summary>
        public static Task ReplaceIdAsync(this ModelEntity model,
            int newId,
            bool shouldPerformReplace,
            Action<SQLiteConnection> additionalAction)
        {
            var modelName = model.GetType().Name;
            if (model.Id >= 0)
                throw new ArgumentException(string.Format("Cannot replace positive ID {0} with target value {1}!", model.Id, newId));

            if (additionalAction == null)
                throw new ArgumentNullException(nameof(additionalAction));

            var oldId = model.Id;
            return
                CDB.RunInTransactionAsync(
                    c =>
                    {
                        // We can simply delete the entity from SQLite because it only exists locally.
                        c.Delete(model);
                        // The ID must change after the delete, since the delete finds the row by
                        // its current primary key.
                        model.Id = newId;

                        // Since this method is basically going to replace the ID of the instance of ModelEntity,
                        // we can just perform a standard insert here.
                        if (shouldPerformReplace)
                            c.Insert(model);
                        // Records the old-to-new mapping so references holding the temporary ID
                        // can be translated later.
                        c.Insert(new Common.Models.IdChanges()
                        {
                            EntityType = modelName,
                            OldId = oldId,
                            NewId = newId,
                        });
                        // LocalChange stores entity IDs as text, so both IDs are passed as strings
                        // to match.
                        c.Execute($"UPDATE {nameof(LocalChange)} SET {nameof(LocalChange.EntityId)} = ? WHERE {nameof(LocalChange.EntityId)} = ? AND {nameof(LocalChange.EntityType)} = ?",
                            newId.ToString(), oldId.ToString(), modelName);
                        additionalAction.Invoke(c);
                    });
        }

        /// <summary>
        /// Deletes every pending local change for this entity type and ID; returns the number of
        /// rows removed.
        /// </summary>
        public static Task<int> ClearChanges(this ModelEntity model)
        {
            return CDB.ExecuteAsync($"DELETE FROM {nameof(LocalChange)} WHERE {nameof(LocalChange.EntityType)} = ? AND {nameof(LocalChange.EntityId)} = ?",
                model.GetType().Name, model.Id.ToString());
        }

        /// <summary>
        /// Obtain a new ID for the ModelEntity and Replace the ID of the ModelEntity.
        /// </summary>
        /// <param name="model">The ModelEntity instance for which to replace the ID.</param>
        /// <returns>A async task being performed by the CDB operation TranslateId.</returns>
        public static Task TranslateIdAsync(this ModelEntity model)
        {
            // IsCompleted is also true for faulted tasks, so reading Result there rethrows; the
            // continuation returns the exception in place of setting an ID.
            return CDB.TranslateId(model.GetType().Name, model.Id)
                .ContinueWith(t =>
                {
                    if (t.IsCompleted)
                        model.Id = t.Result;

                    return t.Exception;
                });
        }
    }
}
