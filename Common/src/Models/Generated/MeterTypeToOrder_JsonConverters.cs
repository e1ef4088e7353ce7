/*
 * Json.NET converters that turn server JSON into five model types: MeterType, Modifier, NoteType,
 * Options and Order. Each ReadJson walks one JSON object a property at a time, matching each
 * property name against a fixed list. Known scalars are read straight into the new model. Nested
 * objects and lists are handed back to the serializer, so any converters registered for those
 * types run too. Keys starting with "UDF" are collected as text into UserDefinedValuesFromServer,
 * and every other key is skipped. Every converter reports CanWrite as false, so writing these
 * types goes through the serializer's default handling, not through these WriteJson bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

using Common.Models;
using Common.Extensions;
using Common.Services;



using Microsoft.Extensions.Caching.Memory;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;


using Xamarin.Forms;

namespace Common.Models.Generated
{ 
	/// <summary>
	/// Reads a MeterType from a JSON object. Its scalar fields, its default unit of measure and its
	/// list of default equipment meters are filled from the matching properties.
	/// </summary>
	public class MeterType_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Serializes the value as a MeterType through the serializer passed in. Json.NET does not
		/// call this while CanWrite below returns false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(MeterType));
		}

		/// <summary>
		/// Expects the reader to sit on the token that opens the value. On return the reader sits
		/// on the object's closing token, which is where Json.NET resumes after a converter.
		/// existingValue is ignored: every call builds a fresh MeterType.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null, a primitive or an array yields null instead of a MeterType, and nothing
			// is consumed beyond the current token.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			// Properties absent from the JSON keep whatever the parameterless constructor gives
			// them.
			var item = new MeterType();
			// Holds the current property name so the default branch can test and store it after
			// the switch.
			var itemKey = string.Empty;
			while (reader.Read())
			{
				// Each pass must start on a PropertyName because every case consumes its whole
				// value. The first other token is the object's EndObject, which ends the loop.
				if (reader.TokenType != JsonToken.PropertyName)
				{
					break;
				}

				// Must be read here, before a ReadAs call moves the reader off the property name
				// onto its value.
				var tempKey = itemKey = reader.Value.ToString();
				// A string switch compares exactly and is case-sensitive, so "id" or "ID" falls
				// through to the default branch and is skipped.
				switch(tempKey)
				{
					case "CodeNumber":
						item.CodeNumber = reader.ReadAsString();
						continue;
					case "Comments":
						item.Comments = reader.ReadAsString();
						continue;
					case "CreatedDateTime":
						// GetValueOrDefault turns a JSON null or missing date into
						// default(DateTime), 0001-01-01 00:00:00, not null. For example,
						// "CreatedDateTime": null leaves CreatedDateTime at DateTime.MinValue.
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "CreatedUserId":
						// A JSON null becomes 0 here, so a null id cannot be told apart from a
						// real 0 after reading.
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "DefaultUnitOfMeasureId":
						item.DefaultUnitOfMeasureId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "Location":
						// Location is kept nullable, unlike IsDeleted above, so a JSON null stays
						// null instead of becoming false.
						item.Location = reader.ReadAsBoolean();
						continue;
					case "SortOrder":
						item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Value":
						item.Value = reader.ReadAsString();
						continue;
					case "DefaultUnitOfMeasure":
						// Moves from the property name onto its value, because Deserialize reads
						// from the current token rather than the next one.
						reader.Read();
						// A null token gives a null reference without calling the serializer.
						// Otherwise Deserialize consumes the whole nested object and leaves the
						// reader on its closing brace, ready for the loop's next Read.
						item.DefaultUnitOfMeasure = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.UnitOfMeasure>(reader);
						continue;
					case "DefaultEquipmentMeter":
						// Steps onto the array's opening token so Deserialize starts at the value.
						reader.Read();
						// Unlike single nested objects, the list value goes to the serializer
						// without a null test.
						item.DefaultEquipmentMeter = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.DefaultEquipmentMeter>>(reader);
						continue;
					default:
				                // Any name with the "UDF" prefix lands here. StartsWith(string)
				                // compares with the current culture and is case-sensitive, so
				                // "udf1" is skipped.
				                if (itemKey.StartsWith("UDF"))
				                {
				                    // ReadAsString advances onto the value and returns it as text,
				                    // so "UDF3": 12 is stored as "12". Each key is set through the
				                    // indexer, so a repeated UDF key is assigned again instead of
				                    // added twice.
				                    item.UserDefinedValuesFromServer[itemKey] = reader.ReadAsString();
				                }
				                else
				                {
				                    // Called while on the property name, Skip moves past its
				                    // value. A nested object or array under an unknown key is
				                    // consumed whole, so the loop's next Read lands on the
				                    // following property.
				                    reader.Skip();
				                }
				                continue;
				}
			}

			// Reached when the loop hits the EndObject token, or when the reader has no more
			// tokens.
			return item;
		}

		/// <summary>
		/// Matches only the exact MeterType type. A subclass of MeterType is not handled by this
		/// converter.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(MeterType);
		}

        #pragma warning disable CS0162

		/// <summary>
		/// False tells Json.NET to write MeterType values with its default contract, so this
		/// converter only affects reading.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
        #pragma warning restore CS0162
	}

	/// <summary>
	/// Reads a Modifier from a JSON object using the same single-pass property loop as the
	/// MeterType converter. It has only scalar fields and UDF values, with no nested objects or
	/// lists.
	/// </summary>
	public class Modifier_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Json.NET does not call this while CanWrite returns false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Modifier));
		}

		/// <summary>
		/// Returns null unless the reader is on a StartObject. Otherwise it returns a new Modifier,
		/// ignores existingValue, and leaves the reader on the object's EndObject.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			var item = new Modifier();
			var itemKey = string.Empty;
			while (reader.Read())
			{
				// Ends the loop at the object's closing token. Every case below consumes its value
				// completely, so each new pass starts on a property name.
				if (reader.TokenType != JsonToken.PropertyName)
				{
					break;
				}

				var tempKey = itemKey = reader.Value.ToString();
				switch(tempKey)
				{
					case "CodeNumber":
						item.CodeNumber = reader.ReadAsString();
						continue;
					case "Comments":
						item.Comments = reader.ReadAsString();
						continue;
					case "CreatedDateTime":
						// A null or missing date becomes DateTime.MinValue, not null.
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "SortOrder":
						item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Value":
						item.Value = reader.ReadAsString();
						continue;
					case "VistaSMCo":
						// VistaSMCo is assigned the ReadAsByte result as it is, without
						// GetValueOrDefault.
						item.VistaSMCo = reader.ReadAsByte();
						continue;
					default:
				                // Same catch-all as the other converters: UDF-prefixed names are
				                // kept as text, and all other unknown names are skipped with their
				                // values.
				                if (itemKey.StartsWith("UDF"))
				                {
				                    item.UserDefinedValuesFromServer[itemKey] = reader.ReadAsString();
				                }
				                else
				                {
				                    reader.Skip();
				                }
				                continue;
				}
			}

			return item;
		}

		/// <summary>
		/// An exact type test, so only Modifier itself is converted.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Modifier);
		}

        #pragma warning disable CS0162

		/// <summary>
		/// Reading only. Writing a Modifier uses the serializer's default handling.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
        #pragma warning restore CS0162
	}

	/// <summary>
	/// Reads a NoteType from a JSON object. It fills scalar flags and text, the OrderTemplateNote
	/// list, and UDF values, and ignores unknown keys.
	/// </summary>
	public class NoteType_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Json.NET does not call this while CanWrite returns false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(NoteType));
		}

		/// <summary>
		/// Returns null for a non-object token. Otherwise it returns a new NoteType built from the
		/// object's properties and leaves the reader on the closing brace.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			var item = new NoteType();
			var itemKey = string.Empty;
			while (reader.Read())
			{
				if (reader.TokenType != JsonToken.PropertyName)
				{
					// A token other than a property name here is the object's EndObject, which
					// ends the read.
					break;
				}

				var tempKey = itemKey = reader.Value.ToString();
				switch(tempKey)
				{
					case "CodeNumber":
						item.CodeNumber = reader.ReadAsString();
						continue;
					case "Comments":
						item.Comments = reader.ReadAsString();
						continue;
					case "CreatedDateTime":
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "IsPortalNote":
						// Both flags collapse a JSON null to false through GetValueOrDefault, so a
						// missing flag and an explicit false read the same.
						item.IsPortalNote = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "IsRichText":
						item.IsRichText = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "SortOrder":
						item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Value":
						item.Value = reader.ReadAsString();
						continue;
					case "OrderTemplateNote":
						// Moves onto the list value before handing it to the serializer.
						reader.Read();
						// The serializer reads the entire array and leaves the reader on its
						// EndArray, so the loop's next Read reaches the following property.
						item.OrderTemplateNote = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderTemplateNote>>(reader);
						continue;
					default:
				                // Unknown keys with the UDF prefix are stored as text. Any other
				                // unknown key is skipped along with its value.
				                if (itemKey.StartsWith("UDF"))
				                {
				                    item.UserDefinedValuesFromServer[itemKey] = reader.ReadAsString();
				                }
				                else
				                {
				                    reader.Skip();
				                }
				                continue;
				}
			}

			return item;
		}

		/// <summary>
		/// An exact type match, so subclasses of NoteType are not handled here.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(NoteType);
		}

        #pragma warning disable CS0162

		/// <summary>
		/// Reading only. Writing a NoteType uses the serializer's default handling.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
        #pragma warning restore CS0162
	}

	/// <summary>
	/// Reads an Options object from JSON. It has no nested objects or lists, only scalars and UDF
	/// values.
	/// </summary>
	public class Options_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Json.NET does not call this while CanWrite returns false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Options));
		}

		/// <summary>
		/// Returns null unless the reader is at a StartObject. Otherwise it fills a new Options and
		/// leaves the reader on the object's EndObject.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			var item = new Options();
			var itemKey = string.Empty;
			while (reader.Read())
			{
				if (reader.TokenType != JsonToken.PropertyName)
				{
					// Ends the loop at the object's closing token.
					break;
				}

				var tempKey = itemKey = reader.Value.ToString();
				switch(tempKey)
				{
					case "CreatedDateTime":
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "OptionNumber":
						// Options carries OptionNumber where the other simple types carry
						// CodeNumber. A "CodeNumber" key in Options JSON goes to the default
						// branch and is skipped.
						item.OptionNumber = reader.ReadAsString();
						continue;
					case "Value":
						item.Value = reader.ReadAsString();
						continue;
					case "VistaSMCo":
						item.VistaSMCo = reader.ReadAsByte();
						continue;
					default:
				                // Same UDF-or-skip fallback as the other converters, so extra
				                // server fields do not break the read.
				                if (itemKey.StartsWith("UDF"))
				                {
				                    item.UserDefinedValuesFromServer[itemKey] = reader.ReadAsString();
				                }
				                else
				                {
				                    reader.Skip();
				                }
				                continue;
				}
			}

			return item;
		}

		/// <summary>
		/// An exact type match, so subclasses of Options are not handled here.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Options);
		}

        #pragma warning disable CS0162

		/// <summary>
		/// Reading only. Writing an Options value uses the serializer's default handling.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
        #pragma warning restore CS0162
	}

	/// <summary>
	/// Reads an Order, the largest model here. It covers billing, ship-to and site address text,
	/// many ids and flags, single related entities, child lists and UDF values, all in one pass
	/// over the object's properties.
	/// </summary>
	public class Order_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Json.NET does not call this while CanWrite returns false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Order));
		}

		/// <summary>
		/// Returns null for anything but a StartObject. Property order in the JSON does not matter,
		/// because each name is matched as it arrives. existingValue is ignored.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			var item = new Order();
			var itemKey = string.Empty;
			while (reader.Read())
			{
				// Stops at the object's closing token. Every case consumes its whole value, so
				// each pass starts on a property name.
				if (reader.TokenType != JsonToken.PropertyName)
				{
					break;
				}

				var tempKey = itemKey = reader.Value.ToString();
				switch(tempKey)
				{
					case "ApplyToInvoiceId":
						// The optional ids, such as ApplyToInvoiceId, keep the nullable result, so
						// a JSON null stays null. Required ids like CustomerId use
						// GetValueOrDefault and become 0 instead.
						item.ApplyToInvoiceId = reader.ReadAsInt32();
						continue;
					case "AssignedDate":
						// An absent or null AssignedDate becomes DateTime.MinValue.
						// CompletedDateTime and the other optional dates below keep null.
						item.AssignedDate = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "AssignedToId":
						item.AssignedToId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "BillingAddress1":
						item.BillingAddress1 = reader.ReadAsString();
						continue;
					case "BillingAddress2":
						item.BillingAddress2 = reader.ReadAsString();
						continue;
					case "BillingAddress3":
						item.BillingAddress3 = reader.ReadAsString();
						continue;
					case "BillingAttention":
						item.BillingAttention = reader.ReadAsString();
						continue;
					case "BillingCity":
						item.BillingCity = reader.ReadAsString();
						continue;
					case "BillingCountry":
						item.BillingCountry = reader.ReadAsString();
						continue;
					case "BillingEmail":
						item.BillingEmail = reader.ReadAsString();
						continue;
					case "BillingExt":
						item.BillingExt = reader.ReadAsString();
						continue;
					case "BillingName":
						item.BillingName = reader.ReadAsString();
						continue;
					case "BillingPhone":
						item.BillingPhone = reader.ReadAsString();
						continue;
					case "BillingPostalCode":
						item.BillingPostalCode = reader.ReadAsString();
						continue;
					case "BillingRegion":
						item.BillingRegion = reader.ReadAsString();
						continue;
					case "BillingSubRegion":
						item.BillingSubRegion = reader.ReadAsString();
						continue;
					case "CallTypeId":
						item.CallTypeId = reader.ReadAsInt32();
						continue;
					case "CompletedById":
						item.CompletedById = reader.ReadAsInt32();
						continue;
					case "CompletedDateTime":
						item.CompletedDateTime = reader.ReadAsDateTime();
						continue;
					case "ContractScheduleCycleId":
						item.ContractScheduleCycleId = reader.ReadAsInt32();
						continue;
					case "ContractVisitDate":
						item.ContractVisitDate = reader.ReadAsDateTime();
						continue;
					case "ContractVisitId":
						item.ContractVisitId = reader.ReadAsInt32();
						continue;
					case "ContractVisitMeterValue":
						// ReadAsDouble returns a nullable double. Here null is kept, while
						// DiscountPercent below maps null to 0.0.
						item.ContractVisitMeterValue = reader.ReadAsDouble();
						continue;
					case "CreatedDateTime":
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "CreatedOriginId":
						item.CreatedOriginId = reader.ReadAsInt32();
						continue;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "CustomerId":
						item.CustomerId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "CustomerPO":
						item.CustomerPO = reader.ReadAsString();
						continue;
					case "Description":
						item.Description = reader.ReadAsString();
						continue;
					case "DiscountPercent":
						// For example, "DiscountPercent": null reads as 0.0, the same as an
						// explicit 0.
						item.DiscountPercent = reader.ReadAsDouble().GetValueOrDefault();
						continue;
					case "Dispatched":
						item.Dispatched = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "DivisionId":
						item.DivisionId = reader.ReadAsInt32();
						continue;
					case "ExpectedShipDate":
						item.ExpectedShipDate = reader.ReadAsDateTime();
						continue;
					case "ExternalId":
						item.ExternalId = reader.ReadAsString();
						continue;
					case "ExternalNumber":
						item.ExternalNumber = reader.ReadAsString();
						continue;
					case "Finalized":
						item.Finalized = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "FreightCharge":
						item.FreightCharge = reader.ReadAsDouble();
						continue;
					case "FreightCollect":
						item.FreightCollect = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "IsCredit":
						item.IsCredit = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "IsJobTypeWorkOrder":
						item.IsJobTypeWorkOrder = reader.ReadAsBoolean();
						continue;
					case "IsQuote":
						item.IsQuote = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "IsTemplate":
						item.IsTemplate = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "IsTransfer":
						item.IsTransfer = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "JobNumber":
						item.JobNumber = reader.ReadAsString();
						continue;
					case "LastIntegratedDateTime":
						item.LastIntegratedDateTime = reader.ReadAsDateTime();
						continue;
					case "Latitude":
						item.Latitude = reader.ReadAsDouble();
						continue;
					case "Longitude":
						item.Longitude = reader.ReadAsDouble();
						continue;
					case "MiscCharge":
						item.MiscCharge = reader.ReadAsDouble();
						continue;
					case "OnHold":
						item.OnHold = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "OrderCancelDate":
						item.OrderCancelDate = reader.ReadAsDateTime();
						continue;
					case "OrderDate":
						item.OrderDate = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case "OrderedBy":
						item.OrderedBy = reader.ReadAsString();
						continue;
					case "OrderedById":
						item.OrderedById = reader.ReadAsInt32();
						continue;
					case "OrderNumber":
						item.OrderNumber = reader.ReadAsString();
						continue;
					case "OrderStatusId":
						item.OrderStatusId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "OrderTakenById":
						item.OrderTakenById = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "OrderTemplateId":
						item.OrderTemplateId = reader.ReadAsInt32();
						continue;
					case "PORequestPrinted":
						item.PORequestPrinted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "Printed":
						item.Printed = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "PriorityId":
						item.PriorityId = reader.ReadAsInt32();
						continue;
					case "ReasonId":
						item.ReasonId = reader.ReadAsInt32();
						continue;
					case "RegionId":
						item.RegionId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "RelatedCallId":
						item.RelatedCallId = reader.ReadAsInt32();
						continue;
					case "RelatedContractId":
						item.RelatedContractId = reader.ReadAsInt32();
						continue;
					case "RelatedQuoteId":
						item.RelatedQuoteId = reader.ReadAsInt32();
						continue;
					case "SACId":
						item.SACId = reader.ReadAsInt32();
						continue;
					case "SalesTypeId":
						item.SalesTypeId = reader.ReadAsInt32();
						continue;
					case "SelectedRepairItemId":
						item.SelectedRepairItemId = reader.ReadAsInt32();
						continue;
					case "ServiceCenterId":
						item.ServiceCenterId = reader.ReadAsInt32();
						continue;
					case "ServiceDispatched":
						item.ServiceDispatched = reader.ReadAsBoolean();
						continue;
					case "ShipDate":
						item.ShipDate = reader.ReadAsDateTime();
						continue;
					case "ShipThenInvoice":
						item.ShipThenInvoice = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "ShipToAddress1":
						item.ShipToAddress1 = reader.ReadAsString();
						continue;
					case "ShipToAddress2":
						item.ShipToAddress2 = reader.ReadAsString();
						continue;
					case "ShipToAddress3":
						item.ShipToAddress3 = reader.ReadAsString();
						continue;
					case "ShipToAttention":
						item.ShipToAttention = reader.ReadAsString();
						continue;
					case "ShipToCity":
						item.ShipToCity = reader.ReadAsString();
						continue;
					case "ShipToCountry":
						item.ShipToCountry = reader.ReadAsString();
						continue;
					case "ShipToEmail":
						item.ShipToEmail = reader.ReadAsString();
						continue;
					case "ShipToExt":
						item.ShipToExt = reader.ReadAsString();
						continue;
					case "ShipToName":
						item.ShipToName = reader.ReadAsString();
						continue;
					case "ShipToPhone":
						item.ShipToPhone = reader.ReadAsString();
						continue;
					case "ShipToPostalCode":
						item.ShipToPostalCode = reader.ReadAsString();
						continue;
					case "ShipToRegion":
						item.ShipToRegion = reader.ReadAsString();
						continue;
					case "ShipToSubRegion":
						item.ShipToSubRegion = reader.ReadAsString();
						continue;
					case "ShipViaId":
						item.ShipViaId = reader.ReadAsInt32();
						continue;
					case "ShipWeight":
						item.ShipWeight = reader.ReadAsDouble();
						continue;
					case "SiteAddress1":
						item.SiteAddress1 = reader.ReadAsString();
						continue;
					case "SiteAddress2":
						item.SiteAddress2 = reader.ReadAsString();
						continue;
					case "SiteAddress3":
						item.SiteAddress3 = reader.ReadAsString();
						continue;
					case "SiteCity":
						item.SiteCity = reader.ReadAsString();
						continue;
					case "SiteCountry":
						item.SiteCountry = reader.ReadAsString();
						continue;
					case "SiteEmail":
						item.SiteEmail = reader.ReadAsString();
						continue;
					case "SiteExt":
						item.SiteExt = reader.ReadAsString();
						continue;
					case "SiteId":
						item.SiteId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "SitePhone":
						item.SitePhone = reader.ReadAsString();
						continue;
					case "SitePostalCode":
						item.SitePostalCode = reader.ReadAsString();
						continue;
					case "SiteRegion":
						item.SiteRegion = reader.ReadAsString();
						continue;
					case "SiteSubRegion":
						item.SiteSubRegion = reader.ReadAsString();
						continue;
					case "SkipAutoSelect":
						item.SkipAutoSelect = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "SLADate":
						item.SLADate = reader.ReadAsDateTime();
						continue;
					case "SpecialCommission":
						item.SpecialCommission = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case "StockPulled":
						item.StockPulled = reader.ReadAsBoolean();
						continue;
					case "TargetWarehouseId":
						item.TargetWarehouseId = reader.ReadAsInt32();
						continue;
					case "TaxScheduleId":
						item.TaxScheduleId = reader.ReadAsInt32();
						continue;
					case "TechOrderStatus":
						item.TechOrderStatus = reader.ReadAsString();
						continue;
					case "TermsId":
						item.TermsId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case "TotalCost":
						item.TotalCost = reader.ReadAsDouble();
						continue;
					case "TotalPrice":
						item.TotalPrice = reader.ReadAsDouble();
						continue;
					case "TrackingNumber":
						item.TrackingNumber = reader.ReadAsString();
						continue;
					case "VistaJCCo":
						// The two Vista company fields take the ReadAsByte result as it is,
						// without GetValueOrDefault.
						item.VistaJCCo = reader.ReadAsByte();
						continue;
					case "VistaSMCo":
						item.VistaSMCo = reader.ReadAsByte();
						continue;
					case "WaitingForId":
						item.WaitingForId = reader.ReadAsInt32();
						continue;
					case "AssignedTo":
						// Each nested entity case first steps from the name onto the value,
						// because Deserialize starts at the current token.
						reader.Read();
						// AssignedTo, CompletedBy and OrderTakenBy are all read as Employee
						// objects, independent of the matching id fields read earlier. A JSON null
						// gives null without calling the serializer.
						item.AssignedTo = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Employee>(reader);
						continue;
					case "CallPriority":
						reader.Read();
						item.CallPriority = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.CallPriority>(reader);
						continue;
					case "CallType":
						reader.Read();
						item.CallType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.CallType>(reader);
						continue;
					case "CompletedBy":
						reader.Read();
						item.CompletedBy = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Employee>(reader);
						continue;
					case "ContactInfo":
						reader.Read();
						item.ContactInfo = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ContactInfo>(reader);
						continue;
					case "CreatedOrigin":
						reader.Read();
						item.CreatedOrigin = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.CreatedOrigin>(reader);
						continue;
					case "Customer":
						reader.Read();
						item.Customer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Customer>(reader);
						continue;
					case "CustomerContact":
						reader.Read();
						item.CustomerContact = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.CustomerContact>(reader);
						continue;
					case "Division":
						reader.Read();
						item.Division = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Division>(reader);
						continue;
					case "OrderStatus":
						reader.Read();
						item.OrderStatus = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.OrderStatus>(reader);
						continue;
					case "OrderTakenBy":
						reader.Read();
						item.OrderTakenBy = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Employee>(reader);
						continue;
					case "Reason":
						reader.Read();
						item.Reason = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Reason>(reader);
						continue;
					case "Region":
						reader.Read();
						item.Region = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Region>(reader);
						continue;
					case "RelatedCall":
						reader.Read();
						// RelatedCall is read as a Call object, separately from the RelatedCallId
						// scalar above. The two are not checked against each other.
						item.RelatedCall = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Call>(reader);
						continue;
					case "SelectedRepairItem":
						reader.Read();
						// SelectedRepairItem is a single RepairItem. The RepairItem key further
						// down is a list, and the two are filled independently.
						item.SelectedRepairItem = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.RepairItem>(reader);
						continue;
					case "ServiceCenter":
						reader.Read();
						item.ServiceCenter = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ServiceCenter>(reader);
						continue;
					case "ShipVia":
						reader.Read();
						item.ShipVia = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ShipVia>(reader);
						continue;
					case "Site":
						reader.Read();
						item.Site = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Site>(reader);
						continue;
					case "TargetWarehouse":
						reader.Read();
						item.TargetWarehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Warehouse>(reader);
						continue;
					case "Terms":
						reader.Read();
						item.Terms = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Terms>(reader);
						continue;
					case "Appointment":
						reader.Read();
						// The list cases pass the value to the serializer with no null test. The
						// serializer reads the whole array and leaves the reader on its closing
						// bracket.
						item.Appointment = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.Appointment>>(reader);
						continue;
					case "EquipmentMeterReading":
						reader.Read();
						item.EquipmentMeterReading = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.EquipmentMeterReading>>(reader);
						continue;
					case "OrderAttachment":
						reader.Read();
						item.OrderAttachment = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderAttachment>>(reader);
						continue;
					case "OrderNote":
						reader.Read();
						item.OrderNote = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderNote>>(reader);
						continue;
					case "OrderSegment":
						reader.Read();
						item.OrderSegment = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderSegment>>(reader);
						continue;
					case "OrderTaxCode":
						reader.Read();
						item.OrderTaxCode = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.OrderTaxCode>>(reader);
						continue;
					case "Payment":
						reader.Read();
						item.Payment = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.Payment>>(reader);
						continue;
					case "PurchaseOrder":
						reader.Read();
						item.PurchaseOrder = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.PurchaseOrder>>(reader);
						continue;
					case "RepairItem":
						reader.Read();
						item.RepairItem = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.RepairItem>>(reader);
						continue;
					case "TechLocation":
						reader.Read();
						item.TechLocation = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.TechLocation>>(reader);
						continue;
					case "TechLocationHistory":
						reader.Read();
						item.TechLocationHistory = serializer.Deserialize<System.Collections.Generic.List<Common.Models.Generated.TechLocationHistory>>(reader);
						continue;
					default:
				                // Unknown names with the UDF prefix are stored as text in
				                // UserDefinedValuesFromServer, keyed by the exact property name.
				                if (itemKey.StartsWith("UDF"))
				                {
				                    item.UserDefinedValuesFromServer[itemKey] = reader.ReadAsString();
				                }
				                else
				                {
				                    // Skips the value of any other unknown key, including nested
				                    // objects or arrays, so new server fields do not break the
				                    // read.
				                    reader.Skip();
				                }
				                continue;
				}
			}

			// The Order holds every property seen. Properties absent from the JSON keep their
			// constructor values.
			return item;
		}

		/// <summary>
		/// An exact type match, so subclasses of Order are not handled here.
		/// </summary>
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Order);
		}

        #pragma warning disable CS0162

		/// <summary>
		/// Reading only. Writing an Order uses the serializer's default handling.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
        #pragma warning restore CS0162
	}
}
