/*
 * Stores a record with a required CodeNumber, Value and SortOrder and optional Comments as a
 * sqlite-net row, with in-memory Call and Order collections that are never stored. Unlike the
 * Code-derived types, it derives directly from ModelEntity and declares these columns itself.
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
  [JsonConverter(typeof(CreatedOrigin_JsonConverter))]
  public class CreatedOrigin : ModelEntity
  {
    #region Fields

    #endregion

    #region Constructors

    #endregion

    #region Constants

    [JsonIgnore]
    public const int CODENUMBER_MAXLENGTH = 50;

    [JsonIgnore]
    public const int COMMENTS_MAXLENGTH = 250;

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

    [Ignore]
    public IEnumerable<Call> Call { get; set; }

    [Required]
    public String CodeNumber { get; set; }

    public String Comments { get; set; }

    [Ignore]
    public IEnumerable<Order> Order { get; set; }

    /// <summary>
    /// SortOrder is required, but nothing in this class makes it unique, so two rows may share a
    /// value.
    /// </summary>
    [Required]
    public Int32? SortOrder { get; set; }

    [Required]
    public String Value { get; set; }

    #endregion
  }
}
