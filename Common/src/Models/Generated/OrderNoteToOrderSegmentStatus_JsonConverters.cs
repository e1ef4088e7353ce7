/*
 * Turns JSON objects into OrderNote, OrderSegment, OrderSegmentAppointment, OrderSegmentAttachment
 * and OrderSegmentStatus instances for Newtonsoft.Json. Each model has its own converter class,
 * and all of them share the same hand-written token loop. Each ReadJson expects the reader on the
 * object's opening brace and reads property names one at a time. It fills the matching member with
 * a typed ReadAs call, mapping JSON null to the member type's default wherever the member is not
 * nullable. Nested models and child lists go back to the JsonSerializer, so any converters
 * registered there, including these five, run for them in turn. Names starting with "UDF" are kept
 * as text in UserDefinedValuesFromServer, other unknown names are skipped, and writing is turned
 * off through CanWrite.
 */
using Common.Extensions;

namespace Common.Models.Generated
{

    /// <summary>
    /// Reads OrderNote objects property by property. It is read-only: CanWrite returns false, so
    /// serialization of OrderNote never comes through this class.
    /// </summary>
    public class OrderNote_JsonConverter : Newtonsoft.Json.JsonConverter
    {

        /// <summary>
        /// Because CanWrite is false, Newtonsoft does not route OrderNote serialization through
        /// this method and writes the object with its default contract instead.
        /// </summary>
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(OrderNote));
        }

        /// <summary>
        /// Builds a fresh OrderNote on every call and ignores existingValue and objectType, so
        /// populating an existing instance is not supported. On well-formed input it returns with
        /// the reader on the object's EndObject token, which is where Newtonsoft expects a
        /// converter to leave it.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Any token other than StartObject, most commonly a JSON null, yields null without
            // further reading. On a Null token the reader is already positioned on the whole
            // value, so nothing is left unread.
            if ((reader.TokenType != Newtonsoft.Json.JsonToken.StartObject))
            {
                return null;
            }
            // Members absent from the JSON keep whatever value the new instance starts with. Only
            // properties present in the input are assigned, and a property that appears twice ends
            // with its last value.
            OrderNote result = new OrderNote();
            string currentPropertyName = string.Empty;
            // Each Read moves to the next property name. After a value has been consumed, the next
            // Read lands either on another PropertyName or on the closing EndObject, which ends
            // the loop. A false Read at the end of input also ends it, returning whatever has been
            // filled so far.
            while ((reader.Read() && (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)))
            {
                string propName;
                // currentPropertyName always holds the same name as propName. It is the variable
                // the default branch uses to test for, and key, user-defined values.
                currentPropertyName = propName = reader.Value.ToString();
                switch (propName)
                {
                    // AttachmentId stays a nullable int on a note, so a JSON null remains null.
                    // The ids further down instead pass through GetValueOrDefault.
                    case "AttachmentId":
                        result.AttachmentId = reader.ReadAsInt32();
                        break;
                    case "Contents":
                        result.Contents = reader.ReadAsString();
                        break;
                    // ReadAsDateTime returns a nullable DateTime, and CreatedDateTime is not
                    // nullable. GetValueOrDefault therefore turns "CreatedDateTime": null into
                    // DateTime's default (MinValue) instead of failing.
                    case "CreatedDateTime":
                        result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        // Same pattern for ints: "CreatedUserId": 42 gives 42, while
                        // "CreatedUserId": null gives 0, which cannot afterwards be told apart
                        // from an explicit 0.
                        result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "ExternalId":
                        result.ExternalId = reader.ReadAsString();
                        break;
                    case "ExternalNumber":
                        result.ExternalNumber = reader.ReadAsString();
                        break;
                    case "Id":
                        result.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        // A null IsDeleted becomes false, so only an explicit true marks the note
                        // deleted.
                        result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    // This timestamp and the two mobile timestamps below keep the nullable result,
                    // so a null value leaves them null rather than MinValue.
                    case "LastIntegratedDateTime":
                        result.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case "MobileCreatedDateTime":
                        result.MobileCreatedDateTime = reader.ReadAsDateTime();
                        break;
                    case "MobileLastUpdatedDateTime":
                        result.MobileLastUpdatedDateTime = reader.ReadAsDateTime();
                        break;
                    case "NoteTypeId":
                        result.NoteTypeId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "OrderId":
                        result.OrderId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "VistaSMCo":
                        result.VistaSMCo = reader.ReadAsByte();
                        break;
                    // For a related object, the reader is first moved onto the value token. A Null
                    // token gives a null reference; anything else is passed to
                    // serializer.Deserialize, which reads the whole nested object and leaves the
                    // reader on its last token, so the loop's next Read finds the following
                    // property.
                    case "Attachment":
                        reader.Read();
                        // Deserializing through the serializer, rather than reading fields here,
                        // lets whichever converter the serializer has for Attachment handle the
                        // nested object.
                        result.Attachment = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Attachment>(reader));
                        break;
                    case "CreatedUser":
                        reader.Read();
                        // CreatedUser is read as an Employee, so any converter registered for
                        // Employee is the one that runs here.
                        result.CreatedUser = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader));
                        break;
                    case "NoteType":
                        reader.Read();
                        result.NoteType = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<NoteType>(reader));
                        break;
                    case "Order":
                        reader.Read();
                        // The embedded Order is read the same way; if it contains OrderNote
                        // objects of its own, this converter is entered again for each, one level
                        // deeper in the JSON.
                        result.Order = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Order>(reader));
                        break;
                    // Unmatched names are either captured as user-defined fields or discarded.
                    // Without the Skip, the next Read would land on the unread value rather than a
                    // PropertyName and the loop would end early, leaving the rest of the object
                    // unread.
                    default:
                        // The prefix test is case-sensitive, so "UDF_Priority" is kept but
                        // "udf_Priority" is skipped.
                        if (currentPropertyName.StartsWith("UDF"))
                        {
                            // ReadAsString reads the value as text, so "UDFCount": 3 is stored as
                            // "3" and a JSON null stores a null entry. The code relies on the new
                            // instance already holding the dictionary, and setting through the
                            // indexer means a repeated key keeps its last value.
                            result.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip from a PropertyName token moves past that property's entire
                            // value, nested objects and arrays included, so unknown properties of
                            // any shape are ignored.
                            reader.Skip();
                        }
                        break;
                }
            }
            // No validation happens before returning; fields missing from the JSON remain at their
            // starting values or at the defaults mapped above.
            return result;
        }

        /// <summary>
        /// Matches the exact type only, so a subclass of OrderNote is not claimed by this
        /// converter.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            return (objectType == typeof(OrderNote));
        }

        /// <summary>
        /// Returning false makes Newtonsoft bypass this converter when writing, which is why
        /// WriteJson is not reached during normal serialization.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Reads OrderSegment, the largest model here, using the same token loop as the note converter.
    /// Scalar fields are read by typed ReadAs calls, related models and child lists go through the
    /// serializer, and "UDF" names go into the user-defined dictionary.
    /// </summary>
    public class OrderSegment_JsonConverter : Newtonsoft.Json.JsonConverter
    {

        /// <summary>
        /// Not reached through the serializer while CanWrite returns false.
        /// </summary>
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(OrderSegment));
        }

        /// <summary>
        /// Returns a new OrderSegment on each call; existingValue is not used. With well-formed
        /// input, the reader ends on the segment's EndObject.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // A JSON null where a segment is expected, for example inside an appointment or a
            // status, stops here and yields null.
            if ((reader.TokenType != Newtonsoft.Json.JsonToken.StartObject))
            {
                return null;
            }
            OrderSegment result = new OrderSegment();
            string currentPropertyName = string.Empty;
            // The loop reads one property per pass; every branch below must consume exactly that
            // property's value so the next Read lands on the following name.
            while ((reader.Read() && (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)))
            {
                string propName;
                currentPropertyName = propName = reader.Value.ToString();
                switch (propName)
                {
                    // The Billing, Inspection, Inventory, ServiceTech and Task groups each hold
                    // address and contact text fields read with ReadAsString. Null stays null, and
                    // a numeric value such as a postal code sent as 12345 becomes the string
                    // "12345".
                    case "BillingAddress1":
                        result.BillingAddress1 = reader.ReadAsString();
                        break;
                    case "BillingAddress2":
                        result.BillingAddress2 = reader.ReadAsString();
                        break;
                    case "BillingAddress3":
                        result.BillingAddress3 = reader.ReadAsString();
                        break;
                    case "BillingAttention":
                        result.BillingAttention = reader.ReadAsString();
                        break;
                    case "BillingCity":
                        result.BillingCity = reader.ReadAsString();
                        break;
                    case "BillingCountry":
                        result.BillingCountry = reader.ReadAsString();
                        break;
                    case "BillingEmail":
                        result.BillingEmail = reader.ReadAsString();
                        break;
                    case "BillingExt":
                        result.BillingExt = reader.ReadAsString();
                        break;
                    case "BillingFax":
                        result.BillingFax = reader.ReadAsString();
                        break;
                    case "BillingName":
                        result.BillingName = reader.ReadAsString();
                        break;
                    case "BillingPhone":
                        result.BillingPhone = reader.ReadAsString();
                        break;
                    case "BillingPostalCode":
                        result.BillingPostalCode = reader.ReadAsString();
                        break;
                    case "BillingRegion":
                        result.BillingRegion = reader.ReadAsString();
                        break;
                    case "BillingSubRegion":
                        result.BillingSubRegion = reader.ReadAsString();
                        break;
                    // ComponentId and most other foreign keys on a segment keep nullable ints, so
                    // a null key stays null. Only CreatedUserId, Id, OrderId and
                    // OrderSegmentStatusId are forced to 0 on null.
                    case "ComponentId":
                        result.ComponentId = reader.ReadAsInt32();
                        break;
                    case "CreatedDateTime":
                        result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CustomerId":
                        result.CustomerId = reader.ReadAsInt32();
                        break;
                    case "Description":
                        result.Description = reader.ReadAsString();
                        break;
                    case "ExternalId":
                        result.ExternalId = reader.ReadAsString();
                        break;
                    case "ExternalNumber":
                        result.ExternalNumber = reader.ReadAsString();
                        break;
                    case "Id":
                        result.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InspectionAddress1":
                        result.InspectionAddress1 = reader.ReadAsString();
                        break;
                    case "InspectionAddress2":
                        result.InspectionAddress2 = reader.ReadAsString();
                        break;
                    case "InspectionAddress3":
                        result.InspectionAddress3 = reader.ReadAsString();
                        break;
                    // Amounts and percentages are read as nullable doubles. An integer token such
                    // as 12 becomes 12.0, and a null stays null.
                    case "InspectionAmount":
                        result.InspectionAmount = reader.ReadAsDouble();
                        break;
                    case "InspectionAttention":
                        result.InspectionAttention = reader.ReadAsString();
                        break;
                    case "InspectionBillingName":
                        result.InspectionBillingName = reader.ReadAsString();
                        break;
                    case "InspectionCity":
                        result.InspectionCity = reader.ReadAsString();
                        break;
                    case "InspectionClass":
                        result.InspectionClass = reader.ReadAsString();
                        break;
                    case "InspectionCountry":
                        result.InspectionCountry = reader.ReadAsString();
                        break;
                    case "InspectionCustomerId":
                        result.InspectionCustomerId = reader.ReadAsInt32();
                        break;
                    case "InspectionEmail":
                        result.InspectionEmail = reader.ReadAsString();
                        break;
                    case "InspectionExt":
                        result.InspectionExt = reader.ReadAsString();
                        break;
                    case "InspectionFax":
                        result.InspectionFax = reader.ReadAsString();
                        break;
                    case "InspectionPercent":
                        result.InspectionPercent = reader.ReadAsDouble();
                        break;
                    case "InspectionPhone":
                        result.InspectionPhone = reader.ReadAsString();
                        break;
                    case "InspectionPostalCode":
                        result.InspectionPostalCode = reader.ReadAsString();
                        break;
                    case "InspectionRegion":
                        result.InspectionRegion = reader.ReadAsString();
                        break;
                    case "InspectionSubRegion":
                        result.InspectionSubRegion = reader.ReadAsString();
                        break;
                    case "InventoryAddress1":
                        result.InventoryAddress1 = reader.ReadAsString();
                        break;
                    case "InventoryAddress2":
                        result.InventoryAddress2 = reader.ReadAsString();
                        break;
                    case "InventoryAddress3":
                        result.InventoryAddress3 = reader.ReadAsString();
                        break;
                    case "InventoryAmount":
                        result.InventoryAmount = reader.ReadAsDouble();
                        break;
                    case "InventoryAttention":
                        result.InventoryAttention = reader.ReadAsString();
                        break;
                    case "InventoryBillingName":
                        result.InventoryBillingName = reader.ReadAsString();
                        break;
                    case "InventoryCity":
                        result.InventoryCity = reader.ReadAsString();
                        break;
                    case "InventoryClass":
                        result.InventoryClass = reader.ReadAsString();
                        break;
                    case "InventoryCountry":
                        result.InventoryCountry = reader.ReadAsString();
                        break;
                    case "InventoryCustomerId":
                        result.InventoryCustomerId = reader.ReadAsInt32();
                        break;
                    case "InventoryEmail":
                        result.InventoryEmail = reader.ReadAsString();
                        break;
                    case "InventoryExt":
                        result.InventoryExt = reader.ReadAsString();
                        break;
                    case "InventoryFax":
                        result.InventoryFax = reader.ReadAsString();
                        break;
                    case "InventoryPhone":
                        result.InventoryPhone = reader.ReadAsString();
                        break;
                    case "InventoryPostalCode":
                        result.InventoryPostalCode = reader.ReadAsString();
                        break;
                    case "InventoryRegion":
                        result.InventoryRegion = reader.ReadAsString();
                        break;
                    case "InventorySubRegion":
                        result.InventorySubRegion = reader.ReadAsString();
                        break;
                    // IsClosed and IsCompleted stay nullable, so a missing or null flag remains
                    // distinct from false. IsDeleted below collapses null to false.
                    case "IsClosed":
                        result.IsClosed = reader.ReadAsBoolean();
                        break;
                    case "IsCompleted":
                        result.IsCompleted = reader.ReadAsBoolean();
                        break;
                    case "IsDeleted":
                        result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ItemPercent":
                        result.ItemPercent = reader.ReadAsDouble();
                        break;
                    case "JobId":
                        result.JobId = reader.ReadAsInt32();
                        break;
                    case "JobPhaseId":
                        result.JobPhaseId = reader.ReadAsInt32();
                        break;
                    case "LastIntegratedDateTime":
                        result.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case "ModifierId":
                        result.ModifierId = reader.ReadAsInt32();
                        break;
                    case "Notes":
                        result.Notes = reader.ReadAsString();
                        break;
                    case "OrderId":
                        result.OrderId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "OrderSegmentStatusId":
                        // A null OrderSegmentStatusId becomes 0, so a segment without a status id
                        // cannot afterwards be told apart from one pointing at id 0.
                        result.OrderSegmentStatusId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "PIPNumber":
                        result.PIPNumber = reader.ReadAsString();
                        break;
                    case "RepairItemId":
                        result.RepairItemId = reader.ReadAsInt32();
                        break;
                    case "ResourcePercent":
                        result.ResourcePercent = reader.ReadAsDouble();
                        break;
                    case "SACId":
                        result.SACId = reader.ReadAsInt32();
                        break;
                    case "SegmentAmount":
                        result.SegmentAmount = reader.ReadAsDouble();
                        break;
                    case "SegmentCallTypeId":
                        result.SegmentCallTypeId = reader.ReadAsInt32();
                        break;
                    case "SegmentClass":
                        result.SegmentClass = reader.ReadAsString();
                        break;
                    case "SegmentEstimatedCost":
                        result.SegmentEstimatedCost = reader.ReadAsDouble();
                        break;
                    case "SegmentNumber":
                        result.SegmentNumber = reader.ReadAsString();
                        break;
                    case "SegmentPercent":
                        // SegmentPercent is the one double on a segment read through
                        // GetValueOrDefault: "SegmentPercent": null becomes 0.0, while every other
                        // percentage and amount keeps null.
                        result.SegmentPercent = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "ServiceCenterDivisionId":
                        result.ServiceCenterDivisionId = reader.ReadAsInt32();
                        break;
                    case "ServiceTechAddress1":
                        result.ServiceTechAddress1 = reader.ReadAsString();
                        break;
                    case "ServiceTechAddress2":
                        result.ServiceTechAddress2 = reader.ReadAsString();
                        break;
                    case "ServiceTechAddress3":
                        result.ServiceTechAddress3 = reader.ReadAsString();
                        break;
                    case "ServiceTechAmount":
                        result.ServiceTechAmount = reader.ReadAsDouble();
                        break;
                    case "ServiceTechAttention":
                        result.ServiceTechAttention = reader.ReadAsString();
                        break;
                    case "ServiceTechBillingName":
                        result.ServiceTechBillingName = reader.ReadAsString();
                        break;
                    case "ServiceTechCity":
                        result.ServiceTechCity = reader.ReadAsString();
                        break;
                    case "ServiceTechClass":
                        result.ServiceTechClass = reader.ReadAsString();
                        break;
                    case "ServiceTechCountry":
                        result.ServiceTechCountry = reader.ReadAsString();
                        break;
                    case "ServiceTechCustomerId":
                        result.ServiceTechCustomerId = reader.ReadAsInt32();
                        break;
                    case "ServiceTechEmail":
                        result.ServiceTechEmail = reader.ReadAsString();
                        break;
                    case "ServiceTechExt":
                        result.ServiceTechExt = reader.ReadAsString();
                        break;
                    case "ServiceTechFax":
                        result.ServiceTechFax = reader.ReadAsString();
                        break;
                    case "ServiceTechPhone":
                        result.ServiceTechPhone = reader.ReadAsString();
                        break;
                    case "ServiceTechPostalCode":
                        result.ServiceTechPostalCode = reader.ReadAsString();
                        break;
                    case "ServiceTechRegion":
                        result.ServiceTechRegion = reader.ReadAsString();
                        break;
                    case "ServiceTechSubRegion":
                        result.ServiceTechSubRegion = reader.ReadAsString();
                        break;
                    // SortOrder is nullable on a segment, whereas OrderSegmentStatus forces its
                    // own SortOrder to 0 on null.
                    case "SortOrder":
                        result.SortOrder = reader.ReadAsInt32();
                        break;
                    case "SourceWarehouseId":
                        result.SourceWarehouseId = reader.ReadAsInt32();
                        break;
                    case "TaskAddress1":
                        result.TaskAddress1 = reader.ReadAsString();
                        break;
                    case "TaskAddress2":
                        result.TaskAddress2 = reader.ReadAsString();
                        break;
                    case "TaskAddress3":
                        result.TaskAddress3 = reader.ReadAsString();
                        break;
                    case "TaskAmount":
                        result.TaskAmount = reader.ReadAsDouble();
                        break;
                    case "TaskAttention":
                        result.TaskAttention = reader.ReadAsString();
                        break;
                    case "TaskBillingName":
                        result.TaskBillingName = reader.ReadAsString();
                        break;
                    case "TaskCity":
                        result.TaskCity = reader.ReadAsString();
                        break;
                    case "TaskClass":
                        result.TaskClass = reader.ReadAsString();
                        break;
                    case "TaskCountry":
                        result.TaskCountry = reader.ReadAsString();
                        break;
                    case "TaskCustomerId":
                        result.TaskCustomerId = reader.ReadAsInt32();
                        break;
                    case "TaskEmail":
                        result.TaskEmail = reader.ReadAsString();
                        break;
                    case "TaskExt":
                        result.TaskExt = reader.ReadAsString();
                        break;
                    case "TaskFax":
                        result.TaskFax = reader.ReadAsString();
                        break;
                    case "TaskPercent":
                        result.TaskPercent = reader.ReadAsDouble();
                        break;
                    case "TaskPhone":
                        result.TaskPhone = reader.ReadAsString();
                        break;
                    case "TaskPostalCode":
                        result.TaskPostalCode = reader.ReadAsString();
                        break;
                    case "TaskRegion":
                        result.TaskRegion = reader.ReadAsString();
                        break;
                    case "TaskSubRegion":
                        result.TaskSubRegion = reader.ReadAsString();
                        break;
                    case "TaxScheduleId":
                        result.TaxScheduleId = reader.ReadAsInt32();
                        break;
                    case "TechPercent":
                        result.TechPercent = reader.ReadAsDouble();
                        break;
                    case "TermsId":
                        result.TermsId = reader.ReadAsInt32();
                        break;
                    case "TotalCost":
                        result.TotalCost = reader.ReadAsDouble();
                        break;
                    case "TotalPrice":
                        result.TotalPrice = reader.ReadAsDouble();
                        break;
                    case "VistaSMCo":
                        result.VistaSMCo = reader.ReadAsByte();
                        break;
                    // Single related models use the same move-then-check-for-Null step as the note
                    // converter.
                    case "Component":
                        reader.Read();
                        result.Component = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Component>(reader));
                        break;
                    case "Customer":
                        reader.Read();
                        // Five properties — Customer, InspectionCustomer, InventoryCustomer,
                        // ServiceTechCustomer and TaskCustomer — are each deserialized as a
                        // Customer from their own JSON property, independently of the matching
                        // *CustomerId values read above.
                        result.Customer = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Customer>(reader));
                        break;
                    case "InspectionCustomer":
                        reader.Read();
                        result.InspectionCustomer = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Customer>(reader));
                        break;
                    case "InventoryCustomer":
                        reader.Read();
                        result.InventoryCustomer = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Customer>(reader));
                        break;
                    case "Job":
                        reader.Read();
                        result.Job = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Job>(reader));
                        break;
                    case "JobPhase":
                        reader.Read();
                        result.JobPhase = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<JobPhase>(reader));
                        break;
                    case "Modifier":
                        reader.Read();
                        result.Modifier = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Modifier>(reader));
                        break;
                    // Nested models are read through the serializer. If their JSON contains
                    // OrderSegment objects, this converter is entered again for each one, so
                    // recursion depth follows the nesting of the input.
                    case "Order":
                        reader.Read();
                        result.Order = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Order>(reader));
                        break;
                    case "OrderSegmentStatus":
                        reader.Read();
                        result.OrderSegmentStatus = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<OrderSegmentStatus>(reader));
                        break;
                    case "RepairItem":
                        reader.Read();
                        result.RepairItem = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<RepairItem>(reader));
                        break;
                    case "SegmentCallType":
                        reader.Read();
                        result.SegmentCallType = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<SegmentCallType>(reader));
                        break;
                    case "ServiceCenterDivision":
                        reader.Read();
                        result.ServiceCenterDivision = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<ServiceCenterDivision>(reader));
                        break;
                    case "ServiceTechCustomer":
                        reader.Read();
                        result.ServiceTechCustomer = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Customer>(reader));
                        break;
                    case "TaskCustomer":
                        reader.Read();
                        result.TaskCustomer = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Customer>(reader));
                        break;
                    case "Terms":
                        reader.Read();
                        result.Terms = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Terms>(reader));
                        break;
                    case "Warehouse":
                        reader.Read();
                        result.Warehouse = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Warehouse>(reader));
                        break;
                    // Child collections skip the Null check used for single references. After
                    // moving onto the value token, the whole array, or a null token, is handed to
                    // the serializer as a List of the element type.
                    case "OrderLine":
                        reader.Read();
                        // Each element of the list is read by whatever converter the serializer
                        // has for OrderLine, one element per nested object.
                        result.OrderLine = serializer.Deserialize<System.Collections.Generic.List<OrderLine>>(reader);
                        break;
                    case "OrderSegmentAppointment":
                        reader.Read();
                        // Appointments listed under a segment may themselves embed an
                        // OrderSegment, which brings the read back into this converter for that
                        // nested object.
                        result.OrderSegmentAppointment = serializer.Deserialize<System.Collections.Generic.List<OrderSegmentAppointment>>(reader);
                        break;
                    case "OrderSegmentAttachment":
                        reader.Read();
                        result.OrderSegmentAttachment = serializer.Deserialize<System.Collections.Generic.List<OrderSegmentAttachment>>(reader);
                        break;
                    case "OrderSegmentTask":
                        reader.Read();
                        result.OrderSegmentTask = serializer.Deserialize<System.Collections.Generic.List<OrderSegmentTask>>(reader);
                        break;
                    case "PartCausingFailure":
                        reader.Read();
                        result.PartCausingFailure = serializer.Deserialize<System.Collections.Generic.List<PartCausingFailure>>(reader);
                        break;
                    case "PurchaseOrderItem":
                        reader.Read();
                        result.PurchaseOrderItem = serializer.Deserialize<System.Collections.Generic.List<PurchaseOrderItem>>(reader);
                        break;
                    // Same fallback as the note converter: "UDF" names are stored as text, and
                    // every other unknown name is skipped whole.
                    default:
                        if (currentPropertyName.StartsWith("UDF"))
                        {
                            result.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skipping here keeps the reader aligned, so an unfamiliar nested
                            // object does not end the loop early.
                            reader.Skip();
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Exact type match only; a subclass of OrderSegment is not handled here.
        /// </summary>
        public override bool CanConvert(System.Type objectType)
        {
            return (objectType == typeof(OrderSegment));
        }

        /// <summary>
        /// Disables writing, as in the other converters.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Reads the record that links an order segment to an appointment: two ids forced to 0 on null,
    /// audit fields, and optionally the full Appointment and OrderSegment objects.
    /// </summary>
    public class OrderSegmentAppointment_JsonConverter : Newtonsoft.Json.JsonConverter
    {

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(OrderSegmentAppointment));
        }

        /// <summary>
        /// Same contract as the other ReadJson methods: a new instance per call, with null for any
        /// token that does not start an object.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if ((reader.TokenType != Newtonsoft.Json.JsonToken.StartObject))
            {
                return null;
            }
            OrderSegmentAppointment result = new OrderSegmentAppointment();
            string currentPropertyName = string.Empty;
            // Ends on EndObject, or when Read returns false at end of input.
            while ((reader.Read() && (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)))
            {
                string propName;
                currentPropertyName = propName = reader.Value.ToString();
                switch (propName)
                {
                    case "AppointmentId":
                        // AppointmentId and OrderSegmentId are not nullable here, so a null in
                        // either becomes 0.
                        result.AppointmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CreatedDateTime":
                        result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Id":
                        result.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        // A null IsDeleted becomes false.
                        result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "OrderSegmentId":
                        result.OrderSegmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Appointment":
                        reader.Read();
                        // The embedded Appointment is read by the serializer only when the value
                        // is not JSON null.
                        result.Appointment = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Appointment>(reader));
                        break;
                    case "OrderSegment":
                        reader.Read();
                        // An embedded OrderSegment goes back through the serializer. With
                        // OrderSegment_JsonConverter registered, that converter reads it,
                        // including its own child lists such as OrderSegmentAppointment.
                        result.OrderSegment = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<OrderSegment>(reader));
                        break;
                    default:
                        // "UDF"-prefixed names are kept as text, and anything else unknown is
                        // skipped so the loop stays aligned on property names.
                        if (currentPropertyName.StartsWith("UDF"))
                        {
                            result.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }
                        break;
                }
            }
            return result;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Exact type match only.
            return (objectType == typeof(OrderSegmentAppointment));
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Mirrors the appointment converter, with an Attachment in place of the Appointment and the
    /// same audit and deletion fields.
    /// </summary>
    public class OrderSegmentAttachment_JsonConverter : Newtonsoft.Json.JsonConverter
    {

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(OrderSegmentAttachment));
        }

        /// <summary>
        /// Returns null for a non-object token, otherwise a new OrderSegmentAttachment filled from
        /// the properties present.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if ((reader.TokenType != Newtonsoft.Json.JsonToken.StartObject))
            {
                return null;
            }
            OrderSegmentAttachment result = new OrderSegmentAttachment();
            string currentPropertyName = string.Empty;
            while ((reader.Read() && (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)))
            {
                string propName;
                currentPropertyName = propName = reader.Value.ToString();
                switch (propName)
                {
                    case "AttachmentId":
                        // A null AttachmentId becomes 0 here, unlike OrderNote, where the same
                        // name stays a nullable int.
                        result.AttachmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CreatedDateTime":
                        result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Id":
                        result.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "OrderSegmentId":
                        // A null OrderSegmentId likewise becomes 0.
                        result.OrderSegmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Attachment":
                        reader.Read();
                        // The related Attachment is deserialized only when the token after the
                        // name is not Null.
                        result.Attachment = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<Attachment>(reader));
                        break;
                    case "OrderSegment":
                        reader.Read();
                        // A nested OrderSegment is handed to the serializer and so may be read by
                        // OrderSegment_JsonConverter if that is registered.
                        result.OrderSegment = ((reader.TokenType == Newtonsoft.Json.JsonToken.Null) ? null : serializer.Deserialize<OrderSegment>(reader));
                        break;
                    default:
                        // Same user-defined capture as the other converters; a repeated "UDF" key
                        // keeps its last value.
                        if (currentPropertyName.StartsWith("UDF"))
                        {
                            result.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }
                        break;
                }
            }
            return result;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Exact type match only.
            return (objectType == typeof(OrderSegmentAttachment));
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Reads a segment status definition: its code and display text, flags, and sort position. It
    /// also reads three lists — two of OrderSegmentStatusProgression and one of OrderSegment.
    /// </summary>
    public class OrderSegmentStatus_JsonConverter : Newtonsoft.Json.JsonConverter
    {

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(OrderSegmentStatus));
        }

        /// <summary>
        /// Builds a new OrderSegmentStatus per call; a JSON null or any other non-object token
        /// yields null.
        /// </summary>
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if ((reader.TokenType != Newtonsoft.Json.JsonToken.StartObject))
            {
                return null;
            }
            OrderSegmentStatus result = new OrderSegmentStatus();
            string currentPropertyName = string.Empty;
            // Reads names until EndObject or end of input.
            while ((reader.Read() && (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)))
            {
                string propName;
                currentPropertyName = propName = reader.Value.ToString();
                switch (propName)
                {
                    case "CodeNumber":
                        // The code, color, comments and value text fields keep null when the JSON
                        // has null.
                        result.CodeNumber = reader.ReadAsString();
                        break;
                    case "Color":
                        result.Color = reader.ReadAsString();
                        break;
                    case "Comments":
                        result.Comments = reader.ReadAsString();
                        break;
                    case "CreatedDateTime":
                        result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Id":
                        result.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    // IsClosedStatus, IsCompletedStatus, IsOnHoldStatus, ShowOnMobile and
                    // IsDeleted all collapse null to false; TechCanSelect below is the one flag
                    // that keeps null.
                    case "IsClosedStatus":
                        result.IsClosedStatus = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsCompletedStatus":
                        result.IsCompletedStatus = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsOnHoldStatus":
                        result.IsOnHoldStatus = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ShowOnMobile":
                        result.ShowOnMobile = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "SortOrder":
                        // A null SortOrder becomes 0, so statuses without an explicit order sort
                        // alongside any status given 0.
                        result.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "TechCanSelect":
                        // Nullable, so a status with TechCanSelect absent or null is
                        // distinguishable from one with an explicit false.
                        result.TechCanSelect = reader.ReadAsBoolean();
                        break;
                    case "Value":
                        result.Value = reader.ReadAsString();
                        break;
                    // NextOrderSegmentStatusProgression and OrderSegmentStatusProgression are both
                    // lists of OrderSegmentStatusProgression, each read from its own property.
                    // Each is handed to the serializer whole, without the Null check used for
                    // single references.
                    case "NextOrderSegmentStatusProgression":
                        reader.Read();
                        result.NextOrderSegmentStatusProgression = serializer.Deserialize<System.Collections.Generic.List<OrderSegmentStatusProgression>>(reader);
                        break;
                    case "OrderSegment":
                        reader.Read();
                        // A status may carry a list of OrderSegment objects, each read by whatever
                        // converter the serializer has for OrderSegment. If those segments embed a
                        // status again, reading continues to the depth of the JSON.
                        result.OrderSegment = serializer.Deserialize<System.Collections.Generic.List<OrderSegment>>(reader);
                        break;
                    case "OrderSegmentStatusProgression":
                        reader.Read();
                        result.OrderSegmentStatusProgression = serializer.Deserialize<System.Collections.Generic.List<OrderSegmentStatusProgression>>(reader);
                        break;
                    default:
                        // "UDF" names are stored as text; other unknown names are skipped with
                        // their whole value.
                        if (currentPropertyName.StartsWith("UDF"))
                        {
                            result.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }
                        break;
                }
            }
            // Returns the status with only the properties present in the JSON assigned.
            return result;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Exact type match only.
            return (objectType == typeof(OrderSegmentStatus));
        }

        public override bool CanWrite
        {
            // Disables writing for OrderSegmentStatus, so serialization uses the serializer's
            // default handling.
            get
            {
                return false;
            }
        }
    }
}
