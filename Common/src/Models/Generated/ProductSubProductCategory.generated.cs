/*
 * Joins a product category to a sub-category, one row per pair. It derives from Code, so each
 * pairing also carries the inherited code fields.
 */
using System;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(ProductSubProductCategory_JsonConverter))]
	public class ProductSubProductCategory : Code
	{
		#region SQLite.PrimaryKey

		[SQLite.PrimaryKey]
		public override int Id { get; set; }

		#endregion

		#region ModelEntity (override)

		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }

		#endregion

		#region ForeignKey

		/// <summary>
		/// Both ids are required, yet nothing here prevents the same pair from appearing on two
		/// rows.
		/// </summary>
		[Required][ForeignKey] public int? ProductCategoryId { get; set; }
		[Required][ForeignKey] public int? SubProductCategoryId { get; set; }

		#endregion // ForeignKey

		#region Properties

		#endregion // Properties

		#region SQLite.Ignore

		/// <summary>
		/// These are loaded objects for the two ids above. They are not columns, so saving this row
		/// stores only the ids.
		/// </summary>
		[SQLite.Ignore] public ProductCategory ProductCategory { get; set; }
		[SQLite.Ignore] public SubProductCategory SubProductCategory { get; set; }

		#endregion // SQLite.Ignore
	} // ProductSubProductCategory
} // Common.Models.Generated
