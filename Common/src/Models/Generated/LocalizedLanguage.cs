/*
 * Defines a localized text entry (Culture, Name and Value strings plus a ViewType) stored as a
 * SQLite row and serialized through its own JSON converter. The Linked Properties region holds
 * extra state marked to stay out of JSON, and SetValueAndDefault is its only method.
 */
namespace Common.Models.Generated
{
    using System;
    using SQLite;
    using Newtonsoft.Json;
    using Common.Extensions;
    using Common.Services;
    /// <summary>
    /// LocalizedLanguage
    /// </summary>
    [JsonConverter(typeof(LocalizedLanguage_JsonConverter))]
    public class LocalizedLanguage : ModelEntity
	{
		#region METADATA CONSTANTS
		/// <summary>
		/// Length limits for the matching string properties; nothing in this class checks them, so
		/// callers must enforce them before saving.
		/// </summary>
		[JsonIgnore()]
		public const int CULTURE_MAXLENGTH = 10;

		[JsonIgnore()]
		public const int NAME_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int VALUE_MAXLENGTH = 2048;

		[JsonIgnore()]
		public const int VIEWTYPE_MAXLENGTH = 50;
		#endregion

		#region Linked Properties

		/// <summary>
		/// These carry [JsonIgnore] but not [Ignore], so sqlite-net still maps them to columns of
		/// the local table.
		/// </summary>
		[JsonIgnore]
		public bool IsDirty { get; set; }

		[JsonIgnore]
		public bool CanDelete { get; set; }

		[JsonIgnore]
		public bool isEditable { get; set; }

		[JsonIgnore]
		public bool IsBackofficeDefinition { get; set; }

		[JsonIgnore]
		public string DefaultValue { get; set; }

		[JsonIgnore]
		public DateTime? MobileCreatedDateTime { get; set; }

		/// <summary>
		/// The chained assignment gives Value and DefaultValue the same string, so
		/// SetValueAndDefault("Save") leaves both holding "Save" and isEditable true.
		/// </summary>
		public void SetValueAndDefault(string value)
		{
			DefaultValue = Value = value;
			isEditable = true;
		}
		#endregion

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		[ForeignKey]
		public int? CompanyId { get; set; }

		[Required]
		public string Culture { get; set; }

		[Required]
		public string Name { get; set; }

		[Required]
		public string Value { get; set; }

		public string ViewType { get; set; }
		[Ignore]
		public Company Company1 { get; set; }
	}
}
