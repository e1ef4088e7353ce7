/*
 * Defines a lookup code type. Its string constants name the contact-info kinds, its redeclared key
 * and audit properties map it to a SQLite table, and JSON goes through the converter named on the
 * class.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(ContactInfoType_JsonConverter))]
    public class ContactInfoType : Code
    {
		#region Property

		public const string PhoneCode = "PHONE";

		public const string CellCode = "CELL";

		public const string ExtCode = "EXT";

		public const string FaxCode = "FAX";

		public const string AltCode = "ALT";

		public const string EmailCode = "EMAIL";

		public const string BeeperCode = "BEEPER";

		public const string PinCode = "PIN";

		public const string TwitterCode = "TWITTER";

		public const string FacebookCode = "FACEBOOK";

		#endregion

		#region Ignored Properties

		#endregion

		#region Ignored Related Entities


		/// <summary>
		/// With [PrimaryKey] and no [AutoIncrement], the stored Id is whatever the caller sets, so
		/// a second inserted row that also leaves Id at 0 breaks the key constraint.
		/// </summary>
		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		#endregion
    }
}
