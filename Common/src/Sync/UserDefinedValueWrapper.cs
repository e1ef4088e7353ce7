/*
 * Exposes user-defined values two ways: as a dictionary that SQLite ignores, and as a JSON string
 * column. Reading the dictionary creates an empty one on demand, and setting the string to null
 * resets it to empty.
 */
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;

namespace Common.Sync
{
    public class UserDefinedValueWrapper
    {
        public int Id { get; set; }
        private Dictionary<string, object> _udvs;

        [Ignore]
        public Dictionary<string, object> UserDefinedValuesFromServer { get => _udvs ?? (_udvs = new Dictionary<string, object>()); set => _udvs = value; }

        public string SerializedUserDefinedValues
        {
            // Returns null only while no dictionary has been created or assigned.
            get => _udvs == null ? null : JsonConvert.SerializeObject(_udvs);
            set
            {
                _udvs = value == null ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
            }
        }
    }
}
