/*
 * Base for models that are stored in SQLite and exchanged with a server as JSON. Server properties
 * with no matching member collect in a dictionary, which SQLite keeps as one JSON text column
 * through SerializedUserDefinedValues. GetPost and GetPostAsync build the outgoing payload without
 * nulls or audit fields. Equality and hashing rest on Id alone.
 */
using Pelravel.Common.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Common.Models.Generated;
using static Common.Database.DM;
using Newtonsoft.Json.Linq;


namespace Common.Models
{
    public abstract class ModelEntity : ISPXModel, ISQLiteModel, IIdentifiableObject
    {
        public abstract int Id { get; set; }

        public abstract DateTime CreatedDateTime { get; set; }

        public abstract int CreatedUserId { get; set; }

        public abstract DateTime LastUpdatedDateTime { get; set; }

        public abstract int LastUpdatedUserId { get; set; }

        public abstract DateTime? DeletedDateTime { get; set; }

        public abstract bool IsDeleted { get; set; }

        private Dictionary<string, object> _udvs;
        /// <summary>
        /// SQLite.Ignore keeps the dictionary out of the table, while JsonExtensionData fills it
        /// with unmatched JSON properties on read and writes its entries back as top-level
        /// properties.
        /// </summary>
        [SQLite.Ignore]
        [JsonExtensionData]
        public Dictionary<string, object> UserDefinedValuesFromServer
        {
            get
            {
                // Created on first read, and again after null is assigned, so this getter never
                // returns null.
                return _udvs ?? (_udvs = new Dictionary<string, object>());
            }
            set
            {
                _udvs = value;
            }
        }

        /// <summary>
        /// JsonIgnore keeps the text form out of payloads, since the extension data already carries
        /// these values.
        /// </summary>
        [JsonIgnore]
        public string SerializedUserDefinedValues
        {
            get
            {
                // SQLite hands a NULL column to no setter, so a row stored without values reads
                // as empty values, as the setter below loads null text.
                return JsonConvert.SerializeObject(UserDefinedValuesFromServer);
            }
            set
            {
                // Null text resets to an empty dictionary, while other text is parsed as a JSON
                // object.
                if (value != null)
                    _udvs = JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
                else
                    _udvs = new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// Json.NET calls this by naming convention, so an entity with Id 0, such as an unsaved
        /// one, is posted without an Id.
        /// </summary>
        public bool ShouldSerializeId()
        {
            return Id > 0;
        }

        public virtual Newtonsoft.Json.Linq.JObject GetPost()
        {
            // Ignoring nulls drops unset values, such as a null DeletedDateTime, from the payload.
            Newtonsoft.Json.Linq.JObject retJson = JObject.FromObject(this, JsonSerializer.CreateDefault(new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            }));
            
            retJson.Remove("CreatedUserId");
            retJson.Remove("CreatedDateTime");
            retJson.Remove("LastUpdatedDateTime");
            retJson.Remove("LastUpdatedUserId");
            
            return retJson;
        }

        public virtual Task<Newtonsoft.Json.Linq.JObject> GetPostAsync()
        {
            // Same payload as GetPost, returned as an already completed task.
            Newtonsoft.Json.Linq.JObject retJson = JObject.FromObject(this, JsonSerializer.CreateDefault(new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            }));

            retJson.Remove("CreatedUserId");
            retJson.Remove("CreatedDateTime");
            retJson.Remove("LastUpdatedDateTime");
            retJson.Remove("LastUpdatedUserId");

            return Task.FromResult(retJson);
        }

        private static async Task<JToken> GetValueByTypeAsync(string tableName, string bindName, string val)
        {
            // Signature fields are excluded, so a match converts val by the field's declared type.
            UserDefinedField udf = await CDB.FindAsync<UserDefinedField>(x => x.TableName == tableName && 
                x.BindName == bindName && x.Type != "SIGNATURE");

            if(udf != null && udf.Type != "SIGNATURE")
                return Generated.EntityHelpers.GetJValue(udf.Type, val);

            // With no matching field, the value becomes JSON null.
            return new JValue((string)null);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ModelEntity);
        }

        public bool Equals(ModelEntity obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Two distinct unsaved entities with Id 0 compare equal.
            return Id == obj.Id;
        }

        public override int GetHashCode()
        {
            // Changing Id while the entity is in a hash set or dictionary key leaves it under its
            // old hash.
            return Id.GetHashCode();
        }
    }
}
