/*
 * Turns JSON objects into UnitOfMeasure, User, UserDefinedField and UserDefinedList instances,
 * reading them token by token with Json.NET instead of through reflection. Each converter's
 * ReadJson creates an empty instance and walks the object's property names in order. Scalars are
 * read straight from the reader, and nested lists and objects go back through the JsonSerializer
 * passed in. Unknown names starting with "UDF" are kept as strings in UserDefinedValuesFromServer,
 * and any other unknown name is skipped. Writing is switched off in every converter, so
 * serialization goes through the serializer's default handling.
 */
using Common.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	// UnitOfMeasure
	public class UnitOfMeasure_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Because CanWrite returns false, Json.NET does not call this while serializing, and a
		/// UnitOfMeasure is written by the serializer's default handling instead.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UnitOfMeasure));
		}

		/// <summary>
		/// Reads one JSON object into a new UnitOfMeasure. The reader must be on the object's
		/// StartObject token, and each loop pass consumes exactly one property name and its value.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null or any other non-object token yields null, and the reader is left on
			// that token.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			// Properties missing from the JSON keep whatever the constructor sets. A name that
			// appears twice is assigned twice, so the last value wins.
			var result = new UnitOfMeasure();
			var propertyName = string.Empty;

			// The loop stops at the first token that is not a property name. For a well-formed
			// object that is its EndObject, and the reader is left there as Json.NET expects of a
			// converter.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				// The name is kept in propertyName so the default branch can use it. Matching is
				// exact and case-sensitive through nameof, so "codeNumber" or "id" falls to the
				// default branch and is skipped.
				switch ((propertyName = reader.Value.ToString()))
				{
					case nameof(UnitOfMeasure.CodeNumber):
						result.CodeNumber = reader.ReadAsString();
						continue;
					case nameof(UnitOfMeasure.Comments):
						result.Comments = reader.ReadAsString();
						continue;
					case nameof(UnitOfMeasure.CreatedDateTime):
						// ReadAsDateTime moves onto the value itself. GetValueOrDefault turns a
						// JSON null into default(DateTime), which is DateTime.MinValue, and does
						// not leave it null.
						result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case nameof(UnitOfMeasure.CreatedUserId):
						// A null CreatedUserId becomes 0, and so does Id below.
						result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UnitOfMeasure.ExternalId):
						result.ExternalId = reader.ReadAsString();
						continue;
					case nameof(UnitOfMeasure.ExternalNumber):
						result.ExternalNumber = reader.ReadAsString();
						continue;
					case nameof(UnitOfMeasure.Id):
						result.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UnitOfMeasure.IsDeleted):
						result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UnitOfMeasure.LastIntegratedDateTime):
						// Without GetValueOrDefault, a JSON null stays null here, unlike
						// CreatedDateTime above.
						result.LastIntegratedDateTime = reader.ReadAsDateTime();
						continue;
					case nameof(UnitOfMeasure.SortOrder):
						result.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UnitOfMeasure.Value):
						result.Value = reader.ReadAsString();
						continue;
					case nameof(UnitOfMeasure.DefaultEquipmentMeter):
						// The ReadAs helpers advance to the value on their own, but
						// serializer.Deserialize starts from the current token. This extra Read
						// moves off the property name onto the array's StartArray or its null.
						// Each list case repeats this step.
						reader.Read();
						result.DefaultEquipmentMeter = serializer.Deserialize<List<DefaultEquipmentMeter>>(reader);
						continue;
					case nameof(UnitOfMeasure.EMRR):
						reader.Read();
						result.EMRR = serializer.Deserialize<List<EMRR>>(reader);
						continue;
					case nameof(UnitOfMeasure.EquipmentMeter):
						reader.Read();
						result.EquipmentMeter = serializer.Deserialize<List<EquipmentMeter>>(reader);
						continue;
					case nameof(UnitOfMeasure.EquipmentPMLine):
						reader.Read();
						result.EquipmentPMLine = serializer.Deserialize<List<EquipmentPMLine>>(reader);
						continue;
					case nameof(UnitOfMeasure.MeterType):
						reader.Read();
						result.MeterType = serializer.Deserialize<List<MeterType>>(reader);
						continue;
					case nameof(UnitOfMeasure.OrderLine):
						reader.Read();
						result.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
						continue;
					case nameof(UnitOfMeasure.PurchaseInventory):
						reader.Read();
						// PurchaseInventory and SalesInventory both hold Inventory lists. Only the
						// JSON key decides which property a list lands in.
						result.PurchaseInventory = serializer.Deserialize<List<Inventory>>(reader);
						continue;
					case nameof(UnitOfMeasure.PurchaseOrderItem):
						reader.Read();
						result.PurchaseOrderItem = serializer.Deserialize<List<PurchaseOrderItem>>(reader);
						continue;
					case nameof(UnitOfMeasure.SalesInventory):
						reader.Read();
						result.SalesInventory = serializer.Deserialize<List<Inventory>>(reader);
						continue;
					default:
						// Unmatched names beginning with "UDF", such as "UDF1", are stored under
						// that exact name, and their value is read as a string.
						if (propertyName.StartsWith("UDF"))
						{
							// The dictionary indexer adds a new key or overwrites an existing one,
							// so a repeated UDF name keeps its last value.
							result.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
							break;
						}

						// On a property name, Skip moves past that property's whole value,
						// including any nested objects or arrays. The loop's next Read then lands
						// on the following name or on EndObject.
						reader.Skip();
						break;
				}
			}

			// When this returns, the reader sits on the object's EndObject, and the caller
			// continues from the token after it.
			return result;
		}

		public override bool CanConvert(Type objectType)
		{
			// The check is exact type equality, so a class derived from UnitOfMeasure is not
			// picked up by this converter.
			return objectType == typeof(UnitOfMeasure);
		}

		/// <summary>
		/// Makes Json.NET skip this converter when writing, so only reading is customised.
		/// </summary>
		public override bool CanWrite => false;
	}

	// User
	public class User_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Never reached during serialization while CanWrite is false. It only hands the value back
		/// to the serializer as a User.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(User));
		}

		/// <summary>
		/// Uses the same token loop as UnitOfMeasure_JsonConverter: the reader starts on
		/// StartObject, each pass handles one property, and the method ends on EndObject.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var result = new User();
			var propertyName = string.Empty;

			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch ((propertyName = reader.Value.ToString()))
				{
					case nameof(User.CreatedDateTime):
						result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case nameof(User.CreatedUserId):
						result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(User.EmailAddress):
						result.EmailAddress = reader.ReadAsString();
						continue;
					case nameof(User.FirstName):
						result.FirstName = reader.ReadAsString();
						continue;
					case nameof(User.Id):
						// A missing or null Id leaves 0, which cannot be told apart from a real 0
						// here.
						result.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(User.IsAPIUser):
						// IsAPIUser and IsPELRAVELUser stay nullable, so a null leaves null, while
						// IsDeleted falls back to false.
						result.IsAPIUser = reader.ReadAsBoolean();
						continue;
					case nameof(User.IsDeleted):
						result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(User.IsPELRAVELUser):
						result.IsPELRAVELUser = reader.ReadAsBoolean();
						continue;
					case nameof(User.LastName):
						result.LastName = reader.ReadAsString();
						continue;
					case nameof(User.Password):
						// Password is taken as the JSON string value, with nothing else done to it
						// in this converter.
						result.Password = reader.ReadAsString();
						continue;
					case nameof(User.CompanyUser):
						// Moves onto the array token so the serializer can read the CompanyUser
						// list from there.
						reader.Read();
						result.CompanyUser = serializer.Deserialize<List<CompanyUser>>(reader);
						continue;
					default:
						// Unknown UDF-prefixed names become string entries in
						// UserDefinedValuesFromServer. Other unknown names are skipped along with
						// their values.
						if (propertyName.StartsWith("UDF"))
						{
							result.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
							break;
						}

						reader.Skip();
						break;
				}
			}

			return result;
		}

		public override bool CanConvert(Type objectType)
		{
			// Only the exact User type is handled.
			return objectType == typeof(User);
		}

		/// <summary>
		/// Serialization of User falls back to the serializer's default handling.
		/// </summary>
		public override bool CanWrite => false;
	}

	// UserDefinedField
	public class UserDefinedField_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Not invoked by the serializer because CanWrite is false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedField));
		}

		/// <summary>
		/// Reads a UserDefinedField with the same property loop as the converters above. The loop
		/// also handles one nested object per user-defined list and type, and many value lists.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var result = new UserDefinedField();
			var propertyName = string.Empty;

			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch ((propertyName = reader.Value.ToString()))
				{
					case nameof(UserDefinedField.Type):
						result.Type = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.BindName):
						result.BindName = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.CreatedDateTime):
						result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.CreatedUserId):
						result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.DisplayValue):
						result.DisplayValue = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.FieldName):
						result.FieldName = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.Id):
						result.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.IsDeleted):
						result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.MaxVal):
						// MaxVal and MinVal stay nullable doubles. A JSON null keeps the bound
						// null and does not turn it into 0.
						result.MaxVal = reader.ReadAsDouble();
						continue;
					case nameof(UserDefinedField.MinVal):
						result.MinVal = reader.ReadAsDouble();
						continue;
					case nameof(UserDefinedField.Pattern):
						result.Pattern = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.ReadOnly):
						// ReadOnly, Required and the Show and Send flags all turn null into false.
						result.ReadOnly = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.Required):
						result.Required = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.SendToMobile):
						result.SendToMobile = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.ShowOnDesktop):
						result.ShowOnDesktop = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.ShowOnMobile):
						result.ShowOnMobile = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.ShowOnReport):
						result.ShowOnReport = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.Subtype):
						result.Subtype = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.TableName):
						result.TableName = reader.ReadAsString();
						continue;
					case nameof(UserDefinedField.UserDefinedListId):
						// UserDefinedListId keeps null, so a field can have no list.
						// UserDefinedTypeId below turns null into 0.
						result.UserDefinedListId = reader.ReadAsInt32();
						continue;
					case nameof(UserDefinedField.UserDefinedTypeId):
						result.UserDefinedTypeId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UserDefinedField.UserDefinedList):
						reader.Read();
						// This is a single object rather than a list. A null token is answered
						// with null directly, and only an actual object reaches
						// serializer.Deserialize.
						result.UserDefinedList = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedList>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedType):
						reader.Read();
						result.UserDefinedType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedType>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueAccessory):
						reader.Read();
						// The list cases from here on follow one pattern: step onto the array
						// token, then let the serializer build the typed list.
						result.UserDefinedValueAccessory = serializer.Deserialize<List<UserDefinedValueAccessory>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueAction):
						reader.Read();
						result.UserDefinedValueAction = serializer.Deserialize<List<UserDefinedValueAction>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueActivity):
						reader.Read();
						result.UserDefinedValueActivity = serializer.Deserialize<List<UserDefinedValueActivity>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueActualTime):
						reader.Read();
						result.UserDefinedValueActualTime = serializer.Deserialize<List<UserDefinedValueActualTime>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueAppointment):
						reader.Read();
						result.UserDefinedValueAppointment = serializer.Deserialize<List<UserDefinedValueAppointment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueCall):
						reader.Read();
						result.UserDefinedValueCall = serializer.Deserialize<List<UserDefinedValueCall>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueCallItem):
						reader.Read();
						result.UserDefinedValueCallItem = serializer.Deserialize<List<UserDefinedValueCallItem>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueCallLine):
						reader.Read();
						result.UserDefinedValueCallLine = serializer.Deserialize<List<UserDefinedValueCallLine>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueContract):
						reader.Read();
						result.UserDefinedValueContract = serializer.Deserialize<List<UserDefinedValueContract>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueContractVisit):
						reader.Read();
						result.UserDefinedValueContractVisit = serializer.Deserialize<List<UserDefinedValueContractVisit>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueContractVisitAppointment):
						reader.Read();
						result.UserDefinedValueContractVisitAppointment = serializer.Deserialize<List<UserDefinedValueContractVisitAppointment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueContractVisitLine):
						reader.Read();
						result.UserDefinedValueContractVisitLine = serializer.Deserialize<List<UserDefinedValueContractVisitLine>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueContractVisitSegment):
						reader.Read();
						result.UserDefinedValueContractVisitSegment = serializer.Deserialize<List<UserDefinedValueContractVisitSegment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueCustomer):
						reader.Read();
						result.UserDefinedValueCustomer = serializer.Deserialize<List<UserDefinedValueCustomer>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueCustomerContact):
						reader.Read();
						result.UserDefinedValueCustomerContact = serializer.Deserialize<List<UserDefinedValueCustomerContact>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueEmployee):
						reader.Read();
						result.UserDefinedValueEmployee = serializer.Deserialize<List<UserDefinedValueEmployee>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueEquipment):
						reader.Read();
						result.UserDefinedValueEquipment = serializer.Deserialize<List<UserDefinedValueEquipment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueEquipmentMeter):
						reader.Read();
						result.UserDefinedValueEquipmentMeter = serializer.Deserialize<List<UserDefinedValueEquipmentMeter>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueEquipmentMeterReading):
						reader.Read();
						result.UserDefinedValueEquipmentMeterReading = serializer.Deserialize<List<UserDefinedValueEquipmentMeterReading>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueInspection):
						reader.Read();
						result.UserDefinedValueInspection = serializer.Deserialize<List<UserDefinedValueInspection>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueInventory):
						reader.Read();
						result.UserDefinedValueInventory = serializer.Deserialize<List<UserDefinedValueInventory>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueInventoryWarehouse):
						reader.Read();
						result.UserDefinedValueInventoryWarehouse = serializer.Deserialize<List<UserDefinedValueInventoryWarehouse>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrder):
						reader.Read();
						result.UserDefinedValueOrder = serializer.Deserialize<List<UserDefinedValueOrder>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrderLine):
						reader.Read();
						result.UserDefinedValueOrderLine = serializer.Deserialize<List<UserDefinedValueOrderLine>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrderSegment):
						reader.Read();
						result.UserDefinedValueOrderSegment = serializer.Deserialize<List<UserDefinedValueOrderSegment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrderTemplate):
						reader.Read();
						result.UserDefinedValueOrderTemplate = serializer.Deserialize<List<UserDefinedValueOrderTemplate>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrderTemplateAppointment):
						reader.Read();
						result.UserDefinedValueOrderTemplateAppointment = serializer.Deserialize<List<UserDefinedValueOrderTemplateAppointment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrderTemplateLine):
						reader.Read();
						result.UserDefinedValueOrderTemplateLine = serializer.Deserialize<List<UserDefinedValueOrderTemplateLine>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueOrderTemplateSegment):
						reader.Read();
						result.UserDefinedValueOrderTemplateSegment = serializer.Deserialize<List<UserDefinedValueOrderTemplateSegment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValuePartCausingFailure):
						reader.Read();
						result.UserDefinedValuePartCausingFailure = serializer.Deserialize<List<UserDefinedValuePartCausingFailure>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueQuote):
						reader.Read();
						result.UserDefinedValueQuote = serializer.Deserialize<List<UserDefinedValueQuote>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueQuoteLine):
						reader.Read();
						result.UserDefinedValueQuoteLine = serializer.Deserialize<List<UserDefinedValueQuoteLine>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueQuoteSegment):
						reader.Read();
						result.UserDefinedValueQuoteSegment = serializer.Deserialize<List<UserDefinedValueQuoteSegment>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueServiceTech):
						reader.Read();
						result.UserDefinedValueServiceTech = serializer.Deserialize<List<UserDefinedValueServiceTech>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueShipTo):
						reader.Read();
						result.UserDefinedValueShipTo = serializer.Deserialize<List<UserDefinedValueShipTo>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueSite):
						reader.Read();
						result.UserDefinedValueSite = serializer.Deserialize<List<UserDefinedValueSite>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueSiteDetails):
						reader.Read();
						result.UserDefinedValueSiteDetails = serializer.Deserialize<List<UserDefinedValueSiteDetails>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueTask):
						reader.Read();
						result.UserDefinedValueTask = serializer.Deserialize<List<UserDefinedValueTask>>(reader);
						continue;
					case nameof(UserDefinedField.UserDefinedValueWarehouse):
						reader.Read();
						result.UserDefinedValueWarehouse = serializer.Deserialize<List<UserDefinedValueWarehouse>>(reader);
						continue;
					default:
						// Names that match no case but start with "UDF" are kept as strings. Any
						// other unknown property is skipped whole.
						if (propertyName.StartsWith("UDF"))
						{
							result.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
							break;
						}

						reader.Skip();
						break;
				}
			}

			return result;
		}

		public override bool CanConvert(Type objectType)
		{
			// Exact type match only.
			return objectType == typeof(UserDefinedField);
		}

		/// <summary>
		/// Writing is left to the serializer's default handling.
		/// </summary>
		public override bool CanWrite => false;
	}

	// UserDefinedList
	public class UserDefinedList_JsonConverter : JsonConverter
	{
		/// <summary>
		/// Not called while serializing, because CanWrite is false.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedList));
		}

		/// <summary>
		/// Reads a UserDefinedList with the same token loop: it starts on StartObject and ends on
		/// EndObject.
		/// </summary>
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var result = new UserDefinedList();
			var propertyName = string.Empty;

			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch ((propertyName = reader.Value.ToString()))
				{
					// Values and UserDefinedListValue further down are separate properties with
					// the same element type. Each one is filled only from its own JSON key.
					case nameof(UserDefinedList.Values):
						reader.Read();
						result.Values = serializer.Deserialize<List<UserDefinedListValue>>(reader);
						continue;
					case nameof(UserDefinedList.CreatedDateTime):
						// A null CreatedDateTime becomes DateTime.MinValue, while
						// LastIntegratedDateTime below keeps null.
						result.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						continue;
					case nameof(UserDefinedList.CreatedUserId):
						result.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UserDefinedList.ExternalId):
						result.ExternalId = reader.ReadAsString();
						continue;
					case nameof(UserDefinedList.ExternalNumber):
						result.ExternalNumber = reader.ReadAsString();
						continue;
					case nameof(UserDefinedList.Id):
						result.Id = reader.ReadAsInt32().GetValueOrDefault();
						continue;
					case nameof(UserDefinedList.IsDeleted):
						result.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						continue;
					case nameof(UserDefinedList.LastIntegratedDateTime):
						result.LastIntegratedDateTime = reader.ReadAsDateTime();
						continue;
					case nameof(UserDefinedList.ListName):
						result.ListName = reader.ReadAsString();
						continue;
					case nameof(UserDefinedList.VistaCoNumber):
						// The value from ReadAsByte is assigned as is, with no GetValueOrDefault
						// fallback like the integer fields have.
						result.VistaCoNumber = reader.ReadAsByte();
						continue;
					case nameof(UserDefinedList.UserDefinedField):
						reader.Read();
						// Each element is built by the serializer, so any converter that
						// serializer holds for UserDefinedField is used for the nested entries.
						result.UserDefinedField = serializer.Deserialize<List<UserDefinedField>>(reader);
						continue;
					case nameof(UserDefinedList.UserDefinedListValue):
						reader.Read();
						result.UserDefinedListValue = serializer.Deserialize<List<UserDefinedListValue>>(reader);
						continue;
					default:
						// Unknown UDF-prefixed names go into UserDefinedValuesFromServer as
						// strings. Anything else is skipped with its value.
						if (propertyName.StartsWith("UDF"))
						{
							result.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
							break;
						}

						reader.Skip();
						break;
				}
			}

			return result;
		}

		public override bool CanConvert(Type objectType)
		{
			// Only the exact UserDefinedList type is matched.
			return objectType == typeof(UserDefinedList);
		}

		/// <summary>
		/// Serialization of UserDefinedList uses the serializer's default handling.
		/// </summary>
		public override bool CanWrite => false;
	}

}
