/*
 * Reads a CompanyUser from JSON with Newtonsoft.Json, mapping its address, contact, employment,
 * login and audit fields as well as its links to a company and a user. Required numbers, flags and
 * dates fall back to type defaults on a JSON null. DateOfHire, DateOfTermination,
 * LastLoggedInDateTime and IsMobile are assigned without a fallback, so they stay null. The single
 * Company and User objects are null-checked before the serializer is called, while the
 * CompanyUserRole list is passed straight to it. "UDF" names are kept as strings, and any other
 * unknown property is skipped.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Models.Generated
{
	public class CompanyUser_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CompanyUser));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// A JSON null or any non-object value returns null.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CompanyUser();
			var memberName = String.Empty;
			// Property names are matched case-sensitively, and the loop ends on the object's
			// closing brace.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "Accepted":
						// Flags without a nullable model type read a JSON null as false.
						model.Accepted = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "Active":
						model.Active = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "AddressLine1":
						model.AddressLine1 = reader.ReadAsString();
						break;
					case "AddressLine2":
						model.AddressLine2 = reader.ReadAsString();
						break;
					case "AddressLine3":
						model.AddressLine3 = reader.ReadAsString();
						break;
					case "City":
						model.City = reader.ReadAsString();
						break;
					case "CompanyId":
						model.CompanyId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Country":
						model.Country = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						// A JSON null creation time becomes new DateTime(), which is
						// DateTime.MinValue.
						model.CreatedDateTime = (reader.ReadAsDateTime() ?? new DateTime());
						break;
					case "CreatedUserId":
						model.CreatedUserId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "DateOfHire":
						// Nullable date: "DateOfHire": null stays null rather than MinValue.
						model.DateOfHire = reader.ReadAsDateTime();
						break;
					case "DateOfTermination":
						// A null termination date is kept as null, so it stays distinguishable
						// from a real date.
						model.DateOfTermination = reader.ReadAsDateTime();
						break;
					case "Department":
						model.Department = reader.ReadAsString();
						break;
					case "EmployeeNumber":
						model.EmployeeNumber = reader.ReadAsString();
						break;
					case "FaxNumber":
						model.FaxNumber = reader.ReadAsString();
						break;
					case "Id":
						model.Id = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "IsDeleted":
						model.IsDeleted = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "IsMobile":
						// IsMobile keeps null, unlike the required IsDeleted and Active flags.
						model.IsMobile = reader.ReadAsBoolean();
						break;
					case "LastLoggedInDateTime":
						// Nullable like the other optional dates: a JSON null stays null.
						model.LastLoggedInDateTime = reader.ReadAsDateTime();
						break;
					case "Notes":
						model.Notes = reader.ReadAsString();
						break;
					case "PinNumber":
						model.PinNumber = reader.ReadAsString();
						break;
					case "PostalCode":
						model.PostalCode = reader.ReadAsString();
						break;
					case "Region":
						model.Region = reader.ReadAsString();
						break;
					case "SourceWarehouse":
						model.SourceWarehouse = reader.ReadAsString();
						break;
					case "SubRegion":
						model.SubRegion = reader.ReadAsString();
						break;
					case "TelephoneNumber":
						model.TelephoneNumber = reader.ReadAsString();
						break;
					case "UserId":
						// UserId has no null state; a JSON null yields 0.
						model.UserId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Company":
						// Move to the value token so a JSON null can be caught before
						// deserializing Company.
						reader.Read();
						model.Company = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Company>(reader);
						break;
					case "User":
						// The same step-then-check applies to User; the serializer is only called
						// for a non-null token.
						reader.Read();
						model.User = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<User>(reader);
						break;
					case "CompanyUserRole":
						// The list is read from its array start with no null check; the serializer
						// consumes the array up to its end token.
						reader.Read();
						model.CompanyUserRole = serializer.Deserialize<System.Collections.Generic.List<CompanyUserRole>>(reader);
						break;
					default:
						// For example, "UDF1": "A" stores "A" under "UDF1", and a later "UDF1"
						// replaces it.
						if (memberName.StartsWith("UDF"))
						{
							model.UserDefinedValuesFromServer[memberName] = reader.ReadAsString();
						}
						else
						{
							// If we don't recognize the property, advance to the next item
							reader.Skip();
						}
						break;
				}
			}
			return model;
		}
		
		public override Boolean CanConvert(System.Type objectType)
		{
			return (objectType == typeof(CompanyUser));
		}
		
		/// <summary>
		/// False means serialization bypasses this converter, so only reading is customised.
		/// </summary>
		public override Boolean CanWrite
		{
			get
			{
				return false;
			}
		}
	}
	
}
