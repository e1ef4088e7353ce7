/*
 * Holds one payment record for the local SQLite store and JSON exchange. It carries amounts as
 * nullable doubles, lifecycle timestamps, reference strings and integer foreign keys to customer,
 * order, method, status, signature, employees and tech location history. The related objects and
 * the PaymentLine children are excluded from the table by [Ignore], and nothing in this class
 * loads or sets them. The Linked Properties region keeps extra values out of JSON while leaving
 * them as mapped columns.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using SQLite;
    using Newtonsoft.Json;
    using Common.Extensions;
    using Common.Services;
    /// <summary>
    /// Payment
    /// </summary>
    [JsonConverter(typeof(Payment_JsonConverter))]
    public class Payment : ModelEntity
	{
		#region METADATA CONSTANTS
		/// <summary>
		/// Length limits for the matching string columns: PaymentNumber and ReferenceNumber are
		/// limited to 50 characters, and the external and agency strings to 250. No code in this
		/// class truncates or rejects longer values.
		/// </summary>
		[JsonIgnore()]
		public const int EXTERNALREFERENCENUMBER_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int PAIDEXTERNALPAYMENTNUMBER_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int PAYMENTAGENCY_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int PAYMENTAGENCYSTATUS_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int PAYMENTNUMBER_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int PLANNEDEXTERNALPAYMENTNUMBER_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int REFERENCENUMBER_MAXLENGTH = 50;
		#endregion

		#region Linked Properties

		/// <summary>
		/// These carry [JsonIgnore] but not [Ignore], so sqlite-net still stores them locally while
		/// they are kept out of JSON.
		/// </summary>
		[JsonIgnore]
		public DateTime? PrePaymentLocationCollected { get; set; }

		[JsonIgnore]
		public double? StartLatitude { get; set; }

		[JsonIgnore]
		public double? StartLongitude { get; set; }

		[JsonIgnore]
		public int? CollectedServiceTechId { get; set; }

		[JsonIgnore]
		public string GroupCorrelationId { get; set; }

		[JsonIgnore]
		public DateTime? MobileReceivedDateTime { get; set; }
		#endregion

		/// <summary>
		/// Id and the audit fields override ModelEntity members, and [PrimaryKey] on the override
		/// makes Id the table key.
		/// </summary>
		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		/// <summary>
		/// [Required] sits on nullable types here and below, so the CLR type itself still allows
		/// null; only code that reads the attribute enforces a value.
		/// </summary>
		[Required]
		public double? AllocatedAmount { get; set; }

		public DateTime? CancelledDateTime { get; set; }

		[ForeignKey]
		public int? CashReceiptId { get; set; }

		[ForeignKey]
		public int? CollectedUserId { get; set; }

		[ForeignKey]
		public int? CustomerId { get; set; }

		[Required]
		public double? DiscountAmount { get; set; }

		public string ExternalReferenceNumber { get; set; }

		[ForeignKey]
		public int? OrderId { get; set; }

		public string PaidExternalPaymentNumber { get; set; }

		public string PaymentAgency { get; set; }

		public string PaymentAgencyStatus { get; set; }

		[Required]
		public double? PaymentAmount { get; set; }

		[Required]
		public DateTime? PaymentDateTime { get; set; }
		/// <summary>
		/// Not mapped to a column and starts null, so enumerating it before it is assigned throws.
		/// </summary>
		[Ignore]
		public System.Collections.Generic.IEnumerable<PaymentLine> PaymentLine { get; set; }

		[Required]
		[ForeignKey]
		public int? PaymentMethodId { get; set; }

		[Required]
		public string PaymentNumber { get; set; }

		[ForeignKey]
		public int? PaymentStatusId { get; set; }

		public DateTime? PendingDateTime { get; set; }

		public string PlannedExternalPaymentNumber { get; set; }

		[ForeignKey]
		public int? PostPaymentTechLocationHistoryId { get; set; }

		[ForeignKey]
		public int? PrePaymentTechLocationHistoryId { get; set; }

		[Required]
		public double? PreviousPaidAmount { get; set; }

		public DateTime? ProcessedDateTime { get; set; }

		public DateTime? ReconciledDateTime { get; set; }

		[ForeignKey]
		public int? ReconciledUserId { get; set; }

		public string ReferenceNumber { get; set; }

		public DateTime? RejectedDateTime { get; set; }

		[ForeignKey]
		public int? SignatureId { get; set; }

		[Required]
		public double? TaxAmount { get; set; }

		[Required]
		public double? TotalAmount { get; set; }

		[Required]
		public double? TotalPaidAmount { get; set; }
		/// <summary>
		/// CollectedUser and ReconciledUser are both Employee, and the two TechLocationHistory
		/// properties share a type, so these objects are told apart only by their names.
		/// </summary>
		[Ignore]
		public Employee CollectedUser { get; set; }
		[Ignore]
		public Customer Customer { get; set; }
		[Ignore]
		public Order Order { get; set; }
		[Ignore]
		public PaymentMethod PaymentMethod { get; set; }
		[Ignore]
		public PaymentStatus PaymentStatus { get; set; }
		[Ignore]
		public TechLocationHistory PostPaymentTechLocationHistory { get; set; }
		[Ignore]
		public TechLocationHistory PrePaymentTechLocationHistory { get; set; }
		[Ignore]
		public Employee ReconciledUser { get; set; }
		[Ignore]
		public Signature Signature { get; set; }
	}
}
