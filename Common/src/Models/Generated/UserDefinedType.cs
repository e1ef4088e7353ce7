/*
 * Defines the lookup of value types a user-defined field can have, as upper-case string constants.
 * Its key and audit properties map to SQLite, and the fields that use each type sit in an [Ignore]
 * collection.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(UserDefinedType_JsonConverter))]
    public class UserDefinedType : Code
    {
		#region Property

		public const string StringCode = "STRING";

		public const string IntCode = "INT";

		public const string FloatCode = "FLOAT";

		/// <summary>
		/// These codes are upper case while QuestionType uses mixed case, so an ordinal comparison
		/// of "DATE" with QuestionType.DateCode ("Date") is false.
		/// </summary>
		public const string DateCode = "DATE";

		public const string TimeCode = "TIME";

		public const string DateTimeCode = "DATETIME";

		public const string DecimalCode = "DECIMAL";

		public const string EnumCode = "ENUM";

		public const string SignatureCode = "SIGNATURE";

		public const string UrlCode = "URL";

		public const string TextAreaCode = "TEXTAREA";

		public const string CheckBoxCode = "CHECKBOX";

		#endregion

		#region Ignored Properties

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


        [Ignore]
		public IEnumerable<UserDefinedField> UserDefinedField { get; set; }

		#endregion
    }
}
