/* This file has been generated.  Do not change it. */

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using Common.Models;
using Common.Extensions;

namespace Common.Models.Generated
{
	/// <summary>
	/// This converter reads a Payment from a JSON object, including its related employees,
	/// customer, order, method, status, location histories, signature and list of payment lines.
	/// Writing is left to default serialization.
	/// </summary>
	public class Payment_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Payment));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Any token other than the start of an object, such as a JSON null, makes the result
			// null.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			// Each call builds a new Payment and ignores existingValue. Properties missing from
			// the JSON keep whatever the constructor sets.
			Payment instance = new Payment();
			string lastPropertyName = string.Empty;

			// One property is handled per pass. The loop stops on the closing brace, so the reader
			// ends on EndObject.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				// Names are matched exactly, including case. A name that appears twice leaves the
				// later value in place.
				switch (propertyName = lastPropertyName = reader.Value.ToString())
				{
					case "AllocatedAmount" :
					{
						// Amounts read with GetValueOrDefault turn a JSON null into 0.0. For
						// example, {"AllocatedAmount": null} stores 0, and {"AllocatedAmount": 12}
						// stores 12.0.
						instance.AllocatedAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "CancelledDateTime" :
					{
						// CancelledDateTime is nullable, so a JSON null stays null. The pending,
						// processed, reconciled and rejected times below are read the same way.
						instance.CancelledDateTime = reader.ReadAsDateTime();
						break;
					}
					case "CashReceiptId" :
					{
						// CashReceiptId keeps null as null, unlike PaymentMethodId, which becomes
						// 0.
						instance.CashReceiptId = reader.ReadAsInt32();
						break;
					}
					case "CollectedUserId" :
					{
						instance.CollectedUserId = reader.ReadAsInt32();
						break;
					}
					case "CreatedDateTime" :
					{
						instance.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					}
					case "CreatedUserId" :
					{
						instance.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "CustomerId" :
					{
						instance.CustomerId = reader.ReadAsInt32();
						break;
					}
					case "DiscountAmount" :
					{
						instance.DiscountAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "ExternalReferenceNumber" :
					{
						instance.ExternalReferenceNumber = reader.ReadAsString();
						break;
					}
					case "Id" :
					{
						instance.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "IsDeleted" :
					{
						instance.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					}
					case "OrderId" :
					{
						// OrderId and CustomerId stay nullable, so a JSON null leaves them null.
						instance.OrderId = reader.ReadAsInt32();
						break;
					}
					case "PaidExternalPaymentNumber" :
					{
						instance.PaidExternalPaymentNumber = reader.ReadAsString();
						break;
					}
					case "PaymentAgency" :
					{
						instance.PaymentAgency = reader.ReadAsString();
						break;
					}
					case "PaymentAgencyStatus" :
					{
						instance.PaymentAgencyStatus = reader.ReadAsString();
						break;
					}
					case "PaymentAmount" :
					{
						instance.PaymentAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "PaymentDateTime" :
					{
						// PaymentDateTime is non-nullable, so a JSON null becomes
						// DateTime.MinValue.
						instance.PaymentDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					}
					case "PaymentMethodId" :
					{
						// PaymentMethodId falls back to 0 when the JSON value is null.
						instance.PaymentMethodId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "PaymentNumber" :
					{
						instance.PaymentNumber = reader.ReadAsString();
						break;
					}
					case "PaymentStatusId" :
					{
						// PaymentStatusId is nullable and keeps a JSON null as null.
						instance.PaymentStatusId = reader.ReadAsInt32();
						break;
					}
					case "PendingDateTime" :
					{
						instance.PendingDateTime = reader.ReadAsDateTime();
						break;
					}
					case "PlannedExternalPaymentNumber" :
					{
						instance.PlannedExternalPaymentNumber = reader.ReadAsString();
						break;
					}
					case "PostPaymentTechLocationHistoryId" :
					{
						// Both location-history ids are nullable, and the nested objects for them
						// are read further down.
						instance.PostPaymentTechLocationHistoryId = reader.ReadAsInt32();
						break;
					}
					case "PrePaymentTechLocationHistoryId" :
					{
						instance.PrePaymentTechLocationHistoryId = reader.ReadAsInt32();
						break;
					}
					case "PreviousPaidAmount" :
					{
						// PreviousPaidAmount, TaxAmount, TotalAmount and TotalPaidAmount all turn
						// a JSON null into 0.0.
						instance.PreviousPaidAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "ProcessedDateTime" :
					{
						instance.ProcessedDateTime = reader.ReadAsDateTime();
						break;
					}
					case "ReconciledDateTime" :
					{
						instance.ReconciledDateTime = reader.ReadAsDateTime();
						break;
					}
					case "ReconciledUserId" :
					{
						instance.ReconciledUserId = reader.ReadAsInt32();
						break;
					}
					case "ReferenceNumber" :
					{
						instance.ReferenceNumber = reader.ReadAsString();
						break;
					}
					case "RejectedDateTime" :
					{
						instance.RejectedDateTime = reader.ReadAsDateTime();
						break;
					}
					case "SignatureId" :
					{
						// SignatureId keeps a JSON null as null.
						instance.SignatureId = reader.ReadAsInt32();
						break;
					}
					case "TaxAmount" :
					{
						instance.TaxAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "TotalAmount" :
					{
						instance.TotalAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "TotalPaidAmount" :
					{
						instance.TotalPaidAmount = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "CollectedUser" :
					{
						// The reader steps onto the value so a null CollectedUser can be detected
						// before deserializing.
						reader.Read();
						// CollectedUser is read as an Employee. A non-null value goes through the
						// serializer, so a converter registered for Employee is used.
						instance.CollectedUser = reader.TokenType == JsonToken.Null ? null : (Employee)serializer.Deserialize<Employee>(reader);
						break;
					}
					case "Customer" :
					{
						reader.Read();
						instance.Customer = reader.TokenType == JsonToken.Null ? null : (Customer)serializer.Deserialize<Customer>(reader);
						break;
					}
					case "Order" :
					{
						reader.Read();
						instance.Order = reader.TokenType == JsonToken.Null ? null : (Order)serializer.Deserialize<Order>(reader);
						break;
					}
					case "PaymentMethod" :
					{
						reader.Read();
						instance.PaymentMethod = reader.TokenType == JsonToken.Null ? null : (PaymentMethod)serializer.Deserialize<PaymentMethod>(reader);
						break;
					}
					case "PaymentStatus" :
					{
						reader.Read();
						instance.PaymentStatus = reader.TokenType == JsonToken.Null ? null : (PaymentStatus)serializer.Deserialize<PaymentStatus>(reader);
						break;
					}
					case "PostPaymentTechLocationHistory" :
					{
						reader.Read();
						// Both the pre-payment and post-payment histories are deserialized as
						// TechLocationHistory objects, and a null is stored as null.
						instance.PostPaymentTechLocationHistory = reader.TokenType == JsonToken.Null ? null : (TechLocationHistory)serializer.Deserialize<TechLocationHistory>(reader);
						break;
					}
					case "PrePaymentTechLocationHistory" :
					{
						reader.Read();
						instance.PrePaymentTechLocationHistory = reader.TokenType == JsonToken.Null ? null : (TechLocationHistory)serializer.Deserialize<TechLocationHistory>(reader);
						break;
					}
					case "ReconciledUser" :
					{
						reader.Read();
						// ReconciledUser is also read as an Employee.
						instance.ReconciledUser = reader.TokenType == JsonToken.Null ? null : (Employee)serializer.Deserialize<Employee>(reader);
						break;
					}
					case "Signature" :
					{
						reader.Read();
						instance.Signature = reader.TokenType == JsonToken.Null ? null : (Signature)serializer.Deserialize<Signature>(reader);
						break;
					}
					case "PaymentLine" :
					{
						// The reader moves onto the array's opening token before the list is
						// handed to the serializer.
						reader.Read();
						// The list is deserialized without a null test. Json.NET's Deserialize
						// returns null for a null token, and an array such as [{...}, {...}]
						// becomes a List with two PaymentLine items.
						instance.PaymentLine = serializer.Deserialize<List<PaymentLine>>(reader);
						break;
					}
					default:
					{
						// UDF-prefixed properties are stored as strings in
						// UserDefinedValuesFromServer under their own names.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skip passes over the whole unknown value, nested objects and arrays
							// included.
							reader.Skip();
						}
						break;
					}
				}
			}

			return instance;
		}

		public override bool CanConvert(Type objectType)
		{
			// Only the exact Payment type is matched, so derived types are not handled here.
			return objectType == typeof(Payment);
		}

		/// <summary>
		/// Returning false keeps Json.NET from calling WriteJson, so payments are written with
		/// default serialization.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
