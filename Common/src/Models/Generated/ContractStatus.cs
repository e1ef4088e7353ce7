/*
 * Defines a Code-derived contract status with no columns beyond the redeclared key and audit
 * members. Its Contract collection is [Ignore], so it is held in memory only and corresponds to
 * rows through Contract.ContractStatusId.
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
  [JsonConverter(typeof(ContractStatus_JsonConverter))]
  public class ContractStatus : Code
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

    [Ignore]
    public IEnumerable<Contract> Contract { get; set; }

    #endregion
  }
}
