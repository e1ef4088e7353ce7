/*
 * Carries one list per code table and lets callers walk all of them as a single sequence of
 * ModelEntity. GetAllObjects joins the lists in a fixed order and treats a null list as empty, so
 * a partly filled response still enumerates. ReleaseManagedResources drops every list reference
 * when the object is released through its Disposable base, after which GetAllObjects yields
 * nothing, so it has to be called before release.
 */
using Common.Models.Generated;
using System.Collections.Generic;
using System.Linq;

namespace Common.Models {
	public class TypedCodeResponse : ViewModels.Disposable {
		/// <summary>
		/// Element types must derive from ModelEntity for the Concat chain in GetAllObjects to
		/// compile; a list added here also needs a line in ReleaseManagedResources and in
		/// GetAllObjects, or it is neither cleared nor enumerated.
		/// </summary>
		public List<AppointmentStatus> AppointmentStatus { get; set; }
		public List<AppointmentStatusProgression> AppointmentStatusProgression { get; set; }
		public List<CallPriority> CallPriority { get; set; }
		public List<CallResolution> CallResolution { get; set; }
		public List<CallType> CallType { get; set; }
		public List<CaseSensitivity> CaseSensitivity { get; set; }
		public List<CommunicationType> CommunicationType { get; set; }
		public List<Component> Component { get; set; }
		public List<ContactInfoType> ContactInfoType { get; set; }
		public List<ContractStatus> ContractStatus { get; set; }
		public List<ContractType> ContractType { get; set; }
		public List<CustomerType> CustomerType { get; set; }
		public List<Details> Details { get; set; }
		public List<Division> Division { get; set; }
		public List<DocumentType> DocumentType { get; set; }
		public List<EquipmentStatus> EquipmentStatus { get; set; }
		public List<InventoryCostBasis> InventoryCostBasis { get; set; }
		public List<Job> Job { get; set; }
		public List<LaborCode> LaborCode { get; set; }
		public List<LaborType> LaborType { get; set; }
		public List<MeterType> MeterType { get; set; }
		public List<Modifier> Modifier { get; set; }
		public List<NoteType> NoteType { get; set; }
		public List<OrderLineStatus> OrderLineStatus { get; set; }
		public List<OrderLocation> OrderLocation { get; set; }
		public List<OrderStatus> OrderStatus { get; set; }
		public List<PaymentMethod> PaymentMethod { get; set; }
		public List<PaymentStatus> PaymentStatus { get; set; }
		public List<PONumberFormat> PONumberFormat { get; set; }
		public List<ProductCategory> ProductCategory { get; set; }
		public List<ProductSubProductCategory> ProductSubProductCategory { get; set; }
		public List<QuestionType> QuestionType { get; set; }
		public List<Reason> Reason { get; set; }
		public List<ServiceLevelAgreement> ServiceLevelAgreement { get; set; }
		public List<ShipVia> ShipVia { get; set; }
		public List<StatementFrequency> StatementFrequency { get; set; }
		public List<SubProductCategory> SubProductCategory { get; set; }
		public List<SystemUnitOfMeasure> SystemUnitOfMeasure { get; set; }
		public List<TaskType> TaskType { get; set; }
		public List<Terms> Terms { get; set; }
		public List<TechEventType> TechEventType { get; set; }
		public List<UnitOfMeasure> UnitOfMeasure { get; set; }
		public List<VolumeIndicator> VolumeIndicator { get; set; }
		public List<WarrantyType> WarrantyType { get; set; }
		
		#region Disposable
		/// <summary>
		/// Sets each list property to null, in an order that differs from the declarations but does
		/// not matter because the assignments are independent, then calls the base so its own
		/// cleanup still runs. Lists already handed to other code are not emptied; only this
		/// object's references go.
		/// </summary>
		protected override void ReleaseManagedResources() {
			AppointmentStatus = null;
			AppointmentStatusProgression = null;
			CallPriority = null;
			CallResolution = null;
			CallType = null;
			CaseSensitivity = null;
			CommunicationType = null;
			Component = null;
			ContactInfoType = null;
			ContractStatus = null;
			ContractType = null;
			CustomerType = null;
			Division = null;
			Details = null;
			DocumentType = null;
			EquipmentStatus = null;
			InventoryCostBasis = null;
			Job = null;
			LaborCode = null;
			LaborType = null;
			MeterType = null;
			Modifier = null;
			NoteType = null;
			OrderLineStatus = null;
			OrderLocation = null;
			OrderStatus = null;
			PaymentMethod = null;
			PaymentStatus = null;
			PONumberFormat = null;
			ProductCategory = null;
			ProductSubProductCategory = null;
			QuestionType = null;
			Reason = null;
			ServiceLevelAgreement = null;
			ShipVia = null;
			StatementFrequency = null;
			SubProductCategory = null;
			SystemUnitOfMeasure = null;
			TaskType = null;
			TechEventType = null;
			Terms = null;
			UnitOfMeasure = null;
			VolumeIndicator = null;
			WarrantyType = null;
			base.ReleaseManagedResources();
		}
		#endregion Disposable



