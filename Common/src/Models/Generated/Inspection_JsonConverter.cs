/*
 * Builds an Inspection from a JSON object by reading property names in a loop and assigning each
 * known value to a new instance. Scalars come from the reader's ReadAs methods. SourceWarehouse is
 * deserialized as one Warehouse, and five related collections are deserialized as lists.
 * UDF-prefixed names are kept as text, and other names are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class Inspection_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Inspection));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Returns null for any token other than an object start; existingValue is never used.
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new Inspection();
			string name = string.Empty;

			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch(name = reader.Value.ToString())
				{
					case "Active":
						// Every boolean here, such as Active or Published, turns a JSON null into
						// false.
						container.Active = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "CreatedDateTime":
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Description":
						container.Description = reader.ReadAsString();
						break;

					case "ExternalId":
						container.ExternalId = reader.ReadAsString();
						break;

					case "ExternalNumber":
						container.ExternalNumber = reader.ReadAsString();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "InspectionLinkId":
						container.InspectionLinkId = reader.ReadAsString();
						break;

					case "InspectionName":
						container.InspectionName = reader.ReadAsString();
						break;

					case "InspectionNumber":
						container.InspectionNumber = reader.ReadAsString();
						break;

					case "IsChecklist":
						container.IsChecklist = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "IsCustomerSurvey":
						container.IsCustomerSurvey = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "IsLatestVersion":
						container.IsLatestVersion = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "IsMain":
						container.IsMain = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "LastIntegratedDateTime":
						// LastIntegratedDateTime keeps a null, and the cast leaves the value
						// unchanged.
						container.LastIntegratedDateTime = (DateTime?)reader.ReadAsDateTime();
						break;

					case "Notes":
						container.Notes = reader.ReadAsString();
						break;

					case "PayCommission":
						container.PayCommission = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "Price":
						// Price, ReportId, SACId and SourceWarehouseId keep null, while
						// VersionNumber becomes 0 on null.
						container.Price = reader.ReadAsDouble();
						break;

					case "Published":
						container.Published = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "ReportId":
						container.ReportId = reader.ReadAsInt32();
						break;

					case "SACId":
						container.SACId = reader.ReadAsInt32();
						break;

					case "ShowInPortal":
						container.ShowInPortal = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "SourceWarehouseId":
						container.SourceWarehouseId = reader.ReadAsInt32();
						break;

					case "Taxable":
						container.Taxable = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "VersionNumber":
						container.VersionNumber = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "SourceWarehouse":
						reader.Read();
						// The SourceWarehouse property is read as a Warehouse. A null token is
						// assigned directly without calling the serializer.
						container.SourceWarehouse =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
						break;

					case "InspectionPage":
						reader.Read();
						// Each collection is deserialized from the current token, which is the
						// array start after Read, and the reader ends on the array's closing
						// token.
						container.InspectionPage =  serializer.Deserialize<List<InspectionPage>>(reader);
						break;

					case "InspectionQuestionChoice":
						reader.Read();
						container.InspectionQuestionChoice =  serializer.Deserialize<List<InspectionQuestionChoice>>(reader);
						break;

					case "InspectionResult":
						reader.Read();
						container.InspectionResult =  serializer.Deserialize<List<InspectionResult>>(reader);
						break;

					case "Inventory":
						reader.Read();
						container.Inventory =  serializer.Deserialize<List<Inventory>>(reader);
						break;

					case "Task":
						reader.Read();
						container.Task =  serializer.Deserialize<List<Task>>(reader);
						break;



					default:
						// The UDF test runs only for names that no case above matches, so a known
						// field never reaches the dictionary.
						if (name.StartsWith("UDF")) {
							container.UserDefinedValuesFromServer[name] = reader.ReadAsString();
						} else {
							reader.Skip();
						}
						break;
				}
			}
			return container;
#pragma warning restore 0219
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Inspection);
		}

		/// <summary>
		/// CanWrite is false, so Json.NET serializes Inspection itself and never calls WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}


}
