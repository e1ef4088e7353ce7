/*
 * Turns JSON objects into the Task, TaskType, TaxCode, TechEventType, TechLocation,
 * TechLocationHistory and Terms models, one JsonConverter per type, by walking each object's
 * properties token by token instead of through reflection. Each ReadJson builds a new instance and
 * matches every property name against a fixed list. A scalar is read with the matching ReadAs
 * call, and nested objects and lists are handed back to the JsonSerializer. Names starting with
 * "UDF" go into the model's UserDefinedValuesFromServer dictionary as strings, and any other
 * unknown property is skipped. Every converter reports CanWrite as false, so Json.NET writes these
 * types with its default serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Autofac;
using Pelravel.MobileServices;

using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    /// <summary>
    /// Reads a Task, including its six single related objects and three related lists, from the
    /// current JSON object.
    /// </summary>
    public class Task_JsonConverter : JsonConverter
    {
		/// <summary>
		/// Hands the value back to the serializer with Task as the declared type. Because CanWrite
		/// is false, the serializer does not call this method when writing a Task.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.Task));
		}

        /// <summary>
        /// Returns a new Task and never fills existingValue. On return the reader is left on the
        /// object's EndObject token, which is where Json.NET expects a converter to stop.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			// Only a StartObject token begins a read. For any other current token, a JSON null
			// included, the method returns null and reads nothing.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			// Properties that are missing from the JSON keep whatever the Task constructor gives
			// them.
			var ret = new Task();
			var propertyName = string.Empty;
			// Each pass starts on a property name, and every case below must consume exactly that
			// property's value. The next Read then lands on the next name or on EndObject, which
			// ends the loop. A case that read too little or too much would end the object early or
			// run on into the parent's tokens.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				// The name is kept in propertyName so the default branch can test its prefix.
				// Matching is exact and case-sensitive, so "cost" would fall through to Skip.
				switch (propertyName = reader.Value.ToString())
				{
                    // Non-nullable members use "?? default", so a JSON null becomes the type's
                    // zero. For example, "Cost": null gives 0.0, and "Cost": 12 gives 12.0.
                    case "Cost":
						ret.Cost = reader.ReadAsDouble() ?? default(double);
						break;
					case "CreatedDateTime":
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "DefaultChecklistInspectionId":
						// Nullable members take the reader's int? directly, so a JSON null stays
						// null rather than becoming 0.
						ret.DefaultChecklistInspectionId = reader.ReadAsInt32();
						break;
					case "Description":
						ret.Description = reader.ReadAsString();
						break;
					case "EmployeeId":
						ret.EmployeeId = reader.ReadAsInt32();
						break;
					case "ExternalId":
						ret.ExternalId = reader.ReadAsString();
						break;
					case "ExternalNumber":
						ret.ExternalNumber = reader.ReadAsString();
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsChecklistInspectionRequired":
						ret.IsChecklistInspectionRequired = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "LastIntegratedDateTime":
						ret.LastIntegratedDateTime = reader.ReadAsDateTime();
						break;
					case "Notes":
						ret.Notes = reader.ReadAsString();
						break;
					case "OvertimeFactor":
						ret.OvertimeFactor = reader.ReadAsDouble();
						break;
					case "OvertimeUnitCost":
						ret.OvertimeUnitCost = reader.ReadAsDouble() ?? default(double);
						break;
					case "PayCommission":
						ret.PayCommission = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "POLeadTime":
						// ReadAsShort is not a member of Json.NET's JsonReader, so it is an
						// extension method. Like the built-in ReadAs calls, it has to advance past
						// exactly one value token.
						ret.POLeadTime = reader.ReadAsShort();
						break;
					case "PORequired":
						ret.PORequired = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "SACId":
						ret.SACId = reader.ReadAsInt32() ?? default(int);
						break;
					case "SMCostTypeId":
						ret.SMCostTypeId = reader.ReadAsInt32();
						break;
					case "SourceWarehouseId":
						ret.SourceWarehouseId = reader.ReadAsInt32() ?? default(int);
						break;
					case "SpecialTimeFactor":
						ret.SpecialTimeFactor = reader.ReadAsDouble();
						break;
					case "SpecialTimeUnitCost":
						ret.SpecialTimeUnitCost = reader.ReadAsDouble() ?? default(double);
						break;
					case "StandardHours":
						ret.StandardHours = reader.ReadAsDouble() ?? default(double);
						break;
					case "TaskNumber":
						ret.TaskNumber = reader.ReadAsString();
						break;
					case "TaskRateBasis":
						ret.TaskRateBasis = reader.ReadAsString();
						break;
					case "TaskRateOvertime":
						ret.TaskRateOvertime = reader.ReadAsDouble() ?? default(double);
						break;
					case "TaskRateSpecial":
						ret.TaskRateSpecial = reader.ReadAsDouble() ?? default(double);
						break;
					case "TaskRateStandard":
						ret.TaskRateStandard = reader.ReadAsDouble() ?? default(double);
						break;
					case "TaskTypeId":
						ret.TaskTypeId = reader.ReadAsInt32();
						break;
					case "Taxable":
						ret.Taxable = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "VendorId":
						ret.VendorId = reader.ReadAsInt32();
						break;
					case "VistaSMCo":
						// ReadAsByte is also an extension method, and its result is assigned
						// without a fallback.
						ret.VistaSMCo = reader.ReadAsByte();
						break;
					// Read moves onto the value's first token because serializer.Deserialize
					// starts from the current token. A JSON null is turned into a null reference
					// without calling the serializer.
					case "DefaultChecklistInspection":
						reader.Read();
						// Deserialize leaves the reader on the nested object's EndObject, so the
						// loop's next Read moves on to the following property.
						ret.DefaultChecklistInspection = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Inspection)null : serializer.Deserialize<Common.Models.Generated.Inspection>(reader);
						break;
					case "Employee":
						reader.Read();
						ret.Employee = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Employee)null : serializer.Deserialize<Common.Models.Generated.Employee>(reader);
						break;
					case "SMCostType":
						reader.Read();
						ret.SMCostType = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.SMCostType)null : serializer.Deserialize<Common.Models.Generated.SMCostType>(reader);
						break;
					case "SourceWarehouse":
						reader.Read();
						ret.SourceWarehouse = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Warehouse)null : serializer.Deserialize<Common.Models.Generated.Warehouse>(reader);
						break;
					case "TaskType":
						reader.Read();
						ret.TaskType = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.TaskType)null : serializer.Deserialize<Common.Models.Generated.TaskType>(reader);
						break;
					case "Vendor":
						reader.Read();
						ret.Vendor = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Vendor)null : serializer.Deserialize<Common.Models.Generated.Vendor>(reader);
						break;
					// List members have no null check. A JSON null comes back from Deserialize as
					// a null list, not an empty one.
					case "Appointment":
						reader.Read();
						ret.Appointment = serializer.Deserialize<List<Common.Models.Generated.Appointment>>(reader);
						break;
					case "AppointmentTravelLog":
						reader.Read();
						ret.AppointmentTravelLog = serializer.Deserialize<List<Common.Models.Generated.AppointmentTravelLog>>(reader);
						break;
					case "Reason":
						reader.Read();
						ret.Reason = serializer.Deserialize<List<Common.Models.Generated.Reason>>(reader);
						break;
					default:
						// A name with the "UDF" prefix is stored under its full name, and the
						// value is read as a string, so "UDF1": 42 is stored as "42". If a key
						// repeats, the last value overwrites the earlier one. Any other unknown
						// name is skipped together with its whole value, nested objects and arrays
						// included, so the loop stays aligned.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			// Fields whose names appeared twice in the JSON hold the last value read.
			return ret;
        }

        /// <summary>
        /// The match is exact, so types derived from Task are not picked up by this converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
			return objectType == typeof(Common.Models.Generated.Task);
        }

        /// <summary>
        /// Returning false makes the serializer use its normal output for Task, so only reading is
        /// customised.
        /// </summary>
        public override bool CanWrite { get { return false; } }
    }

    /// <summary>
    /// Reads a TaskType, a flat model with no nested objects or lists.
    /// </summary>
    public class TaskType_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.TaskType));
		}

        /// <summary>
        /// Uses the same loop as the Task reader: one property per pass, and each case consumes
        /// only its own value.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			// Returns null for any token that is not StartObject, so a JSON null yields a null
			// TaskType.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			var ret = new TaskType();
			var propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch (propertyName = reader.Value.ToString())
				{
                    case "CodeNumber":
						ret.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						ret.Comments = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						// A JSON null here becomes DateTime.MinValue, the default of DateTime,
						// rather than leaving the field empty.
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "SortOrder":
						// SortOrder falls back to 0 when the JSON holds null.
						ret.SortOrder = reader.ReadAsInt32() ?? default(int);
						break;
					case "Value":
						ret.Value = reader.ReadAsString();
						break;
					default:
						// This branch routes UDF-prefixed names into UserDefinedValuesFromServer
						// and skips anything else.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			return ret;
        }

        public override bool CanConvert(Type objectType)
        {
			// Only the exact TaskType type is claimed.
			return objectType == typeof(Common.Models.Generated.TaskType);
        }

        public override bool CanWrite { get { return false; } }
    }

    /// <summary>
    /// Reads a TaxCode, whose period-to-date and year-to-date totals are all non-nullable doubles.
    /// </summary>
    public class TaxCode_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.TaxCode));
		}

        /// <summary>
        /// Builds a new TaxCode and ignores existingValue.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			var ret = new TaxCode();
			var propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch (propertyName = reader.Value.ToString())
				{
                    case "CreatedDateTime":
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "DateTimeOfLastSale":
						// DateTimeOfLastSale is nullable and keeps a JSON null as null, unlike
						// CreatedDateTime above it.
						ret.DateTimeOfLastSale = reader.ReadAsDateTime();
						break;
					case "Description":
						ret.Description = reader.ReadAsString();
						break;
					case "ExternalId":
						ret.ExternalId = reader.ReadAsString();
						break;
					case "ExternalNumber":
						ret.ExternalNumber = reader.ReadAsString();
						break;
					case "GLAccountId":
						ret.GLAccountId = reader.ReadAsInt32() ?? default(int);
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "LastIntegratedDateTime":
						ret.LastIntegratedDateTime = reader.ReadAsDateTime();
						break;
					case "Notes":
						ret.Notes = reader.ReadAsString();
						break;
					case "PTD_ExemptSales":
						// Each PTD_ and YTD_ total falls back to 0.0 on null. A JSON integer is
						// widened by ReadAsDouble, so "PTD_Sales": 5 becomes 5.0.
						ret.PTD_ExemptSales = reader.ReadAsDouble() ?? default(double);
						break;
					case "PTD_Freight":
						ret.PTD_Freight = reader.ReadAsDouble() ?? default(double);
						break;
					case "PTD_Misc":
						ret.PTD_Misc = reader.ReadAsDouble() ?? default(double);
						break;
					case "PTD_Sales":
						ret.PTD_Sales = reader.ReadAsDouble() ?? default(double);
						break;
					case "PTD_Taxes":
						ret.PTD_Taxes = reader.ReadAsDouble() ?? default(double);
						break;
					case "State":
						ret.State = reader.ReadAsString();
						break;
					case "Taxable":
						ret.Taxable = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "TaxCodeNumber":
						ret.TaxCodeNumber = reader.ReadAsString();
						break;
					case "TaxFreight":
						ret.TaxFreight = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "TaxMethodId":
						ret.TaxMethodId = reader.ReadAsInt32() ?? default(int);
						break;
					case "TaxMisc":
						ret.TaxMisc = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "TaxPercent":
						// TaxPercent is stored exactly as sent. "TaxPercent": 7.5 stays 7.5, and
						// no division by 100 happens here.
						ret.TaxPercent = reader.ReadAsDouble() ?? default(double);
						break;
					case "YTD_ExemptSales":
						ret.YTD_ExemptSales = reader.ReadAsDouble() ?? default(double);
						break;
					case "YTD_Freight":
						ret.YTD_Freight = reader.ReadAsDouble() ?? default(double);
						break;
					case "YTD_Misc":
						ret.YTD_Misc = reader.ReadAsDouble() ?? default(double);
						break;
					case "YTD_Sales":
						ret.YTD_Sales = reader.ReadAsDouble() ?? default(double);
						break;
					case "YTD_Taxes":
						ret.YTD_Taxes = reader.ReadAsDouble() ?? default(double);
						break;
					default:
						// Unrecognised TaxCode fields without the UDF prefix are skipped rather
						// than causing an error.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			return ret;
        }

        public override bool CanConvert(Type objectType)
        {
			// Only the exact TaxCode type is claimed.
			return objectType == typeof(Common.Models.Generated.TaxCode);
        }

        public override bool CanWrite { get { return false; } }
    }

    /// <summary>
    /// Reads a TechEventType along with its two related lists, TechLocation and
    /// TechLocationHistory.
    /// </summary>
    public class TechEventType_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.TechEventType));
		}

        /// <summary>
        /// Returns a new TechEventType, or null when the current token is not an object.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			var ret = new TechEventType();
			var propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch (propertyName = reader.Value.ToString())
				{
                    case "CodeNumber":
						ret.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						ret.Comments = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "SortOrder":
						ret.SortOrder = reader.ReadAsInt32() ?? default(int);
						break;
					case "Value":
						ret.Value = reader.ReadAsString();
						break;
					// Read steps onto the array's StartArray before the serializer reads the whole
					// list. A JSON null instead yields a null list.
					case "TechLocation":
						reader.Read();
						// Each list element is deserialized through the serializer, so its
						// conversion depends on the serializer's settings, not on this method.
						ret.TechLocation = serializer.Deserialize<List<Common.Models.Generated.TechLocation>>(reader);
						break;
					case "TechLocationHistory":
						reader.Read();
						ret.TechLocationHistory = serializer.Deserialize<List<Common.Models.Generated.TechLocationHistory>>(reader);
						break;
					default:
						// Keeps the same fallback for unknown names: UDF-prefixed values are
						// stored as strings, and everything else is skipped.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			return ret;
        }

        public override bool CanConvert(Type objectType)
        {
			// Only the exact TechEventType type is claimed.
			return objectType == typeof(Common.Models.Generated.TechEventType);
        }

        public override bool CanWrite { get { return false; } }
    }

    /// <summary>
    /// Reads a TechLocation, whose optional references (appointment, order, event, event type) are
    /// nullable ids alongside their related objects.
    /// </summary>
    public class TechLocation_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.TechLocation));
		}

        /// <summary>
        /// Uses the same property-by-property loop and returns the new TechLocation once EndObject
        /// is reached.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			var ret = new TechLocation();
			var propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch (propertyName = reader.Value.ToString())
				{
                    case "Address1":
						ret.Address1 = reader.ReadAsString();
						break;
					case "Address2":
						ret.Address2 = reader.ReadAsString();
						break;
					case "Address3":
						ret.Address3 = reader.ReadAsString();
						break;
					case "AppointmentId":
						// AppointmentId stays null on a JSON null. Only CreatedUserId, Id,
						// IsDeleted and ServiceTechId fall back to zero or false.
						ret.AppointmentId = reader.ReadAsInt32();
						break;
					case "City":
						ret.City = reader.ReadAsString();
						break;
					case "Country":
						ret.Country = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "EventId":
						ret.EventId = reader.ReadAsInt32();
						break;
					case "EventValue":
						ret.EventValue = reader.ReadAsString();
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					// Latitude and Longitude are nullable, so a missing or null coordinate stays
					// null instead of reading as 0.0.
					case "Latitude":
						ret.Latitude = reader.ReadAsDouble();
						break;
					case "Longitude":
						ret.Longitude = reader.ReadAsDouble();
						break;
					case "MobileCreatedDateTime":
						// The mobile timestamps keep a JSON null as null, while CreatedDateTime
						// turns it into DateTime.MinValue.
						ret.MobileCreatedDateTime = reader.ReadAsDateTime();
						break;
					case "MobileUpdatedDateTime":
						ret.MobileUpdatedDateTime = reader.ReadAsDateTime();
						break;
					case "OrderId":
						ret.OrderId = reader.ReadAsInt32();
						break;
					case "PostalCo":
						ret.PostalCo = reader.ReadAsString();
						break;
					case "Region":
						ret.Region = reader.ReadAsString();
						break;
					case "ServiceTechId":
						// ServiceTechId is required here: a JSON null becomes 0.
						ret.ServiceTechId = reader.ReadAsInt32() ?? default(int);
						break;
					case "SubRegion":
						ret.SubRegion = reader.ReadAsString();
						break;
					case "TechEventTypeId":
						ret.TechEventTypeId = reader.ReadAsInt32();
						break;
					// Each related object checks for a JSON null before calling the serializer,
					// and otherwise lets the serializer read through to its EndObject.
					case "Appointment":
						reader.Read();
						ret.Appointment = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Appointment)null : serializer.Deserialize<Common.Models.Generated.Appointment>(reader);
						break;
					case "Order":
						reader.Read();
						ret.Order = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Order)null : serializer.Deserialize<Common.Models.Generated.Order>(reader);
						break;
					case "ServiceTech":
						reader.Read();
						ret.ServiceTech = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.ServiceTech)null : serializer.Deserialize<Common.Models.Generated.ServiceTech>(reader);
						break;
					case "TechEventType":
						reader.Read();
						ret.TechEventType = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.TechEventType)null : serializer.Deserialize<Common.Models.Generated.TechEventType>(reader);
						break;
					default:
						// Unrecognised TechLocation properties without the UDF prefix are skipped.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			return ret;
        }

        public override bool CanConvert(Type objectType)
        {
			// Only the exact TechLocation type is claimed.
			return objectType == typeof(Common.Models.Generated.TechLocation);
        }

        public override bool CanWrite { get { return false; } }
    }

    /// <summary>
    /// Reads a TechLocationHistory. Its scalar fields and related objects are handled the same way
    /// as TechLocation's, and it adds two payment lists.
    /// </summary>
    public class TechLocationHistory_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.TechLocationHistory));
		}

        /// <summary>
        /// Returns null unless positioned on StartObject. Otherwise it returns a new
        /// TechLocationHistory.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			var ret = new TechLocationHistory();
			var propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch (propertyName = reader.Value.ToString())
				{
                    case "Address1":
						ret.Address1 = reader.ReadAsString();
						break;
					case "Address2":
						ret.Address2 = reader.ReadAsString();
						break;
					case "Address3":
						ret.Address3 = reader.ReadAsString();
						break;
					case "AppointmentId":
						ret.AppointmentId = reader.ReadAsInt32();
						break;
					case "City":
						ret.City = reader.ReadAsString();
						break;
					case "Country":
						ret.Country = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						// A null CreatedDateTime becomes DateTime.MinValue.
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "EventId":
						ret.EventId = reader.ReadAsInt32();
						break;
					case "EventValue":
						ret.EventValue = reader.ReadAsString();
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "Latitude":
						// A null coordinate is kept as null.
						ret.Latitude = reader.ReadAsDouble();
						break;
					case "Longitude":
						ret.Longitude = reader.ReadAsDouble();
						break;
					case "MobileCreatedDateTime":
						ret.MobileCreatedDateTime = reader.ReadAsDateTime();
						break;
					case "MobileUpdatedDateTime":
						ret.MobileUpdatedDateTime = reader.ReadAsDateTime();
						break;
					case "OrderId":
						ret.OrderId = reader.ReadAsInt32();
						break;
					case "PostalCo":
						ret.PostalCo = reader.ReadAsString();
						break;
					case "Region":
						ret.Region = reader.ReadAsString();
						break;
					case "ServiceTechId":
						ret.ServiceTechId = reader.ReadAsInt32() ?? default(int);
						break;
					case "SubRegion":
						ret.SubRegion = reader.ReadAsString();
						break;
					case "TechEventTypeId":
						ret.TechEventTypeId = reader.ReadAsInt32();
						break;
					case "Appointment":
						reader.Read();
						ret.Appointment = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Appointment)null : serializer.Deserialize<Common.Models.Generated.Appointment>(reader);
						break;
					case "Order":
						reader.Read();
						ret.Order = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.Order)null : serializer.Deserialize<Common.Models.Generated.Order>(reader);
						break;
					case "ServiceTech":
						reader.Read();
						ret.ServiceTech = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.ServiceTech)null : serializer.Deserialize<Common.Models.Generated.ServiceTech>(reader);
						break;
					case "TechEventType":
						reader.Read();
						ret.TechEventType = reader.TokenType == JsonToken.Null ? (Common.Models.Generated.TechEventType)null : serializer.Deserialize<Common.Models.Generated.TechEventType>(reader);
						break;
					// PostPayments and PrePayments are both read as List<Payment>. Each one is
					// independent, and a JSON null yields a null list.
					case "PostPayments":
						reader.Read();
						ret.PostPayments = serializer.Deserialize<List<Common.Models.Generated.Payment>>(reader);
						break;
					case "PrePayments":
						reader.Read();
						ret.PrePayments = serializer.Deserialize<List<Common.Models.Generated.Payment>>(reader);
						break;
					default:
						// UDF-prefixed values are stored as strings, and other unknown names are
						// skipped with their values.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			return ret;
        }

        public override bool CanConvert(Type objectType)
        {
			// Only the exact TechLocationHistory type is claimed.
			return objectType == typeof(Common.Models.Generated.TechLocationHistory);
        }

        public override bool CanWrite { get { return false; } }
    }

    /// <summary>
    /// Reads Terms, whose day counts use the narrower byte and short readers.
    /// </summary>
    public class Terms_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Common.Models.Generated.Terms));
		}

        /// <summary>
        /// Builds a new Terms and ignores existingValue.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			
			var ret = new Terms();
			var propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch (propertyName = reader.Value.ToString())
				{
                    case "CodeNumber":
						ret.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						ret.Comments = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						ret.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
						break;
					case "CreatedUserId":
						ret.CreatedUserId = reader.ReadAsInt32() ?? default(int);
						break;
					case "DayOfMonth":
						// DayOfMonth is assigned straight from the byte reader with no fallback.
						ret.DayOfMonth = reader.ReadAsByte();
						break;
					case "DiscountDays":
						// DiscountDays is assigned as returned. DueDays below adds "??
						// default(short)", so a JSON null gives 0 days there.
						ret.DiscountDays = reader.ReadAsShort();
						break;
					case "DiscountPercent":
						// DiscountPercent is nullable, so a null discount stays null rather than
						// 0.0.
						ret.DiscountPercent = reader.ReadAsDouble();
						break;
					case "DueDays":
						ret.DueDays = reader.ReadAsShort() ?? default(short);
						break;
					case "ExternalId":
						ret.ExternalId = reader.ReadAsString();
						break;
					case "ExternalNumber":
						ret.ExternalNumber = reader.ReadAsString();
						break;
					case "Id":
						ret.Id = reader.ReadAsInt32() ?? default(int);
						break;
					case "IsDeleted":
						ret.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
						break;
					case "LastIntegratedDateTime":
						ret.LastIntegratedDateTime = reader.ReadAsDateTime();
						break;
					case "SortOrder":
						// SortOrder falls back to 0 on a JSON null.
						ret.SortOrder = reader.ReadAsInt32() ?? default(int);
						break;
					case "Value":
						ret.Value = reader.ReadAsString();
						break;
					default:
						// UDF-prefixed names go to UserDefinedValuesFromServer, and all other
						// unknown names are skipped.
						if (propertyName.StartsWith("UDF"))
							ret.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}
			return ret;
        }

        public override bool CanConvert(Type objectType)
        {
			// Only the exact Terms type is claimed.
			return objectType == typeof(Common.Models.Generated.Terms);
        }

        /// <summary>
        /// Writing Terms uses the serializer's default output.
        /// </summary>
        public override bool CanWrite { get { return false; } }
    }
}