		/// <summary>
		/// Builds a deferred sequence: each ?? is evaluated now, so the list objects present at
		/// call time are the ones enumerated even if the properties are nulled afterwards, while
		/// items added to those lists before enumeration still appear. Example: AppointmentStatus
		/// with 3 items, AppointmentStatusProgression null and CallPriority with 2 items yields the
		/// 3 statuses followed by the 2 priorities. Output order follows this chain, not the
		/// declarations, so TechEventType items come before Terms. The empty starting list only
		/// fixes the element type.
		/// </summary>
		public IEnumerable<ModelEntity> GetAllObjects() =>
			new List<ModelEntity>()
				.Concat(AppointmentStatus ?? new List<AppointmentStatus>())
				.Concat(AppointmentStatusProgression ?? new List<AppointmentStatusProgression>())
				.Concat(CallPriority ?? new List<CallPriority>())
				.Concat(CallResolution ?? new List<CallResolution>())
				.Concat(CallType ?? new List<CallType>())
				.Concat(CaseSensitivity ?? new List<CaseSensitivity>())
				.Concat(CommunicationType ?? new List<CommunicationType>())
				.Concat(Component ?? new List<Component>())
				.Concat(ContactInfoType ?? new List<ContactInfoType>())
				.Concat(ContractStatus ?? new List<ContractStatus>())
				.Concat(ContractType ?? new List<ContractType>())
				.Concat(CustomerType ?? new List<CustomerType>())
				.Concat(Details ?? new List<Details>())
				.Concat(Division ?? new List<Division>())
				.Concat(DocumentType ?? new List<DocumentType>())
				.Concat(EquipmentStatus ?? new List<EquipmentStatus>())
				.Concat(InventoryCostBasis ?? new List<InventoryCostBasis>())
				.Concat(Job ?? new List<Job>())
				.Concat(LaborCode ?? new List<LaborCode>())
				.Concat(LaborType ?? new List<LaborType>())
				.Concat(MeterType ?? new List<MeterType>())
				.Concat(Modifier ?? new List<Modifier>())
				.Concat(NoteType ?? new List<NoteType>())
				.Concat(OrderLineStatus ?? new List<OrderLineStatus>())
				.Concat(OrderLocation ?? new List<OrderLocation>())
				.Concat(OrderStatus ?? new List<OrderStatus>())
				.Concat(PaymentMethod ?? new List<PaymentMethod>())
				.Concat(PaymentStatus ?? new List<PaymentStatus>())
				.Concat(PONumberFormat ?? new List<PONumberFormat>())
				.Concat(ProductCategory ?? new List<ProductCategory>())
				.Concat(ProductSubProductCategory ?? new List<ProductSubProductCategory>())
				.Concat(QuestionType ?? new List<QuestionType>())
				.Concat(Reason ?? new List<Reason>())
				.Concat(ServiceLevelAgreement ?? new List<ServiceLevelAgreement>())
				.Concat(ShipVia ?? new List<ShipVia>())
				.Concat(StatementFrequency ?? new List<StatementFrequency>())
				.Concat(SubProductCategory ?? new List<SubProductCategory>())
				.Concat(SystemUnitOfMeasure ?? new List<SystemUnitOfMeasure>())
				.Concat(TaskType ?? new List<TaskType>())
				.Concat(TechEventType ?? new List<TechEventType>())
				.Concat(Terms ?? new List<Terms>())
				.Concat(UnitOfMeasure ?? new List<UnitOfMeasure>())
				.Concat(VolumeIndicator ?? new List<VolumeIndicator>())
				.Concat(WarrantyType ?? new List<WarrantyType>());

	}
}
