/*
 * Holds one contract as a sqlite-net row: prices, terms, coverage flags, billing and period dates,
 * plus required and optional links to customer, region, status, type, tasks and other records.
 * Each link is an id column, paired where present with an [Ignore] object that is never stored.
 * Contracts chain to one another through PreviousContractId and NextContractId. Required nullable
 * fields fail validation while null, and the *_MAXLENGTH constants list string limits the class
 * leaves unchecked.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using SQLite;

#endregion

namespace Common.Models.Generated
{
  [JsonConverter(typeof(Contract_JsonConverter))]
  public class Contract : ModelEntity
  {
    #region Fields

    #endregion

    #region Constructors

    #endregion

    #region Constants

    [JsonIgnore]
    public const int CONTRACTNUMBER_MAXLENGTH = 50;

    [JsonIgnore]
    public const int CUSTOMERPO_MAXLENGTH = 150;

    [JsonIgnore]
    public const int EXTERNALID_MAXLENGTH = 100;

    [JsonIgnore]
    public const int EXTERNALNUMBER_MAXLENGTH = 250;

    /// <summary>
    /// Notes again uses -1 against positive limits elsewhere, so a check such as length &lt;=
    /// NOTES_MAXLENGTH would fail even for an empty string.
    /// </summary>
    [JsonIgnore]
    public const int NOTES_MAXLENGTH = -1;

    [JsonIgnore]
    public const int ORDEREDBY_MAXLENGTH = 1000;

    #endregion

    #region ModelEntity Overrides

    [PrimaryKey]
    public override Int32 Id { get; set; }

    public override DateTime CreatedDateTime { get; set; }

    public override Int32 CreatedUserId { get; set; }

    public override DateTime LastUpdatedDateTime { get; set; }

    public override Int32 LastUpdatedUserId { get; set; }

    public override DateTime? DeletedDateTime { get; set; }

    public override Boolean IsDeleted { get; set; }

    #endregion

    #region Properties

    /// <summary>
    /// ActiveStartDate and ActiveEndDate are optional, while ContractStartDateTime,
    /// CoverageStartDateTime and ExpirationDate are required. Nothing here checks that a start date
    /// falls before an end date.
    /// </summary>
    public DateTime? ActiveEndDate { get; set; }

    public DateTime? ActiveStartDate { get; set; }

    [Required]
    public Boolean? BillCrossShips { get; set; }

    [Required]
    public Int32? BillingCycle { get; set; }

    public Int32? CallBackResponse { get; set; }

    [Required]
    public Boolean? ChargeMileage { get; set; }

    [Ignore]
    public IEnumerable<ContractAttachment> ContractAttachment { get; set; }

    [ForeignKey]
    [Required]
    public Int32? ContractBillingTypeId { get; set; }

    [Required]
    public String ContractNumber { get; set; }

    /// <summary>
    /// Prices and amounts are Double?, so they are binary floating point: adding 0.1 and 0.2 gives
    /// 0.30000000000000004, not 0.3.
    /// </summary>
    [Required]
    public Double? ContractPrice { get; set; }

    [Required]
    public DateTime? ContractStartDateTime { get; set; }

    [ForeignKey]
    [Required]
    public Int32? ContractStatusId { get; set; }

    [Required]
    public Int32? ContractTerm { get; set; }

    [ForeignKey]
    [Required]
    public Int32? ContractTypeId { get; set; }

    [Required]
    public DateTime? CoverageStartDateTime { get; set; }

    [Required]
    public Boolean? CrossShipCovered { get; set; }

    [ForeignKey]
    [Required]
    public Int32? CustomerId { get; set; }

    public String CustomerPO { get; set; }

    [Required]
    public DateTime? DateTimeWritten { get; set; }

    [ForeignKey]
    public Int32? DefaultSalespersonId { get; set; }

    [Required]
    public Boolean? DepotServiceCovered { get; set; }

    [ForeignKey]
    public Int32? DivisionId { get; set; }

    [Ignore]
    public IEnumerable<EquipmentContract> EquipmentContract { get; set; }

    [Required]
    public DateTime? ExpirationDate { get; set; }

    [ForeignKey]
    public String ExternalId { get; set; }

    public String ExternalNumber { get; set; }

    [Required]
    public Double? InstallmentAmount { get; set; }

    [ForeignKey]
    [Required]
    public Int32? InstallmentTaskId { get; set; }

    [Required]
    public Boolean? IsAdvancedPM { get; set; }

    [Required]
    public Boolean? IsAutoRenewal { get; set; }

    [Required]
    public Boolean? LaborCovered { get; set; }

    public Double? LastInstallmentAmount { get; set; }

    public DateTime? LastIntegratedDateTime { get; set; }

    public DateTime? LastInvoiceDate { get; set; }

    public DateTime? LastPeriodEndDate { get; set; }

    public DateTime? LastPeriodStartDate { get; set; }

    public DateTime? LastScheduleDate { get; set; }

    [Required]
    public Boolean? LoanerCovered { get; set; }

    public Double? MileageRate { get; set; }

    [ForeignKey]
    [Required]
    public Int32? NewTaskId { get; set; }

    /// <summary>
    /// NextContractId and PreviousContractId both point at Contract rows; setting one on this row
    /// does not set the reverse link on the other contract.
    /// </summary>
    [ForeignKey]
    public Int32? NextContractId { get; set; }

    public DateTime? NextInvoiceDate { get; set; }

    public DateTime? NextPeriodEndDate { get; set; }

    public DateTime? NextPeriodStartDate { get; set; }

    public String Notes { get; set; }

    [Required]
    public Int32? OfferExpiresIn { get; set; }

    /// <summary>
    /// The OrderedBy text and OrderedById are separate columns, so a name and an id can both be
    /// present, and this class does not keep them in agreement.
    /// </summary>
    public String OrderedBy { get; set; }

    [ForeignKey]
    public Int32? OrderedById { get; set; }

    [Required]
    public Boolean? PartsCovered { get; set; }

    [ForeignKey]
    public Int32? PhoneSupportTaskId { get; set; }

    [ForeignKey]
    public Int32? PreferredTechId { get; set; }

    [ForeignKey]
    public Int32? PreviousContractId { get; set; }

    [Required]
    public Boolean? RecordOnly { get; set; }

    [ForeignKey]
    [Required]
    public Int32? RegionId { get; set; }

    [Required]
    public Int32? RenewalNumber { get; set; }

    [ForeignKey]
    [Required]
    public Int32? RenewTaskId { get; set; }

    [Required]
    public Double? RollUpPrice { get; set; }

    /// <summary>
    /// SACId is an optional link with no matching object property in this class.
    /// </summary>
    [ForeignKey]
    public Int32? SACId { get; set; }

    [ForeignKey]
    [Required]
    public Int32? ServiceLevelAgreementId { get; set; }

    [ForeignKey]
    public Int32? ShipToId { get; set; }

    [ForeignKey]
    public Int32? SiteId { get; set; }

    [ForeignKey]
    public Int32? SourceWarehouseId { get; set; }

    [Required]
    public Boolean? TelephoneSupportCovered { get; set; }

    public Int32? TelephoneSupportIncrement { get; set; }

    public Double? TelephoneSupportRate { get; set; }

    [ForeignKey]
    [Required]
    public Int32? TermsId { get; set; }

    [Required]
    public Boolean? TimeAndMaterialCovered { get; set; }

    /// <summary>
    /// ContactInfo and CustomerContact have no same-named id column in this class, so, like the
    /// other [Ignore] objects, they live in memory only.
    /// </summary>
    [Ignore]
    public ContactInfo ContactInfo { get; set; }

    [Ignore]
    public ContractStatus ContractStatus { get; set; }

    [Ignore]
    public ContractType ContractType { get; set; }

    [Ignore]
    public Customer Customer { get; set; }

    [Ignore]
    public CustomerContact CustomerContact { get; set; }

    [Ignore]
    public Division Division { get; set; }

    /// <summary>
    /// Task here cannot be System.Threading.Tasks.Task, because that namespace is not imported.
    /// Four properties share this type, each paired with its own id column.
    /// </summary>
    [Ignore]
    public Task InstallmentTask { get; set; }

    [Ignore]
    public Task NewTask { get; set; }

    [Ignore]
    public Contract NextContract { get; set; }

    [Ignore]
    public Task PhoneSupportTask { get; set; }

    [Ignore]
    public ServiceTech PreferredTech { get; set; }

    [Ignore]
    public Contract PreviousContract { get; set; }

    [Ignore]
    public Region Region { get; set; }

    [Ignore]
    public Task RenewTask { get; set; }

    [Ignore]
    public ServiceLevelAgreement ServiceLevelAgreement { get; set; }

    [Ignore]
    public ShipTo ShipTo { get; set; }

    [Ignore]
    public Site Site { get; set; }

    /// <summary>
    /// The stored id is SourceWarehouseId, but the object type is Warehouse; CompanyUser keeps a
    /// free-text SourceWarehouse string instead.
    /// </summary>
    [Ignore]
    public Warehouse SourceWarehouse { get; set; }

    [Ignore]
    public Terms Terms { get; set; }

    #endregion
  }
}
