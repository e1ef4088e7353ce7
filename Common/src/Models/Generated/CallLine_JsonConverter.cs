/*
 * Reads one JSON object into a new CallLine, setting each recognised member as its property
 * appears and returning once the object's closing token is reached. The Call, CommunicationType
 * and CallNote values are nested JSON handed back to the serializer, the last one as a collection;
 * the rest are scalars read directly. Properties absent from the JSON keep whatever values a new
 * CallLine starts with.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads CallLine records from JSON. Only the exact CallLine type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class CallLine_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CallLine));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // Returning null without advancing leaves a JSON null, or any non-object token, as the
            // single token consumed for this value.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CallLine();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Call":
					reader.Read();
					returnValue.Call = serializer.Deserialize<Call>(reader);
					continue;
				case "CallDateTime":
					returnValue.CallDateTime = reader.ReadAsDateTime();
					continue;
				case "CallId":
					returnValue.CallId = reader.ReadAsInt32();
					continue;
				case "CallNote":
					// After this Read the reader sits on the array's StartArray, which Deserialize
					// consumes in full. An empty array gives an empty collection, and a JSON null
					// gives null.
					reader.Read();
					returnValue.CallNote = serializer.Deserialize<IEnumerable<CallNote>>(reader);
					continue;
				case "CallerName":
					returnValue.CallerName = reader.ReadAsString();
					continue;
				case "CommunicationType":
					reader.Read();
					returnValue.CommunicationType = serializer.Deserialize<CommunicationType>(reader);
					continue;
				case "CommunicationTypeId":
					returnValue.CommunicationTypeId = reader.ReadAsInt32();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "Duration":
					// Duration stays nullable: a JSON null sets it to null rather than 0.
					returnValue.Duration = reader.ReadAsDouble();
					continue;
				case "ExternalId":
					returnValue.ExternalId = reader.ReadAsString();
					continue;
				case "ExternalNumber":
					returnValue.ExternalNumber = reader.ReadAsString();
					continue;
				case "Finalized":
					returnValue.Finalized = reader.ReadAsBoolean();
					continue;
				case "FollowUpEmail":
					returnValue.FollowUpEmail = reader.ReadAsString();
					continue;
				case "FollowUpName":
					returnValue.FollowUpName = reader.ReadAsString();
					continue;
				case "FollowUpOnDateTime":
					returnValue.FollowUpOnDateTime = reader.ReadAsDateTime();
					continue;
				case "FollowUpPhone":
					returnValue.FollowUpPhone = reader.ReadAsString();
					continue;
				case "Id":
					// Id, CreatedUserId, IsDeleted and the created and updated values are read
					// through GetValueOrDefault, so a JSON null becomes 0, false or
					// DateTime.MinValue.
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Inbound":
					returnValue.Inbound = reader.ReadAsBoolean();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastIntegratedDateTime":
					returnValue.LastIntegratedDateTime = reader.ReadAsDateTime();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "LineNumber":
					returnValue.LineNumber = reader.ReadAsInt32();
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						// Custom UDF fields are kept by name, for example UDF2, and read as text
						// through ReadAsString.
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip consumes the whole value of any unrecognised name, nested or not,
						// so the loop's next Read lands on the following property.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(CallLine);
        }

        public override bool CanWrite => false;
    }
}
