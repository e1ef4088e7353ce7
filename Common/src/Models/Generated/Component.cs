/*
 * Defines a Code-derived record that adds no columns of its own. It only redeclares the inherited
 * key and audit members, which puts [PrimaryKey] on Id, and it serializes through its own
 * Newtonsoft converter.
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
  [JsonConverter(typeof(Component_JsonConverter))]
  public class Component : Code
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
