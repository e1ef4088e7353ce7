/*
 * Turns a JSON object into a Vendor, reading each property as it arrives instead of relying on
 * reflection. Address, contact and identifier fields are read as strings. Flags, ids and dates are
 * read with typed ReadAs calls, and a JSON null either becomes the type default or stays null,
 * depending on whether the property is nullable. LastUpdatedUser, PurchaseOrderPayTerms, ShipVia
 * and Terms are deserialized as nested objects, and the PurchaseOrder array as a list, all through
 * the serializer. Names starting with UDF go into the item's dynamic-value dictionary, and other
 * unknown names are skipped. Writing is left to the serializer, because CanWrite is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class Vendor_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(Vendor) );
		}

		/// <summary>
		/// The reader must be on the object's opening token. Each loop pass reads one name and
		/// exactly one value, so it ends on the closing brace. Properties not present in the JSON
		/// keep whatever the new Vendor's constructor set.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// A JSON null or any other non-object token returns null without further reading.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			Vendor item = new Vendor( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				// The name is captured in propName so the default branch can test and store it.
				switch ((propName = reader.Value.ToString( ) )) {
					case "Address1":
						item.Address1 = reader.ReadAsString( );
						break;
					case "Address2":
						item.Address2 = reader.ReadAsString( );
						break;
					case "Address3":
						item.Address3 = reader.ReadAsString( );
						break;
					case "Attention":
						item.Attention = reader.ReadAsString( );
						break;
					case "C1099":
						// A null flag is read as false, because the property is non-nullable.
						item.C1099 = reader.ReadAsBoolean( ) ?? default(bool);
						break;
					case "City":
						item.City = reader.ReadAsString( );
						break;
					case "ContactName":
						item.ContactName = reader.ReadAsString( );
						break;
					case "Country":
						item.Country = reader.ReadAsString( );
						break;
					case "CreatedDateTime":
						// A null creation date becomes DateTime.MinValue, while DeletedDateTime
						// and LastIntegratedDateTime below keep null.
						item.CreatedDateTime = reader.ReadAsDateTime( ) ?? default(DateTime);
						break;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "DeletedDateTime":
						item.DeletedDateTime = reader.ReadAsDateTime( );
						break;
					case "Email":
						item.Email = reader.ReadAsString( );
						break;
					case "Ext":
						item.Ext = reader.ReadAsString( );
						break;
					case "ExternalId":
						item.ExternalId = reader.ReadAsString( );
						break;
					case "ExternalNumber":
						item.ExternalNumber = reader.ReadAsString( );
						break;
					case "Fax":
						item.Fax = reader.ReadAsString( );
						break;
					case "FederalIdNumber":
						item.FederalIdNumber = reader.ReadAsString( );
						break;
					case "FederalIdTypeId":
						// Id fields like this one are nullable, so a JSON null stays null; Id,
						// CreatedUserId and LastUpdatedUserId instead fall back to 0.
						item.FederalIdTypeId = reader.ReadAsInt32( );
						break;
					case "FOBId":
						item.FOBId = reader.ReadAsInt32( );
						break;
					case "Id":
						item.Id = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "IsActive":
						item.IsActive = reader.ReadAsBoolean( ) ?? default(bool);
						break;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean( ) ?? default(bool);
						break;
					case "LastIntegratedDateTime":
						item.LastIntegratedDateTime = reader.ReadAsDateTime( );
						break;
					case "LastUpdatedDateTime":
						// A JSON null is stored as DateTime.MinValue, so a missing update time is
						// indistinguishable from that minimum value.
						item.LastUpdatedDateTime = reader.ReadAsDateTime( ) ?? default(DateTime);
						break;
					case "LastUpdatedUserId":
						item.LastUpdatedUserId = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "LeadTime":
						// Read as a nullable double; a JSON null stays null.
						item.LeadTime = reader.ReadAsDouble( );
						break;
					case "LinkSortName":
						item.LinkSortName = reader.ReadAsBoolean( ) ?? default(bool);
						break;
					case "Notes":
						item.Notes = reader.ReadAsString( );
						break;
					case "PostalCode":
						item.PostalCode = reader.ReadAsString( );
						break;
					case "PurchaseOrderPayTermsId":
						item.PurchaseOrderPayTermsId = reader.ReadAsInt32( );
						break;
					case "Region":
						item.Region = reader.ReadAsString( );
						break;
					case "ShipViaId":
						item.ShipViaId = reader.ReadAsInt32( );
						break;
					case "SortName":
						item.SortName = reader.ReadAsString( );
						break;
					case "SubRegion":
						item.SubRegion = reader.ReadAsString( );
						break;
					case "TelephoneNumber":
						item.TelephoneNumber = reader.ReadAsString( );
						break;
					case "TermsId":
						item.TermsId = reader.ReadAsInt32( );
						break;
					case "VendorName":
						item.VendorName = reader.ReadAsString( );
						break;
					case "VendorNumber":
						item.VendorNumber = reader.ReadAsString( );
						break;
					case "VendorStatusId":
						item.VendorStatusId = reader.ReadAsInt32( );
						break;
					case "VendorTypeId":
						item.VendorTypeId = reader.ReadAsInt32( );
						break;
					case "VistaVendorGroup":
						item.VistaVendorGroup = reader.ReadAsByte( );
						break;
					case "LastUpdatedUser":
						// Moves onto the value so a JSON null can be turned into null before any
						// nested object is deserialized.
						reader.Read( );
						item.LastUpdatedUser = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Employee>(reader);
						break;
					case "PurchaseOrderPayTerms":
						reader.Read( );
						item.PurchaseOrderPayTerms = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.PurchaseOrderPayTerms>(reader);
						break;
					case "ShipVia":
						reader.Read( );
						item.ShipVia = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ShipVia>(reader);
						break;
					case "Terms":
						reader.Read( );
						item.Terms = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Terms>(reader);
						break;
					case "PurchaseOrder":
						// Positions the reader on the array's opening token so Deserialize reads
						// the whole list.
						reader.Read( );
						// There is no explicit null test here; for a JSON null the serializer
						// returns null for the list.
						item.PurchaseOrder = serializer.Deserialize<List<Common.Models.Generated.PurchaseOrder>>(reader);
						break;
					default:
						//this is a dynamic property so it is stored in a special dictionary
						if ( propName.StartsWith( "UDF" ) ) {
							// Only names with an uppercase UDF prefix are kept, as strings keyed
							// by the full name; a repeated name overwrites the earlier entry.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Skips the whole value, nested objects and arrays included, keeping
							// the loop on property names.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Exact type match; subclasses of Vendor are not claimed.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( Vendor );
		}

		/// <summary>
		/// False stops the serializer from routing writes through WriteJson, so output uses its
		/// default handling.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}
	}
}
