/*
 * Defines a Code-derived type referenced by Contract.ContractTypeId. It adds no columns and,
 * unlike ContractStatus, keeps no collection of contracts. It only redeclares Id with [PrimaryKey]
 * and the audit members, and it serializes through its own converter.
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
  [JsonConverter(typeof(ContractType_JsonConverter))]
  public class ContractType : Code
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

    #endregion
  }
}
