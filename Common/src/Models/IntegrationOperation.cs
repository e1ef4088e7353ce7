/*
 * Holds an integration operation as an entity, operation and source triple with an id. It is built
 * directly or parsed from a delimited config string, then checked with AllValuesValid,
 * shallow-copied, or turned into a JObject that leaves out null properties.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;


namespace Common.Models
{
    public class IntegrationOperation : ICloneable
    {

        public int Id { get; set; }

        public string Entity { get; set; }

        public string Operation { get; set; }

        public string Source { get; set; }

        public IntegrationOperation() { }

        public IntegrationOperation(int id, string entity, string operation, string source)
        {
            this.Id = id;
            this.Entity = entity;
            this.Operation = operation;
            this.Source = source;
        }

        /// <summary>
        /// A null or empty config throws. Otherwise the string is split on the given delimiters, or
        /// on '|', ';' and ',' when delimiters is null, and the parts are taken by position. For
        /// example, "Order|Create" leaves Source null, and any parts after the third are dropped.
        /// </summary>
        public IntegrationOperation(string config, char[] delimiters, int id = 0)
        {
            if (string.IsNullOrEmpty(config))
                throw new ArgumentException();

            var delimitedList = config.Split(delimiters ?? new[] { '|', ';', ',' }).ToList();

            if (id != 0) this.Id = id;

            this.Entity = delimitedList.ElementAtOrDefault(0);
            this.Operation = delimitedList.ElementAtOrDefault(1);
            this.Source = delimitedList.ElementAtOrDefault(2);
        }

        /// <summary>
        /// Source may be empty but not null, so "Order|Create|" passes this check.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public bool AllValuesValid => !string.IsNullOrWhiteSpace(Entity) && !string.IsNullOrWhiteSpace(Operation) && Source != null;

        public object Clone() => MemberwiseClone();


        public JObject PerformSerialization()
        {
            return JObject.FromObject(this, JsonSerializer.CreateDefault(new JsonSerializerSettings(){NullValueHandling = NullValueHandling.Ignore}));
        }
    }
}
