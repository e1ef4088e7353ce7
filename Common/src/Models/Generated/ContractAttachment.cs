/*
 * Links one Attachment to one Contract as a sqlite-net join row, with both ids required.
 * Contract.ContractAttachment lists these rows from the contract side, and the Attachment and
 * Contract objects here are [Ignore] copies held in memory.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using SQLite;

#endregion

namespace Common.Models.Generated
{
  [JsonConverter(typeof(ContractAttachment_JsonConverter))]
  public class ContractAttachment : ModelEntity
  {
    #region Fields

    #endregion

    #region Constructors

    #endregion

    #region Constants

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

    [ForeignKey]
    [Required]
    public Int32? AttachmentId { get; set; }

    [ForeignKey]
    [Required]
    public Int32? ContractId { get; set; }

    /// <summary>
    /// Setting Attachment or Contract does not update AttachmentId or ContractId; only the ids are
    /// written to the table.
    /// </summary>
    [Ignore]
    public Attachment Attachment { get; set; }

    [Ignore]
    public Contract Contract { get; set; }

    #endregion
  }
}
