/*
 * Maps a product category code with an optional material group byte and an in-memory list of its
 * links to sub-categories.
 */
using System;
using System.Collections.Generic;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(ProductCategory_JsonConverter))]
	public class ProductCategory : Code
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

		#region Properties

		/// <summary>
		/// The links are ProductSubProductCategory rows whose ProductCategoryId points back here.
		/// sqlite-net neither stores nor fills this list.
		/// </summary>
		[SQLite.Ignore] public IEnumerable<ProductSubProductCategory> ProductSubProductCategory { get; set; }
		public byte? VistaMatlGroup { get; set; }

		#endregion // Properties
	} // ProductCategory
} // Common.Models.Generated
