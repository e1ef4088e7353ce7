/*
 * Joins a company user to a role as a sqlite-net row. CompanyId, CompanyUserId and RoleId are all
 * required links, and the matching objects sit in [Ignore] properties that never reach the table.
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
  [JsonConverter(typeof(CompanyUserRole_JsonConverter))]
  public class CompanyUserRole : ModelEntity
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
    public Int32? CompanyId { get; set; }

    /// <summary>
    /// CompanyUserId refers to CompanyUser.Id, but CompanyId is stored here as well, so it can
    /// differ from that company user's own CompanyId unless both are set alike.
    /// </summary>
    [ForeignKey]
    [Required]
    public Int32? CompanyUserId { get; set; }

    [ForeignKey]
    [Required]
    public Int32? RoleId { get; set; }

    [Ignore]
    public Company Company { get; set; }

    [Ignore]
    public CompanyUser CompanyUser { get; set; }

    [Ignore]
    public Role Role { get; set; }

    #endregion
  }
}
