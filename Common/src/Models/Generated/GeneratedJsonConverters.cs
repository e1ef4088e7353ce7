/*
 * Turns JSON objects into order-related model instances by reading tokens one at a time from a
 * Newtonsoft.Json reader, with one converter class per model type. Each ReadJson creates an empty
 * model and walks the object's properties in whatever order they arrive. A case-sensitive switch
 * sends each name to the matching typed read. Nested single objects and lists go back to the
 * serializer, so whatever contract or converter it holds for those types handles that subtree.
 * Names starting with "UDF" are kept as strings in the model's UserDefinedValuesFromServer
 * dictionary, and any other unrecognized name is skipped along with its whole value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderAttachment from JSON. Every converter below uses the same ReadJson loop, so
    /// the notes here on where the reader stands before and after each step apply to all of them.
    /// </summary>
    public class OrderAttachment_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        /// <summary>
        /// The serializer does not call this while CanWrite returns false. If it were called, it
        /// would hand the value back to the same serializer, typed as OrderAttachment.
        /// </summary>
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderAttachment));
        }

        /// <summary>
        /// Entered with the reader on the value's first token. On a well-formed object it leaves
        /// the reader on the matching EndObject, which is where Newtonsoft expects a converter to
        /// stop. existingValue is never used, so a non-null result is always a new instance and
        /// never one the caller populated.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // A JSON null, or any other token that does not open an object, gives null without
            // building a model. For a null token the reader already sits on the entire value, so
            // nothing more has to be consumed.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderAttachment() ;
            // Kept outside the switch so the default branch can still test its prefix and use it
            // as the dictionary key.
            var propertyName = string.Empty;
            // Each Read moves from the end of the previous value to the next PropertyName. When it
            // lands on EndObject instead, the condition fails and the loop ends with the reader
            // positioned correctly for the caller. An empty object {} therefore returns a model
            // that holds only its constructor defaults.
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                // Matching is exact and case-sensitive, so "id" or "attachmentId" falls through to
                // the default branch and is skipped rather than assigned.
                switch(propertyName = reader.Value.ToString())
                {
                    case "AttachmentId":
                        // ReadAsInt32 advances onto the value token and returns null for a JSON
                        // null. The ?? turns that null into 0 for this non-nullable property, so
                        // {"AttachmentId": null} stores 0. A value the reader cannot parse as an
                        // integer throws from the reader and aborts the whole object.
                        target.AttachmentId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "CreatedDateTime":
                        // default(DateTime) is DateTime.MinValue, which is what a null
                        // CreatedDateTime becomes. A string value is parsed into a date according
                        // to the reader's own date settings.
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Id":
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "IsDeleted":
                        // ReadAsBoolean gives null for a JSON null, and the ?? turns it into
                        // false.
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "OrderId":
                        target.OrderId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Attachment":
                        // Steps from the PropertyName onto the value, so the null test and the
                        // serializer both start at the value's first token.
                        reader.Read();
                        // An explicit JSON null short-circuits to null. Otherwise the serializer
                        // reads the whole nested object and leaves the reader on its EndObject.
                        // That keeps the outer loop's next Read aligned on the following property.
                        target.Attachment = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Attachment>(reader);
                        break;
                    case "Order":
                        reader.Read();
                        // Same pattern as Attachment: when a nested Order is present, it is read
                        // entirely by the serializer before control returns to this loop.
                        target.Order = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Order>(reader);
                        break;
                    default:
                        // string.StartsWith(string) compares culture-sensitively and
                        // case-sensitively, so only names that begin with uppercase "UDF" are
                        // captured, for example "UDF_Color" but not "udf_color".
                        if(propertyName.StartsWith("UDF"))
                        {
                            // The value is stored as text whatever its JSON type, so a number such
                            // as 12.5 arrives as "12.5" and a JSON null is stored as null. The
                            // indexer means a repeated UDF name keeps its last value.
                            // UserDefinedValuesFromServer must already be non-null on a new
                            // instance for this line to work.
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            // Skip called on a PropertyName also consumes that property's value,
                            // including any nested object or array. Unknown properties of any
                            // shape are therefore dropped without throwing the loop out of step.
                            reader.Skip();   
                        }
                    break;
                }
            }
            // Properties listed in the switch that appeared in the JSON are set; all others keep
            // whatever the constructor gave them.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Uses exact type equality, so a subclass of OrderAttachment is not claimed by this
            // converter.
            return objectType == typeof(Common.Models.Generated.OrderAttachment);
        }

        /// <summary>
        /// Because this is false, the serializer writes OrderAttachment with its ordinary contract
        /// and never routes through WriteJson.
        /// </summary>
        public override bool CanWrite => false;
    }
}
namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderLine, the largest model in this file. The switch groups scalar fields first,
    /// then single related objects, then related lists, but the JSON may present them in any order,
    /// because each case consumes exactly one property.
    /// </summary>
    public class OrderLine_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Has the same effect as the other WriteJson methods: unreachable while CanWrite is
            // false.
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderLine));
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Same entry rule as every converter here: only a StartObject token produces a model.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderLine() ;
            var propertyName = string.Empty;
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                switch(propertyName = reader.Value.ToString())
                {
                    case "ActualTime":
                        // Non-nullable doubles such as ActualTime become 0 when the JSON value is
                        // null.
                        target.ActualTime = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "Balance":
                        // Balance has no ?? fallback, so a JSON null stays null. Every other case
                        // below without ?? works the same way, which keeps an absent amount
                        // distinguishable from zero.
                        target.Balance = reader.ReadAsDouble();
                        break;
                    case "Billed":
                        target.Billed = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "CompletedByUserId":
                        // CompletedByUserId and the other ids read without ?? remain null when the
                        // JSON says null, so the model can tell "no related record" apart from id
                        // 0.
                        target.CompletedByUserId = reader.ReadAsInt32();
                        break;
                    case "CompletedDateTime":
                        // A null CompletedDateTime is kept as null, unlike CreatedDateTime below,
                        // which falls back to DateTime.MinValue.
                        target.CompletedDateTime = reader.ReadAsDateTime();
                        break;
                    case "CoveredByContract":
                        target.CoveredByContract = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "CoveredByWarranty":
                        target.CoveredByWarranty = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "CraftId":
                        target.CraftId = reader.ReadAsInt32();
                        break;
                    case "CreatedDateTime":
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedFromId":
                        target.CreatedFromId = reader.ReadAsInt32();
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "CreditQuantity":
                        target.CreditQuantity = reader.ReadAsDouble();
                        break;
                    case "Description":
                        // ReadAsString returns null for a JSON null and the text form of any
                        // scalar value otherwise.
                        target.Description = reader.ReadAsString();
                        break;
                    case "DiscountPercent":
                        // DiscountPercent keeps null, so a line with no discount given can be told
                        // apart from an explicit 0.
                        target.DiscountPercent = reader.ReadAsDouble();
                        break;
                    case "DocumentsPrinted":
                        target.DocumentsPrinted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "ExtendedCost":
                        target.ExtendedCost = reader.ReadAsDouble();
                        break;
                    case "ExtendedPrice":
                        target.ExtendedPrice = reader.ReadAsDouble();
                        break;
                    case "ExternalId":
                        target.ExternalId = reader.ReadAsString();
                        break;
                    case "ExternalNumber":
                        target.ExternalNumber = reader.ReadAsString();
                        break;
                    case "Id":
                        // Id is non-nullable, so {"Id": null} leaves the line with id 0.
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "InspectionId":
                        target.InspectionId = reader.ReadAsInt32();
                        break;
                    case "InspectionResultId":
                        target.InspectionResultId = reader.ReadAsInt32();
                        break;
                    case "InventoryId":
                        target.InventoryId = reader.ReadAsInt32();
                        break;
                    case "IsDeleted":
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "ItemNumber":
                        target.ItemNumber = reader.ReadAsString();
                        break;
                    case "JCCostTypeId":
                        target.JCCostTypeId = reader.ReadAsInt32();
                        break;
                    case "LaborClassId":
                        target.LaborClassId = reader.ReadAsInt32();
                        break;
                    case "LaborCodeId":
                        target.LaborCodeId = reader.ReadAsInt32();
                        break;
                    case "LastIntegratedDateTime":
                        target.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case "LineNumber":
                        // LineNumber falls back to 0 on a JSON null.
                        target.LineNumber = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "LineType":
                        // LineType is free text here. Nothing in this converter checks it against
                        // a fixed set of values.
                        target.LineType = reader.ReadAsString();
                        break;
                    case "Notes":
                        target.Notes = reader.ReadAsString();
                        break;
                    case "NotInitialCreation":
                        target.NotInitialCreation = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "OrderLineStatusId":
                        target.OrderLineStatusId = reader.ReadAsInt32();
                        break;
                    case "OrderOperationId":
                        target.OrderOperationId = reader.ReadAsInt32();
                        break;
                    case "OrderQuantityBilled":
                        target.OrderQuantityBilled = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "OrderQuantityPosted":
                        target.OrderQuantityPosted = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "OrderSegmentId":
                        // OrderSegmentId is one of the few ids here read with ?? and becomes 0 on
                        // null, whereas neighbours such as OrderOperationId and OrderLineStatusId
                        // keep null.
                        target.OrderSegmentId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "OriginalCost":
                        target.OriginalCost = reader.ReadAsDouble();
                        break;
                    case "OriginalExtendedCost":
                        target.OriginalExtendedCost = reader.ReadAsDouble();
                        break;
                    case "OriginalExtendedPrice":
                        target.OriginalExtendedPrice = reader.ReadAsDouble();
                        break;
                    case "OriginalPrice":
                        target.OriginalPrice = reader.ReadAsDouble();
                        break;
                    case "PayCommission":
                        target.PayCommission = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "PayTypeId":
                        target.PayTypeId = reader.ReadAsInt32();
                        break;
                    case "PreviousProperPrice":
                        target.PreviousProperPrice = reader.ReadAsDouble();
                        break;
                    case "PromiseDate":
                        target.PromiseDate = reader.ReadAsDateTime();
                        break;
                    case "Quantity":
                        // Quantity and the shipped and posted quantities around it are
                        // non-nullable, so a null in any of them reads as 0.
                        target.Quantity = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "QuantityShipped":
                        target.QuantityShipped = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "QuantityToShip":
                        target.QuantityToShip = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "RepairItemId":
                        target.RepairItemId = reader.ReadAsInt32();
                        break;
                    case "ResourceId":
                        target.ResourceId = reader.ReadAsInt32();
                        break;
                    case "ReturnQuantity":
                        target.ReturnQuantity = reader.ReadAsDouble();
                        break;
                    case "RevenueCodeId":
                        target.RevenueCodeId = reader.ReadAsInt32();
                        break;
                    case "SACId":
                        target.SACId = reader.ReadAsInt32();
                        break;
                    case "SBOMLineId":
                        target.SBOMLineId = reader.ReadAsInt32();
                        break;
                    case "SegmentQuantityBilled":
                        target.SegmentQuantityBilled = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "SegmentQuantityPosted":
                        target.SegmentQuantityPosted = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "ServiceTechId":
                        target.ServiceTechId = reader.ReadAsInt32();
                        break;
                    case "SMCostTypeId":
                        target.SMCostTypeId = reader.ReadAsInt32();
                        break;
                    case "SourceWarehouseId":
                        target.SourceWarehouseId = reader.ReadAsInt32();
                        break;
                    case "SuggestedCost":
                        target.SuggestedCost = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "SuggestedPrice":
                        target.SuggestedPrice = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "TaskId":
                        target.TaskId = reader.ReadAsInt32();
                        break;
                    case "Taxable":
                        target.Taxable = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "UnitCost":
                        target.UnitCost = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "UnitOfMeasureId":
                        target.UnitOfMeasureId = reader.ReadAsInt32();
                        break;
                    case "UnitPrice":
                        target.UnitPrice = reader.ReadAsDouble() ?? default(double);
                        break;
                    case "UpdateEquipment":
                        target.UpdateEquipment = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "VistaSMCo":
                        // JsonReader has no built-in read for a single byte, so this value goes
                        // through the JsonReaderExtensions helper. How null or out-of-range
                        // numbers are treated is decided inside that helper rather than by this
                        // switch.
                        target.VistaSMCo = Extensions.JsonReaderExtensions.ReadAsByte(reader);
                        break;
                    case "CompletedByUser":
                        reader.Read();
                        // The property is named CompletedByUser but is deserialized as Employee,
                        // so the serializer uses the contract or converter it holds for Employee.
                        target.CompletedByUser = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Employee>(reader);
                        break;
                    case "Craft":
                        reader.Read();
                        target.Craft = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Craft>(reader);
                        break;
                    case "Inspection":
                        reader.Read();
                        target.Inspection = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Inspection>(reader);
                        break;
                    case "InspectionResult":
                        reader.Read();
                        target.InspectionResult = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.InspectionResult>(reader);
                        break;
                    case "Inventory":
                        reader.Read();
                        target.Inventory = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Inventory>(reader);
                        break;
                    case "JCCostType":
                        reader.Read();
                        target.JCCostType = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.JCCostType>(reader);
                        break;
                    case "LaborClass":
                        reader.Read();
                        target.LaborClass = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.LaborClass>(reader);
                        break;
                    case "LaborCode":
                        reader.Read();
                        target.LaborCode = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.LaborCode>(reader);
                        break;
                    case "OrderLineStatus":
                        reader.Read();
                        target.OrderLineStatus = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderLineStatus>(reader);
                        break;
                    case "OrderSegment":
                        reader.Read();
                        // A nested OrderSegment is read by the serializer to its EndObject before
                        // the loop resumes.
                        target.OrderSegment = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderSegment>(reader);
                        break;
                    case "PayType":
                        reader.Read();
                        target.PayType = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.PayType>(reader);
                        break;
                    case "RepairItem":
                        reader.Read();
                        target.RepairItem = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.RepairItem>(reader);
                        break;
                    case "Resource":
                        reader.Read();
                        target.Resource = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Resource>(reader);
                        break;
                    case "RevenueCode":
                        reader.Read();
                        target.RevenueCode = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.RevenueCode>(reader);
                        break;
                    case "ServiceTech":
                        reader.Read();
                        target.ServiceTech = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ServiceTech>(reader);
                        break;
                    case "SMCostType":
                        reader.Read();
                        target.SMCostType = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.SMCostType>(reader);
                        break;
                    case "SourceWarehouse":
                        reader.Read();
                        // SourceWarehouse is read as the Warehouse model, matching the
                        // SourceWarehouseId scalar above.
                        target.SourceWarehouse = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Warehouse>(reader);
                        break;
                    case "Task":
                        reader.Read();
                        // The full name Common.Models.Generated.Task keeps this model apart from
                        // System.Threading.Tasks.Task, which the using directive at the top also
                        // brings into scope.
                        target.Task = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Task>(reader);
                        break;
                    case "UnitOfMeasure":
                        reader.Read();
                        target.UnitOfMeasure = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.UnitOfMeasure>(reader);
                        break;
                    case "AppointmentTravelLog":
                        // Lists are moved onto their first token in the same way, but there is no
                        // null test of their own.
                        reader.Read();
                        // A JSON null token goes straight to the serializer, which returns null
                        // for a list type. An array is read through its EndArray, leaving the
                        // outer loop aligned for the next property.
                        target.AppointmentTravelLog = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.AppointmentTravelLog>>(reader);
                        break;
                    case "OrderLineActualTime":
                        reader.Read();
                        // OrderLineActualTime and ServiceTechOrderLine are both read as lists of
                        // ActualTime, so items in either list are parsed with the same contract.
                        target.OrderLineActualTime = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.ActualTime>>(reader);
                        break;
                    case "OrderLineAppointment":
                        reader.Read();
                        target.OrderLineAppointment = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderLineAppointment>>(reader);
                        break;
                    case "OrderLineAttachment":
                        reader.Read();
                        target.OrderLineAttachment = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderLineAttachment>>(reader);
                        break;
                    case "PaymentLine":
                        reader.Read();
                        // Each PaymentLine element is deserialized by the serializer, so any
                        // converter it holds for PaymentLine is used per element.
                        target.PaymentLine = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.PaymentLine>>(reader);
                        break;
                    case "SerialNumber":
                        reader.Read();
                        target.SerialNumber = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.SerialNumber>>(reader);
                        break;
                    case "ServiceTechOrderLine":
                        reader.Read();
                        target.ServiceTechOrderLine = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.ActualTime>>(reader);
                        break;
                    default:
                        // Same fallback as in every converter: UDF names are kept as strings, and
                        // other unrecognized names are skipped with their values. Extra columns in
                        // a payload therefore cost only the time spent skipping them.
                        if(propertyName.StartsWith("UDF"))
                        {
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            reader.Skip();   
                        }
                    break;
                }
            }
            // A non-null result is always a new OrderLine. The related objects and lists on it
            // hold only what the JSON itself carried.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Claims OrderLine only, not derived types.
            return objectType == typeof(Common.Models.Generated.OrderLine);
        }

        /// <summary>
        /// Writing OrderLine falls back to the serializer's default handling.
        /// </summary>
        public override bool CanWrite => false;
    }
}
namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderLineAppointment, a record carrying both an AppointmentId and an OrderLineId,
    /// plus the optional related Appointment and OrderLine objects.
    /// </summary>
    public class OrderLineAppointment_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderLineAppointment));
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Non-object input gives null, as in the other converters.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderLineAppointment() ;
            var propertyName = string.Empty;
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                switch(propertyName = reader.Value.ToString())
                {
                    case "AppointmentId":
                        // Both foreign keys on this record are non-nullable, so a null
                        // AppointmentId or OrderLineId reads as 0.
                        target.AppointmentId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "CreatedDateTime":
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Id":
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "IsDeleted":
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "OrderLineId":
                        target.OrderLineId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Appointment":
                        reader.Read();
                        // The nested Appointment is either null or read completely by the
                        // serializer.
                        target.Appointment = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Appointment>(reader);
                        break;
                    case "OrderLine":
                        reader.Read();
                        // An OrderLine can itself contain OrderLineAppointment lists, so a payload
                        // that nests both ways is read recursively to whatever depth it has. Only
                        // the serializer's MaxDepth setting, if one is set, limits that depth.
                        target.OrderLine = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderLine>(reader);
                        break;
                    default:
                        if(propertyName.StartsWith("UDF"))
                        {
                            // UDF values are stored on the appointment record itself, not on the
                            // nested Appointment or OrderLine.
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            reader.Skip();   
                        }
                    break;
                }
            }
            // The reader is left on this object's EndObject.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match on OrderLineAppointment.
            return objectType == typeof(Common.Models.Generated.OrderLineAppointment);
        }

        /// <summary>
        /// No custom writing for this type.
        /// </summary>
        public override bool CanWrite => false;
    }
}
namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderLineAttachment, which has the same shape as OrderAttachment but keys on
    /// OrderLineId instead of OrderId.
    /// </summary>
    public class OrderLineAttachment_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderLineAttachment));
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Only a StartObject token produces a model.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderLineAttachment() ;
            var propertyName = string.Empty;
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                switch(propertyName = reader.Value.ToString())
                {
                    case "AttachmentId":
                        // A null AttachmentId reads as 0, since the property is non-nullable.
                        target.AttachmentId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "CreatedDateTime":
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Id":
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "IsDeleted":
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "OrderLineId":
                        // OrderLineId also falls back to 0 on a JSON null.
                        target.OrderLineId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Attachment":
                        reader.Read();
                        // The Attachment model is read by the serializer, the same nested type
                        // used by OrderAttachment above.
                        target.Attachment = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Attachment>(reader);
                        break;
                    case "OrderLine":
                        reader.Read();
                        // A nested OrderLine is read recursively, and it may in turn hold an
                        // OrderLineAttachment list.
                        target.OrderLine = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderLine>(reader);
                        break;
                    default:
                        if(propertyName.StartsWith("UDF"))
                        {
                            // Captured UDF strings go into this attachment record's own
                            // dictionary.
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            reader.Skip();   
                        }
                    break;
                }
            }
            // Returns a new instance, never existingValue.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match on OrderLineAttachment.
            return objectType == typeof(Common.Models.Generated.OrderLineAttachment);
        }

        /// <summary>
        /// Writing uses the serializer's default path.
        /// </summary>
        public override bool CanWrite => false;
    }
}
namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderLineStatus: text, flags and sort fields, plus two lists of
    /// OrderLineStatusProgression records.
    /// </summary>
    public class OrderLineStatus_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderLineStatus));
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Non-object tokens return null, as elsewhere.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderLineStatus() ;
            var propertyName = string.Empty;
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                switch(propertyName = reader.Value.ToString())
                {
                    case "CodeNumber":
                        // CodeNumber, Color, Comments, LineType and Value are plain strings that
                        // keep null when the JSON has null.
                        target.CodeNumber = reader.ReadAsString();
                        break;
                    case "Color":
                        target.Color = reader.ReadAsString();
                        break;
                    case "Comments":
                        target.Comments = reader.ReadAsString();
                        break;
                    case "CreatedDateTime":
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Id":
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "IsCompleted":
                        // IsCompleted, IsDefault and IsDeleted are non-nullable, so a null in any
                        // of them reads as false.
                        target.IsCompleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "IsDefault":
                        target.IsDefault = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "IsDeleted":
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "IsReturnedPart":
                        // IsReturnedPart and IsTechDefault have no ?? fallback and so keep null,
                        // giving these two flags three states: true, false and not given.
                        target.IsReturnedPart = reader.ReadAsBoolean();
                        break;
                    case "IsTechDefault":
                        target.IsTechDefault = reader.ReadAsBoolean();
                        break;
                    case "LineType":
                        target.LineType = reader.ReadAsString();
                        break;
                    case "SortOrder":
                        // SortOrder falls back to 0 when null.
                        target.SortOrder = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Value":
                        target.Value = reader.ReadAsString();
                        break;
                    case "NextOrderLineStatusProgression":
                        reader.Read();
                        // NextOrderLineStatusProgression and OrderLineStatusProgression are both
                        // lists of OrderLineStatusProgression. A progression can hold
                        // OrderLineStatus objects that carry these lists again, so a nested
                        // payload is read by mutual recursion through the two converters.
                        target.NextOrderLineStatusProgression = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderLineStatusProgression>>(reader);
                        break;
                    case "OrderLineStatusProgression":
                        reader.Read();
                        target.OrderLineStatusProgression = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderLineStatusProgression>>(reader);
                        break;
                    default:
                        if(propertyName.StartsWith("UDF"))
                        {
                            // Unrecognized names starting with "UDF" are collected as strings; all
                            // other unknown names are skipped.
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            reader.Skip();   
                        }
                    break;
                }
            }
            // The reader is left on this status object's EndObject.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match on OrderLineStatus.
            return objectType == typeof(Common.Models.Generated.OrderLineStatus);
        }

        /// <summary>
        /// No custom writing for this type.
        /// </summary>
        public override bool CanWrite => false;
    }
}
namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderLineStatusProgression: a record holding two status ids and, optionally, the
    /// two OrderLineStatus objects they refer to.
    /// </summary>
    public class OrderLineStatusProgression_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderLineStatusProgression));
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Only StartObject produces a model.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderLineStatusProgression() ;
            var propertyName = string.Empty;
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                switch(propertyName = reader.Value.ToString())
                {
                    case "CreatedDateTime":
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Id":
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "IsDeleted":
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "NextOrderLineStatusId":
                        // Both NextOrderLineStatusId and OrderLineStatusId are non-nullable, so
                        // either one read as JSON null becomes 0.
                        target.NextOrderLineStatusId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "OrderLineStatusId":
                        target.OrderLineStatusId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "NextOrderLineStatus":
                        reader.Read();
                        // NextOrderLineStatus and OrderLineStatus are both read as
                        // OrderLineStatus, and each can contain progression lists again. Reading
                        // ends only where the JSON stops nesting.
                        target.NextOrderLineStatus = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderLineStatus>(reader);
                        break;
                    case "OrderLineStatus":
                        reader.Read();
                        target.OrderLineStatus = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderLineStatus>(reader);
                        break;
                    default:
                        if(propertyName.StartsWith("UDF"))
                        {
                            // UDF values are stored on the progression record itself.
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            reader.Skip();   
                        }
                    break;
                }
            }
            // A non-null result is always a new progression record.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match on OrderLineStatusProgression.
            return objectType == typeof(Common.Models.Generated.OrderLineStatusProgression);
        }

        /// <summary>
        /// Writing falls back to the serializer's ordinary contract.
        /// </summary>
        public override bool CanWrite => false;
    }
}
namespace Common.Models.Generated
{
    /// <summary>
    /// Reads an OrderLocation. It has only scalar fields, so unlike the converters above no branch
    /// calls back into the serializer.
    /// </summary>
    public class OrderLocation_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Common.Models.Generated.OrderLocation));
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Anything other than StartObject returns null.
            if(reader.TokenType != Newtonsoft.Json.JsonToken.StartObject){ return null; }
            var target = new Common.Models.Generated.OrderLocation() ;
            var propertyName = string.Empty;
            while(reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                switch(propertyName = reader.Value.ToString())
                {
                    case "CodeNumber":
                        // CodeNumber, Comments and Value keep null when the JSON has null.
                        target.CodeNumber = reader.ReadAsString();
                        break;
                    case "Comments":
                        target.Comments = reader.ReadAsString();
                        break;
                    case "CreatedDateTime":
                        target.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case "CreatedUserId":
                        target.CreatedUserId = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Id":
                        // Id and SortOrder below fall back to 0 when the JSON value is null.
                        target.Id = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "IsDeleted":
                        target.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case "SortOrder":
                        target.SortOrder = reader.ReadAsInt32() ?? default(int);
                        break;
                    case "Value":
                        target.Value = reader.ReadAsString();
                        break;
                    default:
                        if(propertyName.StartsWith("UDF"))
                        {
                            // The UDF prefix test and dictionary store work the same way as in the
                            // other converters.
                            target.UserDefinedValuesFromServer[propertyName]  = reader.ReadAsString();
                        }else{
                            reader.Skip();   
                        }
                    break;
                }
            }
            // The reader is left on the EndObject, ready for the caller's next token.
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match on OrderLocation.
            return objectType == typeof(Common.Models.Generated.OrderLocation);
        }

        /// <summary>
        /// OrderLocation is written by the serializer's default handling.
        /// </summary>
        public override bool CanWrite => false;
    }
}
