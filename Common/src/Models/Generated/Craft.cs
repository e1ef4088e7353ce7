/*
 * Defines a Code-derived record with one stored column of its own, VistaPRCo, and three [Ignore]
 * collections of LaborClass, OrderLine and ServiceTech rows that are held in memory only.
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
  [JsonConverter(typeof(Craft_JsonConverter))]
  public class Craft : Code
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
    public IEnumerable<LaborClass> LaborClass { get; set; }

    [Ignore]
    public IEnumerable<OrderLine> OrderLine { get; set; }

    [Ignore]
    public IEnumerable<ServiceTech> ServiceTech { get; set; }

    /// <summary>
    /// VistaPRCo is a Byte?, so it holds 0 to 255; Required fails while it is null, but 0 passes.
    /// </summary>
    [Required]
    public Byte? VistaPRCo { get; set; }

    #endregion
  }
}
