/*
 * Stores one Value string tied to a CustomerContact and a ContactInfoType as a sqlite-net row. The
 * Contract and Order collections and the two parent objects are held in memory only, through
 * [Ignore]. ExternalId, ExternalNumber and LastIntegratedDateTime are optional columns beside the
 * required links.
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
  [JsonConverter(typeof(ContactInfo_JsonConverter))]
  public class ContactInfo : ModelEntity
  {
    #region Fields

    #endregion

    #region Constructors

    #endregion

    #region Constants

    [JsonIgnore]
    public const int EXTERNALID_MAXLENGTH = 100;

    [JsonIgnore]
    public const int EXTERNALNUMBER_MAXLENGTH = 250;

    [JsonIgnore]
    public const int VALUE_MAXLENGTH = 250;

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
    public Int32? ContactInfoTypeId { get; set; }

    [Ignore]
    public IEnumerable<Contract> Contract { get; set; }

    [ForeignKey]
    [Required]
    public Int32? CustomerContactId { get; set; }

    /// <summary>
    /// Unlike the Int32? links, ExternalId is a string foreign key without Required, so null is
    /// accepted. Its length is bounded only by EXTERNALID_MAXLENGTH, which this class does not
    /// check.
    /// </summary>
    [ForeignKey]
    public String ExternalId { get; set; }

    public String ExternalNumber { get; set; }

    public DateTime? LastIntegratedDateTime { get; set; }

    [Ignore]
    public IEnumerable<Order> Order { get; set; }

    /// <summary>
    /// Value is required, so null, empty and whitespace-only strings fail validation.
    /// </summary>
    [Required]
    public String Value { get; set; }

    [Ignore]
    public ContactInfoType ContactInfoType { get; set; }

    [Ignore]
    public CustomerContact CustomerContact { get; set; }

    #endregion
  }
}
