/*
 * Defines the question-type lookup. String constants give the stored code for each kind of
 * question, and the key and audit properties are columns of its SQLite table. The
 * InspectionQuestion collection is [Ignore] and stays out of that table.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(QuestionType_JsonConverter))]
    public class QuestionType : Code
    {
		#region Property

		public const string DateCode = "Date";

		public const string SignatureCode = "Signature";

		public const string DateTimeCode = "DateTime";

		public const string CheckboxCode = "Checkbox";

		public const string TimeCode = "Time";

		public const string ImageCode = "Image";

		/// <summary>
		/// From here on, constant names and values differ (NumericCode holds "NumericEntry") and
		/// values use mixed case, so an ordinal comparison of "numericentry" with NumericCode is
		/// false.
		/// </summary>
		public const string NumericCode = "NumericEntry";

		public const string MultiLineCode = "MultiLineTextEntry";

		public const string PickListCode = "PickList";

		public const string ComboPickerCode = "ComboPicker";

		public const string MultiSelectCode = "MultiSelect";

		public const string ScannableCode = "ScannableTextEntry";

		public const string TextCode = "TextEntry";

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


        /// <summary>
        /// [Ignore] keeps this collection out of the table, so a row read through SQLite comes back
        /// with it null.
        /// </summary>
        [Ignore]
		public IEnumerable<InspectionQuestion> InspectionQuestion { get; set; }

		#endregion
    }
}
