/*
 * Holds one named setting value, offers typed views of it, and writes changes to the local
 * database through CDB. CommitValue is the only write path. When EntityId is 0 it inserts a new
 * Options row and adopts that row's Id. Otherwise it records a LocalChange (only when EntityId is
 * positive) and then updates the entity row. For the "Settings" entity type the column written is
 * the setting's Name; for any other type it is "Value".
 */
using System;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Models;
using Common.Models.Generated;

namespace Common.Helpers
{
    public class SettingOptionDefinition
    {
        public int EntityId { get; set; }
        public string EntityType { get; set; }
        public string Name { get; set; }
        public string ValueType { get; set; }
        public object Value { get; set; }
        public object DefaultValue { get; set; }
        /// <summary>
        /// Only a positive EntityId counts as in use; 0 means no row exists yet and CommitValue
        /// will insert one.
        /// </summary>
        public bool OptionIsInUse => EntityId > 0;

        public bool IsObsolete { get; set; }

        public bool EditableOnMobile { get; set; } = true;

        public bool? ValueAsBool
        {
            // Parses the string form first and falls back to a direct cast: "true" gives true,
            // while 5 gives null because "5" does not parse and an int is not a bool.
            get => bool.TryParse(Value?.ToString(), out bool bValue) ? bValue : Value as bool?;
        }

        public int? ValueAsInt
        {
            // A double 12.5 gives null: "12.5" fails int parsing and a boxed double is not an int.
            get => int.TryParse(Value?.ToString(), out int iValue) ? iValue : Value as int?;
        }

        public double? ValueAsDouble
        {
            get => double.TryParse(Value?.ToString(), out double dValue) ? dValue : Value as double?;
        }

        public decimal? ValueAsDecimal
        {
           get => decimal.TryParse(Value?.ToString(), out decimal value) ? value: Value as decimal?;
        }

        public string ValueAsString => Value as string;

        public async Task CommitValue(object newValue)
        {
            // Captured before Value is overwritten so the LocalChange can hold both sides of the
            // edit.
            string oldValue = Value?.ToString();
            Value = newValue;

            if (EntityId == 0)
            {
                // The new row's Id is read back after the insert, so EntityId becomes whatever key
                // the insert assigned; no LocalChange is written on this path.
                Options option = DependencyManager.GetModel<Options>(x => x.CreateNew<Options>(-1, true));

                option.OptionNumber = Name;
                option.Value = Value?.ToString();
                await CDB.InsertAsync(option);

                EntityId = option.Id;
                return;
            }

            // A negative EntityId skips change tracking but still reaches the UPDATE below.
            if (EntityId > 0)
                await CreateLocalChange(oldValue);

            string valueField = EntityType == "Settings" ? Name : "Value";

            await CDB.ExecuteAsync(
                $"UPDATE '{EntityType}' SET '{valueField}' = ? WHERE Id = {EntityId}", Value);
        }

        private async Task CreateLocalChange(string oldValue)
        {
            string newValue = Value?.ToString();
            string query = EntityType == "Settings"
                ? $"SELECT * FROM '{nameof(LocalChange)}' WHERE {nameof(LocalChange.EntityId)} = ? AND {nameof(LocalChange.EntityType)} = '{nameof(Settings)}' AND {nameof(LocalChange.EntityField)} = ?"
                : $"SELECT * FROM '{nameof(LocalChange)}' WHERE {nameof(LocalChange.EntityId)} = ? AND {nameof(LocalChange.EntityType)} = '{nameof(Options)}' AND {nameof(LocalChange.EntityField)} = ?";
            // For non-Settings entities the lookup matches the text 'Options' as EntityType, while
            // a new entry stores the actual EntityType.
            string queryField = EntityType == "Settings" ? Name : nameof(Options.Value);

            // Find and insert-or-update run in one transaction, so each entity and field keeps a
            // single LocalChange row.
            await CDB.RunInTransactionAsync(conn =>
            {
                LocalChange existingEntry = conn.FindWithQuery<LocalChange>(query, EntityId, queryField);
                if (existingEntry == null)
                {
                    existingEntry = new LocalChange
                    {
                        EntityId = EntityId,
                        EntityType = EntityType,
                        EntityField =  EntityType == "Settings" ? Name : nameof(Options.Value),
                        ValueType = ValueType,
                        OldValue = oldValue,
                        NewValue = newValue
                    };
                    conn.Insert(existingEntry);
                }
                else
                {
                    // On repeat edits, both OldValue and NewValue are replaced with the values
                    // from this commit.
                    existingEntry.OldValue = oldValue;
                    existingEntry.NewValue = newValue;
                    conn.Update(existingEntry);
                }
            });
        }
    }
}
