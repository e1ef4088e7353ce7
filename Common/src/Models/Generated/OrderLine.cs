/*
 * OrderLine is one line of an order segment, stored by SQLite-net from its scalar properties and
 * serialized by Json.NET through OrderLine_JsonConverter. Its quantities, costs and prices are
 * nullable doubles, and many carry [Required], so a freshly built line holds nulls that fail
 * validation until each is set. Integer foreign keys sit beside [Ignore] navigation objects and
 * child collections. The backed setters only skip equal values, so a key and its object never
 * update each other. LineType is free text, and the five constants give texts for it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Common.Services;
using System.Web;
using SQLite;

namespace Common.Models.Generated
{	
	[JsonConverter(typeof(OrderLine_JsonConverter))]
	public partial class OrderLine : ModelEntity
	{

		#region Table Constants

			/// <summary>
			/// The five line-type texts are ordinary constants, not tied to the LineType setter;
			/// the longest, "ServiceTech" at 11 characters, is within LINETYPE_MAXLENGTH of 50.
			/// </summary>
			public const string InspectionLineType = "Inspection";
			public const string ServiceTechLineType = "ServiceTech";
			public const string TaskLineType = "Task";
			public const string InventoryLineType = "Inventory";
			public const string ResourceLineType = "Resource";
			/// <summary>
			/// No setter checks these limits; for example, a 1200-character Description is stored
			/// as given.
			/// </summary>
			[JsonIgnore]
			public const int DESCRIPTION_MAXLENGTH = 1000;
			[JsonIgnore]
			public const int EXTERNALID_MAXLENGTH = 100;
			[JsonIgnore]
			public const int EXTERNALNUMBER_MAXLENGTH = 250;
			[JsonIgnore]
			public const int ITEMNUMBER_MAXLENGTH = 250;
			[JsonIgnore]
			public const int LINETYPE_MAXLENGTH = 50;
			[JsonIgnore]
			public const int NOTES_MAXLENGTH = -1;

		#endregion

		#region JsonIgnore Properties

			/// <summary>
			/// MobileId defaults to Guid.Empty, since Guid is a value type and nothing here assigns
			/// a new one.
			/// </summary>
			[JsonIgnore]
			public Guid MobileId { get; set; }

			[JsonIgnore]
			public DateTime? PostedDateTime { get; set; }

			[JsonIgnore]
			public double? TotalActualTimeHours { get; set; }

			/// <summary>
			/// BasePrice is a non-nullable double, so it reads 0 rather than null until set, unlike
			/// the nullable price fields further down.
			/// </summary>
			[JsonIgnore]
			public double BasePrice { get; set; }

			[JsonIgnore]
			public bool? IgnorePostDelay { get; set; }

			#region Client Side Properties

			/// <summary>
			/// [Ignore] keeps this collection off the SQLite table, which has no column type for
			/// it, and [JsonIgnore] keeps it out of the JSON attributes; it stays null until
			/// assigned.
			/// </summary>
			[Ignore]
			[JsonIgnore]
			public IEnumerable<IFailedRequestAttempt> FailedRequestAttempts { get; set; }

			#endregion

		#endregion

		#region ModelEntity Properties

			/// <summary>
			/// Id is the SQLite primary key; the other overrides add no logic to the base members.
			/// </summary>
			[SQLite.PrimaryKey]
			public override int Id { get; set; }
			
			public override DateTime CreatedDateTime { get; set; }
			
			public override int CreatedUserId { get; set; }
			
			public override DateTime LastUpdatedDateTime { get; set; }
			
			public override int LastUpdatedUserId { get; set; }
			
			public override DateTime? DeletedDateTime { get; set; }
			
			public override bool IsDeleted { get; set; }
			

		#endregion

		#region Entity Properties

			/// <summary>
			/// On a nullable double, [Required] fails validation only for null. A line with
			/// ActualTime 0 is valid, while a new line, whose field starts null, is not.
			/// </summary>
			[Required]
			public double? ActualTime { get; set; } 
			
			[Ignore]
			public IEnumerable<AppointmentTravelLog> AppointmentTravelLog { get; set; } 
			
			public double? Balance { get; set; } 
			
			/// <summary>
			/// For bool? fields, [Required] accepts both true and false and rejects only null, so
			/// Billed and the other flags must be set explicitly before validation.
			/// </summary>
			[Required]
			public bool? Billed { get; set; } 
			
			/// <summary>
			/// Equal values, including null to null, return early; the setter neither looks up the
			/// employee nor touches CompletedByUser.
			/// </summary>
			[ForeignKey]
			public int? CompletedByUserId
			{
				get { return _completedByUserId; }
				set
				{
					if (_completedByUserId == value)
						return;

					_completedByUserId = value;
				}
			}
			private int? _completedByUserId;

			public DateTime? CompletedDateTime { get; set; } 
			
			[Required]
			public bool? CoveredByContract { get; set; } 
			
			[Required]
			public bool? CoveredByWarranty { get; set; } 
			
			[ForeignKey]
			public int? CraftId
			{
				get { return _craftId; }
				set
				{
					if (_craftId == value)
						return;

					_craftId = value;
				}
			}
			private int? _craftId;

			[ForeignKey]
			public int? CreatedFromId
			{
				get { return _createdFromId; }
				set
				{
					if (_createdFromId == value)
						return;

					_createdFromId = value;
				}
			}
			private int? _createdFromId;

			public double? CreditQuantity { get; set; } 
			
			public string Description
			{
				get { return _description; }
				set
				{
					if (_description == value)
						return;

					_description = value;
				}
			}
			private string _description;

			public double? DiscountPercent { get; set; } 
			
			[Required]
			public bool? DocumentsPrinted { get; set; } 
			
			/// <summary>
			/// ExtendedCost and ExtendedPrice are stored values. Nothing here derives them from
			/// Quantity, UnitCost or UnitPrice, so changing those leaves these as they were.
			/// </summary>
			public double? ExtendedCost { get; set; } 
			
			public double? ExtendedPrice { get; set; } 
			
			[ForeignKey]
			public string ExternalId
			{
				get { return _externalId; }
				set
				{
					if (_externalId == value)
						return;

					_externalId = value;
				}
			}
			private string _externalId;

			public string ExternalNumber
			{
				get { return _externalNumber; }
				set
				{
					if (_externalNumber == value)
						return;

					_externalNumber = value;
				}
			}
			private string _externalNumber;

			[ForeignKey]
			public int? InspectionId
			{
				get { return _inspectionId; }
				set
				{
					if (_inspectionId == value)
						return;

					_inspectionId = value;
				}
			}
			private int? _inspectionId;

			[ForeignKey]
			public int? InspectionResultId
			{
				get { return _inspectionResultId; }
				set
				{
					if (_inspectionResultId == value)
						return;

					_inspectionResultId = value;
				}
			}
			private int? _inspectionResultId;

			[ForeignKey]
			public int? InventoryId
			{
				get { return _inventoryId; }
				set
				{
					if (_inventoryId == value)
						return;

					_inventoryId = value;
				}
			}
			private int? _inventoryId;

			public string ItemNumber
			{
				get { return _itemNumber; }
				set
				{
					if (_itemNumber == value)
						return;

					_itemNumber = value;
				}
			}
			private string _itemNumber;

			[ForeignKey]
			public int? JCCostTypeId
			{
				get { return _jcCostTypeId; }
				set
				{
					if (_jcCostTypeId == value)
						return;

					_jcCostTypeId = value;
				}
			}
			private int? _jcCostTypeId;

			[ForeignKey]
			public int? LaborClassId
			{
				get { return _laborClassId; }
				set
				{
					if (_laborClassId == value)
						return;

					_laborClassId = value;
				}
			}
			private int? _laborClassId;

			[ForeignKey]
			public int? LaborCodeId
			{
				get { return _laborCodeId; }
				set
				{
					if (_laborCodeId == value)
						return;

					_laborCodeId = value;
				}
			}
			private int? _laborCodeId;

			public DateTime? LastIntegratedDateTime { get; set; } 
			
			[Required]
			public int? LineNumber { get; set; } 
			
			/// <summary>
			/// LineType accepts any text, including null or texts outside the five constants above,
			/// and string == compares against those constants case-sensitively.
			/// </summary>
			public string LineType
			{
				get { return _lineType; }
				set
				{
					if (_lineType == value)
						return;

					_lineType = value;
				}
			}
			private string _lineType;

			public string Notes
			{
				get { return _notes; }
				set
				{
					if (_notes == value)
						return;

					_notes = value;
				}
			}
			private string _notes;

			[Required]
			public bool? NotInitialCreation { get; set; } 
			
			/// <summary>
			/// OrderLineActualTime and ServiceTechOrderLine are both ActualTime collections kept
			/// off the table; they are separate properties, so filling one does not fill the other.
			/// </summary>
			[Ignore]
			public IEnumerable<ActualTime> OrderLineActualTime { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderLineAppointment> OrderLineAppointment { get; set; } 
			
			[Ignore]
			public IEnumerable<OrderLineAttachment> OrderLineAttachment { get; set; } 
			
			[ForeignKey]
			public int? OrderLineStatusId
			{
				get { return _orderLineStatusId; }
				set
				{
					if (_orderLineStatusId == value)
						return;

					_orderLineStatusId = value;
				}
			}
			private int? _orderLineStatusId;

			[ForeignKey]
			public int? OrderOperationId
			{
				get { return _orderOperationId; }
				set
				{
					if (_orderOperationId == value)
						return;

					_orderOperationId = value;
				}
			}
			private int? _orderOperationId;

			/// <summary>
			/// The order-level and segment-level billed and posted quantities are four independent
			/// [Required] doubles; no code here keeps them in step with Quantity.
			/// </summary>
			[Required]
			public double? OrderQuantityBilled { get; set; } 
			
			[Required]
			public double? OrderQuantityPosted { get; set; } 
			
			/// <summary>
			/// OrderSegmentId is the only foreign key here marked [Required], so validation fails
			/// for a line not assigned to a segment.
			/// </summary>
			[Required]
			[ForeignKey]
			public int? OrderSegmentId
			{
				get { return _orderSegmentId; }
				set
				{
					if (_orderSegmentId == value)
						return;

					_orderSegmentId = value;
				}
			}
			private int? _orderSegmentId;

			/// <summary>
			/// The original cost and price fields are plain values beside the current ones; no
			/// setter copies a price into them when UnitPrice or UnitCost changes.
			/// </summary>
			public double? OriginalCost { get; set; } 
			
			public double? OriginalExtendedCost { get; set; } 
			
			public double? OriginalExtendedPrice { get; set; } 
			
			public double? OriginalPrice { get; set; } 
			
			[Required]
			public bool? PayCommission { get; set; } 
			
			[Ignore]
			public IEnumerable<PaymentLine> PaymentLine { get; set; } 
			
			[ForeignKey]
			public int? PayTypeId
			{
				get { return _payTypeId; }
				set
				{
					if (_payTypeId == value)
						return;

					_payTypeId = value;
				}
			}
			private int? _payTypeId;

			public double? PreviousProperPrice { get; set; } 
			
			public DateTime? PromiseDate { get; set; } 
			
			/// <summary>
			/// Quantity, QuantityShipped and QuantityToShip are set independently; nothing here
			/// checks that shipped plus to-ship matches the ordered quantity.
			/// </summary>
			[Required]
			public double? Quantity { get; set; } 
			
			[Required]
			public double? QuantityShipped { get; set; } 
			
			[Required]
			public double? QuantityToShip { get; set; } 
			
			[ForeignKey]
			public int? RepairItemId
			{
				get { return _repairItemId; }
				set
				{
					if (_repairItemId == value)
						return;

					_repairItemId = value;
				}
			}
			private int? _repairItemId;

			[ForeignKey]
			public int? ResourceId
			{
				get { return _resourceId; }
				set
				{
					if (_resourceId == value)
						return;

					_resourceId = value;
				}
			}
			private int? _resourceId;

			public double? ReturnQuantity { get; set; } 
			
			[ForeignKey]
			public int? RevenueCodeId
			{
				get { return _revenueCodeId; }
				set
				{
					if (_revenueCodeId == value)
						return;

					_revenueCodeId = value;
				}
			}
			private int? _revenueCodeId;

			[ForeignKey]
			public int? SACId
			{
				get { return _sacId; }
				set
				{
					if (_sacId == value)
						return;

					_sacId = value;
				}
			}
			private int? _sacId;

			[ForeignKey]
			public int? SBOMLineId
			{
				get { return _sbomLineId; }
				set
				{
					if (_sbomLineId == value)
						return;

					_sbomLineId = value;
				}
			}
			private int? _sbomLineId;

			[Required]
			public double? SegmentQuantityBilled { get; set; } 
			
			[Required]
			public double? SegmentQuantityPosted { get; set; } 
			
			[Ignore]
			public IEnumerable<SerialNumber> SerialNumber { get; set; } 
			
			[ForeignKey]
			public int? ServiceTechId
			{
				get { return _serviceTechId; }
				set
				{
					if (_serviceTechId == value)
						return;

					_serviceTechId = value;
				}
			}
			private int? _serviceTechId;

			[Ignore]
			public IEnumerable<ActualTime> ServiceTechOrderLine { get; set; } 
			
			[ForeignKey]
			public int? SMCostTypeId
			{
				get { return _smCostTypeId; }
				set
				{
					if (_smCostTypeId == value)
						return;

					_smCostTypeId = value;
				}
			}
			private int? _smCostTypeId;

			[ForeignKey]
			public int? SourceWarehouseId
			{
				get { return _sourceWarehouseId; }
				set
				{
					if (_sourceWarehouseId == value)
						return;

					_sourceWarehouseId = value;
				}
			}
			private int? _sourceWarehouseId;

			[Required]
			public double? SuggestedCost { get; set; } 
			
			[Required]
			public double? SuggestedPrice { get; set; } 
			
			[ForeignKey]
			public int? TaskId
			{
				get { return _taskId; }
				set
				{
					if (_taskId == value)
						return;

					_taskId = value;
				}
			}
			private int? _taskId;

			[Required]
			public bool? Taxable { get; set; } 
			
			[Required]
			public double? UnitCost { get; set; } 
			
			[ForeignKey]
			public int? UnitOfMeasureId
			{
				get { return _unitOfMeasureId; }
				set
				{
					if (_unitOfMeasureId == value)
						return;

					_unitOfMeasureId = value;
				}
			}
			private int? _unitOfMeasureId;

			[Required]
			public double? UnitPrice { get; set; } 
			
			[Required]
			public bool? UpdateEquipment { get; set; } 
			
			/// <summary>
			/// byte? holds null or a value from 0 to 255.
			/// </summary>
			public byte? VistaSMCo { get; set; } 
			

		#endregion

		#region Navigation Properties

			/// <summary>
			/// Navigation objects are [Ignore] and start null. CompletedByUser is an Employee and
			/// SourceWarehouse a Warehouse, while CreatedFromId, OrderOperationId, SACId and
			/// SBOMLineId have no object here.
			/// </summary>
			[Ignore]
			public Employee CompletedByUser { get; set; }

			[Ignore]
			public Craft Craft { get; set; }

			[Ignore]
			public Inspection Inspection { get; set; }

			[Ignore]
			public InspectionResult InspectionResult { get; set; }

			[Ignore]
			public Inventory Inventory { get; set; }

			[Ignore]
			public JCCostType JCCostType { get; set; }

			[Ignore]
			public LaborClass LaborClass { get; set; }

			[Ignore]
			public LaborCode LaborCode { get; set; }

			[Ignore]
			public OrderLineStatus OrderLineStatus { get; set; }

			[Ignore]
			public OrderSegment OrderSegment { get; set; }

			[Ignore]
			public PayType PayType { get; set; }

			[Ignore]
			public RepairItem RepairItem { get; set; }

			[Ignore]
			public Resource Resource { get; set; }

			[Ignore]
			public RevenueCode RevenueCode { get; set; }

			[Ignore]
			public ServiceTech ServiceTech { get; set; }

			[Ignore]
			public SMCostType SMCostType { get; set; }

			[Ignore]
			public Warehouse SourceWarehouse { get; set; }

			[Ignore]
			public Task Task { get; set; }

			[Ignore]
			public UnitOfMeasure UnitOfMeasure { get; set; }

		#endregion

	}
}
