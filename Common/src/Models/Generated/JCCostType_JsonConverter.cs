/*
 * Reads a JCCostType from a JSON object property by property, using the same token walk as the
 * other converters in this namespace. Scalar values come from typed ReadAs calls, the six
 * collection properties are read by the serializer as lists, "UDF" names go to
 * UserDefinedValuesFromServer, and other names are skipped. The converter only reads: CanWrite is
 * false, so writing uses the serializer's default handling.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;

    public class JCCostType_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(JCCostType));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token or a non-object value yields null, and the reader is left where it was.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            JCCostType newObj = new JCCostType();
            string currentPropertyName = string.Empty;            
            // Looping only while the token is a property name ends the read on the object's
            // EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(JCCostType.Category):
                        newObj.Category = reader.ReadAsString();
                        break;
                    case nameof(JCCostType.CodeNumber):
                        newObj.CodeNumber = reader.ReadAsString();
                        break;
                    case nameof(JCCostType.Comments):
                        newObj.Comments = reader.ReadAsString();
                        break;
                    case nameof(JCCostType.CreatedDateTime):
                        // A null CreatedDateTime or LastUpdatedDateTime becomes DateTime.MinValue,
                        // while DeletedDateTime below keeps null.
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(JCCostType.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JCCostType.Id):
                        // A null Id gives 0, the same value as an Id that was never sent.
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JCCostType.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(JCCostType.LastUpdatedDateTime):
                        newObj.LastUpdatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(JCCostType.LastUpdatedUserId):
                        newObj.LastUpdatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JCCostType.DeletedDateTime):
                        newObj.DeletedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(JCCostType.SortOrder):
                        newObj.SortOrder = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JCCostType.Value):
                        newObj.Value = reader.ReadAsString();
                        break;
                    case nameof(JCCostType.VistaPhaseGroup):
                        // A JSON null stays null, as in JobPhase, and is not read as phase group 0.
                        newObj.VistaPhaseGroup = reader.ReadAsByte();
                        break;
                    case nameof(JCCostType.Inventory):
						// The reader must first step from the property name onto the value token.
						reader.Read();

						// Collections get no null check, unlike single references: the value
						// token, Null or StartArray, goes straight to the serializer, which reads
						// the whole array before the loop continues.
						newObj.Inventory = serializer.Deserialize<List<Inventory>>(reader);
                        break;
                    case nameof(JCCostType.LaborCode):
						reader.Read();

						newObj.LaborCode = serializer.Deserialize<List<LaborCode>>(reader);
                        break;
                    case nameof(JCCostType.OrderLine):
						reader.Read();

						newObj.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
                        break;
                    case nameof(JCCostType.PayType):
						reader.Read();

						newObj.PayType = serializer.Deserialize<List<PayType>>(reader);
                        break;
                    case nameof(JCCostType.PurchaseOrderItem):
						reader.Read();

						newObj.PurchaseOrderItem = serializer.Deserialize<List<PurchaseOrderItem>>(reader);
                        break;
                    case nameof(JCCostType.SMCostType):
						reader.Read();

						newObj.SMCostType = serializer.Deserialize<List<SMCostType>>(reader);
                        break;
					default:
						// A name like "UDF1" lands here only because no named case matched it.
						if (propName.StartsWith("UDF"))
						{
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip discards the whole value, nested arrays included, which keeps
							// the next Read on a property name or on EndObject.
							reader.Skip();
						}
						break;
				}
            }

            // Fields missing from the JSON keep their constructor values.
            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only an exact JCCostType is accepted, not derived types.
            return objectType == typeof(JCCostType);
        }

        /// <summary>
        /// Returning false here means WriteJson is never reached through Newtonsoft.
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
