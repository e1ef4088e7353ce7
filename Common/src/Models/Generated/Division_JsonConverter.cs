/*
 * Reads a Division from a JSON object, including six lists of related records: calls, contracts,
 * customers, employees, orders and service techs. Scalars are assigned through typed reads, and
 * each list is handed to the serializer after stepping onto its value. "UDF" names are kept as
 * strings, and all other names are skipped. Each Division returned is newly created, and the
 * converter only reads, since CanWrite is false.
 */
namespace Common.Models.Generated
{
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class Division_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Division));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Any token other than an object start, such as null, produces a null Division.
                return null;
            }

            var item = new Division();
            string propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();
                switch (propertyName)
                {
                    case "CreatedDateTime":
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;

                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "DivisionName":
                        item.DivisionName = reader.ReadAsString();
                        break;

                    case "DivisionNumber":
                        item.DivisionNumber = reader.ReadAsString();
                        break;

                    case "ExternalId":
                        // ExternalId and ExternalNumber are read as strings, so a numeric JSON
                        // value like 42 arrives as "42".
                        item.ExternalId = reader.ReadAsString();
                        break;

                    case "ExternalNumber":
                        item.ExternalNumber = reader.ReadAsString();
                        break;

                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "LastIntegratedDateTime":
                        // LastIntegratedDateTime is nullable and takes the read result directly,
                        // so a JSON null stays null instead of becoming DateTime.MinValue like
                        // CreatedDateTime.
                        item.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;

                    case "Notes":
                        item.Notes = reader.ReadAsString();
                        break;

                    case "Call":
// Child Keys
                        reader.Read();
                        // Reading lists does not test for a null token; the serializer handles the
                        // array, or returns null for a JSON null.
                        item.Call = serializer.Deserialize<List<Call>>(reader);
                        break;

                    case "Contract":
// Child Keys
                        reader.Read();
                        item.Contract = serializer.Deserialize<List<Contract>>(reader);
                        break;

                    case "Customer":
// Child Keys
                        reader.Read();
                        item.Customer = serializer.Deserialize<List<Customer>>(reader);
                        break;

                    case "Employee":
// Child Keys
                        reader.Read();
                        item.Employee = serializer.Deserialize<List<Employee>>(reader);
                        break;

                    case "Order":
// Child Keys
                        reader.Read();
                        item.Order = serializer.Deserialize<List<Order>>(reader);
                        break;

                    case "ServiceTech":
// Child Keys
                        reader.Read();
                        item.ServiceTech = serializer.Deserialize<List<ServiceTech>>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            // The full property name is the dictionary key, so "UDF1" and "UDF2"
                            // are kept as separate entries.
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }

                        break;
                }
            }

            // The reader now rests on this object's EndObject, which the serializer expects after
            // a converter reads an object.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Division);
        }

        public override bool CanWrite => false;
    }
}
