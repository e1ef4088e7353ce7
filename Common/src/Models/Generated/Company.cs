/*
 * Maps a Company row for SQLite-net and for JSON, with JSON going through Company_JsonConverter.
 * The [Ignore] IEnumerable properties hold related groups, users, roles, rights and languages
 * without becoming columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(Company_JsonConverter))]
	public partial class Company : ModelEntity
	{
		[JsonIgnore]
		public const int COMPANYGUID_MAXLENGTH = 10;
		[JsonIgnore]
		public const int COMPANYNAME_MAXLENGTH = 50;
		[JsonIgnore]
		public const int COMPANYSYSTEMVERSION_MAXLENGTH = 25;
		[JsonIgnore]
		public const int CONNECTIONSTRINGNAME_MAXLENGTH = 150;
		[JsonIgnore]
		public const int HUBSPOTID_MAXLENGTH = 100;

		/// <summary>
		/// IsImported is left out of JSON but still stored; ImportedFileName and HostUrl below it
		/// are stored and carry no JSON exclusion.
		/// </summary>
		[JsonIgnore]
		public bool IsImported { get; set; } = false;
		public string ImportedFileName { get; set; }
		public string HostUrl { get; set; }

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		/// <summary>
		/// Nullable, so a missing client stays null and fails [Required] validation instead of
		/// passing as 0.
		/// </summary>
		[Required, ForeignKey]
		public int? ClientId { get; set; }

		[Ignore]
		public IEnumerable<CompanyGroup> CompanyGroup { get; set; }

		/// <summary>
		/// [Required] on a string rejects an empty value by default as well as null; the
		/// 10-character limit exists only as COMPANYGUID_MAXLENGTH, not as an attribute here.
		/// </summary>
		[Required]
		public string CompanyGUID { get; set; }

		[Required]
		public string CompanyName { get; set; }

		public string CompanySystemVersion { get; set; }

		[Ignore]
		public IEnumerable<CompanyUser> CompanyUser { get; set; }

		[Ignore]
		public IEnumerable<CompanyUserRole> CompanyUserRole { get; set; }

		[ForeignKey]
		public int? ConnectionId { get; set; }

		public string ConnectionStringName { get; set; }

		[ForeignKey]
		public string HubSpotId { get; set; }

		public bool? IsProduction { get; set; }

		[Ignore]
		public IEnumerable<LocalizedLanguage> LocalizedLanguage { get; set; }

		[Ignore]
		public IEnumerable<Role> Role { get; set; }

		[Ignore]
		public IEnumerable<RoleRight> RoleRight { get; set; }
	}
}
