/*
 * Describes a named list that user-defined fields can point to. ListName is required, and an
 * external id, an external number and a last-integration time are stored alongside it. Its values
 * and the fields using it are [Ignore] collections kept out of the SQLite table.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(UserDefinedList_JsonConverter))]
    public class UserDefinedList : ModelEntity
    {
		#region Property

		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;

		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;

		[JsonIgnore]
		public const int LISTNAME_MAXLENGTH = 50;

		#endregion

		#region Ignored Properties

		/// <summary>
		/// Values and UserDefinedListValue below share an element type and are both [Ignore], so
		/// neither is loaded from the table and each stays null until set.
		/// </summary>
		[Ignore]
		public IEnumerable<UserDefinedListValue> Values { get; set; }

		#endregion

		#region Ignored Related Entities


		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }


        [ForeignKey]
		public string ExternalId { get; set; }

        public string ExternalNumber { get; set; }

        public DateTime? LastIntegratedDateTime { get; set; }

        [Required]
		public string ListName { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedField> UserDefinedField { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedListValue> UserDefinedListValue { get; set; }

        public byte? VistaCoNumber { get; set; }

		#endregion
    }
}
