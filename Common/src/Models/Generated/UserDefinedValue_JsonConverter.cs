/*
 * Reads JSON objects into nine user-defined-value model types, with one converter class per type
 * and each converter walking the object's properties in a single forward pass over the reader.
 * Each ReadJson builds a fresh instance and maps properties whose names exactly match the model's
 * properties onto typed fields. It hands nested related objects back to the calling serializer,
 * keeps any other property whose name starts with "UDF" as text in UserDefinedValuesFromServer,
 * and skips everything else. CanConvert ties each converter to exactly one type, and CanWrite is
 * false, so these converters act only when reading. The classes share no state, and each call
 * works only with the reader and serializer it is given.
 */
using Newtonsoft.Json;

namespace Common.Models.Generated
{
    /// <summary>
    /// Reads a UserDefinedValueCall, which has the scalar and lookup properties common to this
    /// group plus a nested Call.
    /// </summary>
    public class UserDefinedValueCall_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueCall));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Anything other than the start of an object, including a JSON null, yields null and
            // leaves the reader on that token without consuming more.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            // A new instance is built on every call and existingValue is ignored, so deserializing
            // into an existing object replaces it rather than populating it.
            var item = new UserDefinedValueCall();
            var currentProperty = string.Empty;

            // Each pass starts on a property name, and after the case body the reader sits on the
            // last token of that property's value. The next Read therefore lands on the following
            // name or on the closing EndObject, which ends the loop and leaves the reader where
            // Json.NET expects a converter to stop.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // Matching is exact and case-sensitive against the model's property names, so a
                // camelCase key such as "createdDateTime" misses every case and falls to the
                // default branch, where it is skipped.
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueCall.CreatedDateTime):
                        // ReadAsDateTime advances onto the value itself; a JSON null becomes
                        // DateTime.MinValue through GetValueOrDefault rather than staying empty.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCall.CreatedUserId):
                        // Integer ids follow the same pattern, so a JSON null is stored as 0.
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCall.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCall.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCall.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCall.SignatureId):
                        // SignatureId keeps the nullable result, so a JSON null stays null here,
                        // unlike the ids above that turn it into 0.
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCall.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCall.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCall.Value):
                        // ReadAsString returns null for a JSON null and turns a number into its
                        // text, so "Value": 12 is stored as "12".
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueCall.Call):
                        // Unlike the ReadAs methods, Deserialize does not step past the property
                        // name, so the reader is moved onto the nested value's first token first.
                        reader.Read();
                        // Going through the passed serializer applies its settings and any
                        // converter registered for Call to the nested object; a Null token
                        // short-circuits to null.
                        item.Call = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Call>(reader);
                        break;
                    case nameof(UserDefinedValueCall.Signature):
                        reader.Read();
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueCall.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueCall.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        // Any other name starting with "UDF" (case-sensitive) is kept as text
                        // under its full name; for example, "UDF7": "red" stores "red" under the
                        // key "UDF7".
                        if (currentProperty.StartsWith("UDF"))
                        {
                            // The indexer assignment requires UserDefinedValuesFromServer to be
                            // non-null on a freshly constructed instance, otherwise this line
                            // throws NullReferenceException.
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip consumes the whole value, including nested objects and arrays,
                            // so unknown properties of any shape are passed over without
                            // disturbing the loop's position.
                            reader.Skip();
                        }
                        break;
                }
            }

            // Properties absent from the JSON leave whatever values the new instance started with.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // The comparison is by exact type, so a type derived from UserDefinedValueCall is not
            // picked up by this converter.
            return objectType == typeof(UserDefinedValueCall);
        }

        /// <summary>
        /// False makes Json.NET serialize UserDefinedValueCall with its default handling, so this
        /// converter takes part only in reading.
        /// </summary>
        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueCallItem. It has the same scalar and lookup cases as the call
    /// converter but no parent-entity case, so a "Call" key here is skipped as unknown.
    /// </summary>
    public class UserDefinedValueCallItem_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueCallItem));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Json.NET hands a converter the reader already positioned on the value's first token,
            // which for an object is the StartObject tested here.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            // Each call creates a new UserDefinedValueCallItem, which is filled in place and
            // returned at the end.
            var item = new UserDefinedValueCallItem();
            var currentProperty = string.Empty;

            // The loop stops on the first token that is not a property name; for well-formed input
            // that is the object's EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueCallItem.CreatedDateTime):
                        // ReadAsDateTime parses a date given as text, and a string it cannot parse
                        // makes it throw rather than fall back to the default.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallItem.CreatedUserId):
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallItem.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallItem.IsDeleted):
                        // An explicit JSON null for IsDeleted is stored as false.
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallItem.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallItem.SignatureId):
                        // The nullable SignatureId accepts the raw int? from the reader without a
                        // default.
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCallItem.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallItem.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCallItem.Value):
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueCallItem.Signature):
                        reader.Read();
                        // When a nested object is present, Deserialize consumes it through its
                        // EndObject, so the loop's next Read moves to the following property.
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueCallItem.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueCallItem.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        // The prefix test is reached only after every named case fails, so a
                        // mapped model property never lands among the UDF values.
                        if (currentProperty.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // A non-UDF unknown property is discarded with its entire value.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Only the exact UserDefinedValueCallItem type is claimed.
            return objectType == typeof(UserDefinedValueCallItem);
        }

        /// <summary>
        /// Serialization of UserDefinedValueCallItem falls back to Json.NET's default handling
        /// because writing is switched off here.
        /// </summary>
        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueCallLine, whose extra nested CallLine is read the same way as Call
    /// in the first converter.
    /// </summary>
    public class UserDefinedValueCallLine_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueCallLine));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null for the whole value arrives here as a Null token and comes back as null.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            // The item is a local variable, so the converter instance keeps no state between
            // calls.
            var item = new UserDefinedValueCallLine();
            var currentProperty = string.Empty;

            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // The switch assigns and tests the name in one step, and if a key appears twice,
                // the later occurrence is assigned last and wins.
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueCallLine.CreatedDateTime):
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallLine.CreatedUserId):
                        // ReadAsInt32 also accepts a numeric string, so "42" is stored as 42.
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallLine.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallLine.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallLine.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallLine.SignatureId):
                        // When the reader yields null, SignatureId is left null instead of
                        // becoming 0.
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCallLine.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCallLine.UserDefinedListValueId):
                        // UserDefinedListValueId is stored as nullable, like SignatureId.
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCallLine.Value):
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueCallLine.CallLine):
                        // This moves the reader from the "CallLine" name onto the nested value, so
                        // the null test below sees the value's own token.
                        reader.Read();
                        // The nested CallLine is read by the calling serializer, and a JSON null
                        // sets CallLine to null.
                        item.CallLine = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<CallLine>(reader);
                        break;
                    case nameof(UserDefinedValueCallLine.Signature):
                        reader.Read();
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueCallLine.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueCallLine.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        // Names are compared with the "UDF" prefix only; anything after it becomes
                        // part of the stored key unchanged.
                        if (currentProperty.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skipping keeps the reader aligned so the next Read lands on the
                            // following property name.
                            reader.Skip();
                        }
                        break;
                }
            }

            // The returned item may be only partly filled when the JSON omits properties.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Claims UserDefinedValueCallLine only, and not any subclass.
            return objectType == typeof(UserDefinedValueCallLine);
        }

        /// <summary>
        /// Reading only; Json.NET writes UserDefinedValueCallLine without this converter.
        /// </summary>
        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueContract, which adds a nested Contract to the common set of cases.
    /// </summary>
    public class UserDefinedValueContract_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueContract));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returning null here does not advance the reader.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            var item = new UserDefinedValueContract();
            var currentProperty = string.Empty;

            // Reading continues while property names keep coming.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // Case-sensitive exact matching means "id" and "Id" are different keys; only "Id"
                // reaches the Id case.
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueContract.CreatedDateTime):
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContract.CreatedUserId):
                        // A non-numeric string for CreatedUserId makes ReadAsInt32 throw, which
                        // aborts reading the whole object.
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContract.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContract.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContract.RecordId):
                        // RecordId is non-nullable, so a JSON null becomes 0.
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContract.SignatureId):
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContract.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContract.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContract.Value):
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueContract.Contract):
                        // The reader has to be on the value's first token before Deserialize, so
                        // it is advanced here.
                        reader.Read();
                        // The nested Contract is read by the calling serializer; a Null token
                        // yields null instead.
                        item.Contract = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Contract>(reader);
                        break;
                    case nameof(UserDefinedValueContract.Signature):
                        reader.Read();
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueContract.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueContract.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        if (currentProperty.StartsWith("UDF"))
                        {
                            // UDF entries are read with ReadAsString, so they are stored as text
                            // even when the JSON holds a number.
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Any property not mapped above and not prefixed "UDF" is discarded.
                            reader.Skip();
                        }
                        break;
                }
            }

            // When the loop ends, the reader is left on the object's EndObject.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Only the exact UserDefinedValueContract type matches.
            return objectType == typeof(UserDefinedValueContract);
        }

        /// <summary>
        /// With writing disabled, Json.NET serializes contracts' user-defined values normally.
        /// </summary>
        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueContractVisit. There is no parent-entity case, so only Signature,
    /// UserDefinedField and UserDefinedListValue are read as nested objects.
    /// </summary>
    public class UserDefinedValueContractVisit_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueContractVisit));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            // A new UserDefinedValueContractVisit is created for each object read.
            var item = new UserDefinedValueContractVisit();
            var currentProperty = string.Empty;

            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueContractVisit.CreatedDateTime):
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisit.CreatedUserId):
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    // Id becomes 0 when given as a JSON null.
                    case nameof(UserDefinedValueContractVisit.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisit.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisit.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisit.SignatureId):
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisit.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisit.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisit.Value):
                        // ReadAsString accepts only scalar tokens, so an object or array given as
                        // Value makes it throw.
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueContractVisit.Signature):
                        // The reader moves onto the Signature value so its token type can be
                        // checked.
                        reader.Read();
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisit.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisit.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        // Keys keep their exact spelling, prefix included, so lookups in
                        // UserDefinedValuesFromServer must use the full JSON name.
                        if (currentProperty.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip reads past the complete value, however deeply nested.
                            reader.Skip();
                        }
                        break;
                }
            }

            // The visit item is returned without any validation of which properties were present.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // CanConvert matches UserDefinedValueContractVisit by exact type.
            return objectType == typeof(UserDefinedValueContractVisit);
        }

        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueContractVisitAppointment, with the same cases as the visit converter
    /// and no parent-entity property.
    /// </summary>
    public class UserDefinedValueContractVisitAppointment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueContractVisitAppointment));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Input that is not an object, such as a bare string or an array, produces null.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            var item = new UserDefinedValueContractVisitAppointment();
            var currentProperty = string.Empty;

            // For {"Id":5,"Foo":[1,2]}, the first Read lands on "Id" and ReadAsInt32 sets Id to 5.
            // The next Read lands on "Foo", which Skip consumes along with its array, and the
            // following Read reaches EndObject, which ends the loop.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueContractVisitAppointment.CreatedDateTime):
                        // CreatedDateTime becomes DateTime.MinValue when the JSON value is null.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.CreatedUserId):
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.SignatureId):
                        // SignatureId keeps a JSON null as null.
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.Value):
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.Signature):
                        reader.Read();
                        // Signature is handed to the serializer, which applies its own
                        // configuration, including any converter registered for Signature.
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisitAppointment.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        if (currentProperty.StartsWith("UDF"))
                        {
                            // A UDF value is read as a string and placed in
                            // UserDefinedValuesFromServer under its JSON name.
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Unmapped non-UDF properties are dropped without error.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Exact-type check for UserDefinedValueContractVisitAppointment.
            return objectType == typeof(UserDefinedValueContractVisitAppointment);
        }

        /// <summary>
        /// CanWrite false restricts this converter to reading.
        /// </summary>
        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueContractVisitLine; like the other visit converters, it has no
    /// parent-entity case.
    /// </summary>
    public class UserDefinedValueContractVisitLine_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueContractVisitLine));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A Null token for the whole line returns null immediately.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            var item = new UserDefinedValueContractVisitLine();
            var currentProperty = string.Empty;

            // Because each case leaves the reader on its value's final token, a single Read per
            // pass is enough to reach the next name.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueContractVisitLine.CreatedDateTime):
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.CreatedUserId):
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.Id):
                        // An id given as text like "17" is parsed to 17 by ReadAsInt32.
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.IsDeleted):
                        // A JSON boolean is required for IsDeleted; null reads as false.
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.SignatureId):
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.UserDefinedListValueId):
                        // A null UserDefinedListValueId stays null.
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.Value):
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueContractVisitLine.Signature):
                        reader.Read();
                        // A JSON null for Signature sets Signature to null without calling
                        // Deserialize.
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisitLine.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisitLine.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        if (currentProperty.StartsWith("UDF"))
                        {
                            // The "UDF" prefix check is case-sensitive, so "udf1" is not kept and
                            // falls through to Skip.
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skipped properties leave no trace on the returned item.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Matches UserDefinedValueContractVisitLine exactly.
            return objectType == typeof(UserDefinedValueContractVisitLine);
        }

        public override bool CanWrite => false;
    }

    public class UserDefinedValueContractVisitSegment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueContractVisitSegment));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The reader is expected on StartObject; any other starting token means no object is
            // built.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            // A fresh segment item is created per call, and existingValue is not used.
            var item = new UserDefinedValueContractVisitSegment();
            var currentProperty = string.Empty;

            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // Property names are taken from reader.Value, which holds the name while the token
                // is PropertyName.
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueContractVisitSegment.CreatedDateTime):
                        // The reader advances to the date value; null maps to DateTime.MinValue.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.CreatedUserId):
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.SignatureId):
                        // ReadAsInt32 leaves a JSON null as null for the nullable SignatureId.
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.Value):
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.Signature):
                        reader.Read();
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.UserDefinedField):
                        reader.Read();
                        // UserDefinedField is read by the serializer when present and set to null
                        // for a Null token.
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueContractVisitSegment.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        if (currentProperty.StartsWith("UDF"))
                        {
                            // Each UDF property gets its own entry, keyed by the full property
                            // name.
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Unknown properties are skipped so the object can carry fields this
                            // converter does not map.
                            reader.Skip();
                        }
                        break;
                }
            }

            // Properties not present in the JSON keep the defaults set when the item was created.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // CanConvert requires the exact UserDefinedValueContractVisitSegment type.
            return objectType == typeof(UserDefinedValueContractVisitSegment);
        }

        public override bool CanWrite => false;
    }

    /// <summary>
    /// Reads a UserDefinedValueCustomer, which adds a nested Customer to the common set of cases.
    /// </summary>
    public class UserDefinedValueCustomer_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueCustomer));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Null is returned for any token other than StartObject.
            if(reader.TokenType != JsonToken.StartObject)
                return null;

            var item = new UserDefinedValueCustomer();
            var currentProperty = string.Empty;

            // The loop runs over property names until a non-name token, normally EndObject, is
            // reached.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch(currentProperty = reader.Value.ToString())
                {
                    case nameof(UserDefinedValueCustomer.CreatedDateTime):
                        // Dates pass through ReadAsDateTime, so the serializer's date parsing
                        // settings on the reader apply.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCustomer.CreatedUserId):
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCustomer.Id):
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCustomer.IsDeleted):
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCustomer.RecordId):
                        item.RecordId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCustomer.SignatureId):
                        item.SignatureId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCustomer.UserDefinedFieldId):
                        item.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(UserDefinedValueCustomer.UserDefinedListValueId):
                        item.UserDefinedListValueId = reader.ReadAsInt32();
                        break;
                    case nameof(UserDefinedValueCustomer.Value):
                        // The Value property is stored as the string form the reader yields.
                        item.Value = reader.ReadAsString();
                        break;
                    case nameof(UserDefinedValueCustomer.Customer):
                        // Steps from the "Customer" name onto its value, since Deserialize reads
                        // from the current token.
                        reader.Read();
                        // The nested Customer goes through the passed serializer, so any converter
                        // registered for Customer also runs for this nested object.
                        item.Customer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Customer>(reader);
                        break;
                    case nameof(UserDefinedValueCustomer.Signature):
                        reader.Read();
                        item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
                        break;
                    case nameof(UserDefinedValueCustomer.UserDefinedField):
                        reader.Read();
                        item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
                        break;
                    case nameof(UserDefinedValueCustomer.UserDefinedListValue):
                        reader.Read();
                        item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
                        break;
                    default:
                        if (currentProperty.StartsWith("UDF"))
                        {
                            // UDF properties of the customer value are collected as text under
                            // their JSON names.
                            item.UserDefinedValuesFromServer[currentProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }
                        break;
                }
            }

            // The reader now sits on the customer object's closing token, and the filled item is
            // returned.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Only the exact UserDefinedValueCustomer type is handled.
            return objectType == typeof(UserDefinedValueCustomer);
        }

        /// <summary>
        /// Writing of UserDefinedValueCustomer is left to Json.NET's default handling.
        /// </summary>
        public override bool CanWrite => false;
    }
}
