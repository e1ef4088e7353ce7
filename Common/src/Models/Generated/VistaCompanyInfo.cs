/*
 * Keeps a described set of nullable byte settings as one SQLite row with the ModelEntity audit
 * columns, serialized through the named JSON converter.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(VistaCompanyInfo_JsonConverter))]
	public partial class VistaCompanyInfo : ModelEntity
	{
		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 100;
		
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		public string Description { get; set; }

		public string Notes { get; set; }
		
		/// <summary>
		/// Each of these settings is a byte?, so it holds 0 through 255 or null. The class itself
		/// places no further range on them.
		/// </summary>
		public byte? VistaARCo { get; set; }
		
		public byte? VistaEMCo { get; set; }
		
		public byte? VistaEMGroup { get; set; }
		
		public byte? VistaGLCo { get; set; }
		
		public byte? VistaINCo { get; set; }
		
		public byte? VistaJCCo { get; set; }
		
		public byte? VistaMatlGroup { get; set; }
		
		public byte? VistaPhaseGroup { get; set; }
		
		public byte? VistaPRCo { get; set; }
		
		/// <summary>
		/// VistaSMCo is the only setting marked required, but as a byte? it still starts out as
		/// null on a new instance.
		/// </summary>
		[Required]
		public byte? VistaSMCo { get; set; }
		
		public byte? VistaVendorGroup { get; set; }
	}
}
