/*
 * Reads a LocalizedLanguage from a JSON object with a Newtonsoft JsonReader, property by property.
 * Scalar values use typed ReadAs calls, and the Company1 property is filled by deserializing a
 * Company through the serializer. Names beginning with "UDF" are kept as strings, and the rest are
 * skipped. CanWrite is false, so writing uses the serializer's default handling.
 */
namespace Common.Models.Generated
{
    using System;
    using Newtonsoft.Json;

    public class LocalizedLanguage_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(LocalizedLanguage));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or anything that does not start an object, yields null.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            LocalizedLanguage newObj = new LocalizedLanguage();
            string currentPropertyName = string.Empty;            
            // Each case must leave the reader on its value's last token so the next Read reaches a
            // property name or EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(LocalizedLanguage.CompanyId):
                        // CompanyId keeps a JSON null as null instead of mapping it to 0.
                        newObj.CompanyId = reader.ReadAsInt32();
                        break;
                    case nameof(LocalizedLanguage.CreatedDateTime):
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(LocalizedLanguage.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LocalizedLanguage.Culture):
                        newObj.Culture = reader.ReadAsString();
                        break;
                    case nameof(LocalizedLanguage.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LocalizedLanguage.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(LocalizedLanguage.LastUpdatedDateTime):
                        // CreatedDateTime and LastUpdatedDateTime fall back to DateTime.MinValue
                        // on null, while DeletedDateTime below stays nullable.
                        newObj.LastUpdatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(LocalizedLanguage.LastUpdatedUserId):
                        newObj.LastUpdatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LocalizedLanguage.DeletedDateTime):
                        newObj.DeletedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(LocalizedLanguage.Name):
                        newObj.Name = reader.ReadAsString();
                        break;
                    case nameof(LocalizedLanguage.Value):
                        newObj.Value = reader.ReadAsString();
                        break;
                    case nameof(LocalizedLanguage.ViewType):
                        // Culture, Name, Value and ViewType are plain strings; a JSON null leaves
                        // them null.
                        newObj.ViewType = reader.ReadAsString();
                        break;
                    case nameof(LocalizedLanguage.Company1):
						// The JSON name is Company1, but the value read is of type Company. The
						// reader first moves onto that value.
						reader.Read();

						// A Null token sets Company1 to null without the serializer. An object is
						// read through its EndObject.
						newObj.Company1 = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Company>(reader);
                        break;
					default:
						if (propName.StartsWith("UDF"))
						{
							// Only names that matched no case arrive here. Those beginning with
							// "UDF" are kept as strings.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip consumes the value of any other name, including nested objects
							// and arrays.
							reader.Skip();
						}
						break;
				}
            }

            // For {}, the loop ends at once and the new LocalizedLanguage comes back unchanged.
            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Accepts LocalizedLanguage only, not subclasses.
            return objectType == typeof(LocalizedLanguage);
        }

        /// <summary>
        /// False means Newtonsoft writes this type without calling WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }
}
