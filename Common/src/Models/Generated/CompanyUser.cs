/*
 * Stores one user's membership in one company as a sqlite-net row, and Newtonsoft.Json serializes
 * it through the converter named in the attribute. CompanyId and UserId are the stored links.
 * Company, User and CompanyUserRole are marked [Ignore], so they hold objects in memory only and
 * never become columns. The *_MAXLENGTH constants give limits for the string properties of the
 * same name, but nothing in the class checks them.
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
  [JsonConverter(typeof(CompanyUser_JsonConverter))]
  public class CompanyUser : ModelEntity
  {
    #region Fields

    #endregion

    #region Constructors

    #endregion

    #region Constants

    [JsonIgnore]
    public const int ADDRESSLINE1_MAXLENGTH = 100;

    [JsonIgnore]
    public const int ADDRESSLINE2_MAXLENGTH = 100;

    [JsonIgnore]
    public const int ADDRESSLINE3_MAXLENGTH = 100;

    [JsonIgnore]
    public const int CITY_MAXLENGTH = 50;

    [JsonIgnore]
    public const int COUNTRY_MAXLENGTH = 10;

    [JsonIgnore]
    public const int DEPARTMENT_MAXLENGTH = 50;

    [JsonIgnore]
    public const int EMPLOYEENUMBER_MAXLENGTH = 50;

    [JsonIgnore]
    public const int FAXNUMBER_MAXLENGTH = 15;

    /// <summary>
    /// Unlike the other limits, Notes carries -1, so a check written as length &gt; NOTES_MAXLENGTH
    /// would reject every string, even an empty one.
    /// </summary>
    [JsonIgnore]
    public const int NOTES_MAXLENGTH = -1;

    [JsonIgnore]
    public const int PINNUMBER_MAXLENGTH = 10;

    [JsonIgnore]
    public const int POSTALCODE_MAXLENGTH = 20;

    [JsonIgnore]
    public const int REGION_MAXLENGTH = 50;

    [JsonIgnore]
    public const int SOURCEWAREHOUSE_MAXLENGTH = 50;

    [JsonIgnore]
    public const int SUBREGION_MAXLENGTH = 50;

    [JsonIgnore]
    public const int TELEPHONENUMBER_MAXLENGTH = 30;

    #endregion

    #region ModelEntity Overrides

    /// <summary>
    /// [PrimaryKey] on this override makes Id the sqlite-net table key; the audit members below are
    /// plain columns.
    /// </summary>
    [PrimaryKey]
    public override Int32 Id { get; set; }

    public override DateTime CreatedDateTime { get; set; }

    public override Int32 CreatedUserId { get; set; }

    public override DateTime LastUpdatedDateTime { get; set; }

    public override Int32 LastUpdatedUserId { get; set; }

    /// <summary>
    /// DeletedDateTime and IsDeleted are separate columns, and nothing in this class keeps one in
    /// step with the other.
    /// </summary>
    public override DateTime? DeletedDateTime { get; set; }

    public override Boolean IsDeleted { get; set; }

    #endregion

    #region Properties

    /// <summary>
    /// Required on a nullable Boolean makes validation fail while the value is null; false still
    /// passes.
    /// </summary>
    [Required]
    public Boolean? Accepted { get; set; }

    [Required]
    public Boolean? Active { get; set; }

    public String AddressLine1 { get; set; }

    public String AddressLine2 { get; set; }

    public String AddressLine3 { get; set; }

    public String City { get; set; }

    [ForeignKey]
    [Required]
    public Int32? CompanyId { get; set; }

    /// <summary>
    /// Not a column: each role row lives in its own table and points back here through
    /// CompanyUserRole.CompanyUserId.
    /// </summary>
    [Ignore]
    public IEnumerable<CompanyUserRole> CompanyUserRole { get; set; }

    public String Country { get; set; }

    public DateTime? DateOfHire { get; set; }

    public DateTime? DateOfTermination { get; set; }

    public String Department { get; set; }

    /// <summary>
    /// EmployeeNumber is the only required string here, so null, empty and whitespace-only values
    /// fail validation.
    /// </summary>
    [Required]
    public String EmployeeNumber { get; set; }

    public String FaxNumber { get; set; }

    public Boolean? IsMobile { get; set; }

    public DateTime? LastLoggedInDateTime { get; set; }

    public String Notes { get; set; }

    public String PinNumber { get; set; }

    public String PostalCode { get; set; }

    public String Region { get; set; }

    public String SourceWarehouse { get; set; }

    public String SubRegion { get; set; }

    public String TelephoneNumber { get; set; }

    [ForeignKey]
    [Required]
    public Int32? UserId { get; set; }

    /// <summary>
    /// Company and User are in-memory objects matching CompanyId and UserId; setting one side does
    /// not change the other.
    /// </summary>
    [Ignore]
    public Company Company { get; set; }

    [Ignore]
    public User User { get; set; }

    #endregion
  }
}
