/*
 * Reads an Employee from a JSON object: address, contact and identification strings, ids and
 * dates, two single related objects, and seven lists of related records. Each name is matched as
 * it arrives and read with the typed method for its field, nested records go through the
 * serializer, names beginning with "UDF" are kept as strings, and everything else is skipped.
 * Non-nullable fields get defaults for a JSON null, while nullable ones keep null. CanWrite is
 * false, so the serializer writes employees by default serialization.
 */
namespace Common.Models.Generated
{
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class Employee_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Employee));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Non-object input, including a JSON null, returns null with the reader unmoved.
                return null;
            }

            var item = new Employee();
            string propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();
                switch (propertyName)
                {
                    case "AddressLine1":
                        item.AddressLine1 = reader.ReadAsString();
                        break;

                    case "AddressLine2":
                        item.AddressLine2 = reader.ReadAsString();
                        break;

                    case "AddressLine3":
                        item.AddressLine3 = reader.ReadAsString();
                        break;

                    case "City":
                        item.City = reader.ReadAsString();
                        break;

                    case "Country":
                        item.Country = reader.ReadAsString();
                        break;

                    case "CreatedDateTime":
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;

                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "DateOfHire":
                        // DateOfHire, DateOfTermination, LastActivityDate and
                        // LastIntegratedDateTime assign the nullable result directly, so a JSON
                        // null stays null; only CreatedDateTime is forced to a default.
                        item.DateOfHire = reader.ReadAsDateTime();
                        break;

                    case "DateOfTermination":
                        item.DateOfTermination = reader.ReadAsDateTime();
                        break;

                    case "DefaultRegionId":
                        // DefaultRegionId is non-nullable and becomes 0 for a null value, while
                        // DivisionId below keeps null.
                        item.DefaultRegionId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Department":
                        item.Department = reader.ReadAsString();
                        break;

                    case "DivisionId":
                        item.DivisionId = reader.ReadAsInt32();
                        break;

                    case "EmailAddress":
                        item.EmailAddress = reader.ReadAsString();
                        break;

                    case "EmployeeNumber":
                        item.EmployeeNumber = reader.ReadAsString();
                        break;

                    case "ExternalId":
                        item.ExternalId = reader.ReadAsString();
                        break;

                    case "ExternalNumber":
                        item.ExternalNumber = reader.ReadAsString();
                        break;

                    case "FaxNumber":
                        item.FaxNumber = reader.ReadAsString();
                        break;

                    case "FirstName":
                        item.FirstName = reader.ReadAsString();
                        break;

                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "LastActivityDate":
                        item.LastActivityDate = reader.ReadAsDateTime();
                        break;

                    case "LastIntegratedDateTime":
                        item.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;

                    case "LastName":
                        item.LastName = reader.ReadAsString();
                        break;

                    case "Notes":
                        item.Notes = reader.ReadAsString();
                        break;

                    case "PinNumber":
                        // PinNumber is read as a string, so a numeric JSON value such as 42 is
                        // stored as "42".
                        item.PinNumber = reader.ReadAsString();
                        break;

                    case "PostalCode":
                        item.PostalCode = reader.ReadAsString();
                        break;

                    case "Region":
                        // Region here is a plain string field, separate from the DefaultRegion
                        // object and the EmployeeRegion list read further down.
                        item.Region = reader.ReadAsString();
                        break;

                    case "SourceWarehouse":
                        item.SourceWarehouse = reader.ReadAsString();
                        break;

                    case "SubRegion":
                        item.SubRegion = reader.ReadAsString();
                        break;

                    case "TelephoneNumber":
                        item.TelephoneNumber = reader.ReadAsString();
                        break;

                    case "UserId":
                        item.UserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "VistaPRCo":
                        // VistaPRCo keeps ReadAsByte's nullable result, unlike the byte fields on
                        // EMRR, which are reduced to 0.
                        item.VistaPRCo = reader.ReadAsByte();
                        break;

                    case "DefaultRegion":
// Child Keys
                        reader.Read();
                        // DefaultRegion is deserialized as a Region object; a null token leaves it
                        // null, and DefaultRegionId is not touched.
                        item.DefaultRegion = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Region>(reader);
                        break;

                    case "Division":
// Child Keys
                        reader.Read();
                        item.Division = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Division>(reader);
                        break;

                    case "Appointment":
// Child Keys
                        reader.Read();
                        // List properties skip the null-token check, and the serializer returns
                        // null for a JSON null, so these lists can be null after reading.
                        item.Appointment = serializer.Deserialize<List<Appointment>>(reader);
                        break;

                    case "CollectedUserPayments":
// Child Keys
                        reader.Read();
                        // CollectedUserPayments and ReconciledUserPayments both hold Payment
                        // lists, filled from separately named JSON properties.
                        item.CollectedUserPayments = serializer.Deserialize<List<Payment>>(reader);
                        break;

                    case "EmployeeRegion":
// Child Keys
                        reader.Read();
                        item.EmployeeRegion = serializer.Deserialize<List<EmployeeRegion>>(reader);
                        break;

                    case "FieldVisibilitySettings":
// Child Keys
                        reader.Read();
                        // FieldVisibilitySettings elements go through the serializer like the
                        // other lists, so any converter it holds for that type applies to each
                        // element.
                        item.FieldVisibilitySettings = serializer.Deserialize<List<FieldVisibilitySettings>>(reader);
                        break;

                    case "OrderSegmentTask":
// Child Keys
                        reader.Read();
                        item.OrderSegmentTask = serializer.Deserialize<List<OrderSegmentTask>>(reader);
                        break;

                    case "OrderTemplateNote":
// Child Keys
                        reader.Read();
                        item.OrderTemplateNote = serializer.Deserialize<List<OrderTemplateNote>>(reader);
                        break;

                    case "ReconciledUserPayments":
// Child Keys
                        reader.Read();
                        item.ReconciledUserPayments = serializer.Deserialize<List<Payment>>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            // Any name beginning with "UDF" that matched no case above lands here,
                            // keyed by its full name.
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skipping consumes the unknown value entirely, so new server-side
                            // fields do not disturb reading of the known ones.
                            reader.Skip();
                        }

                        break;
                }
            }

            // If the input ends before EndObject, the loop stops when Read returns false, and the
            // partly filled Employee is still returned.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Only the exact Employee type is claimed, and derived types are not converted here.
            return objectType == typeof(Employee);
        }

        public override bool CanWrite => false;
    }
}
