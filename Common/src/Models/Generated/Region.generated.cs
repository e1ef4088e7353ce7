/*
 * Models a region that can sit inside a parent region, forming a tree through ParentRegionId and
 * the ParentRegion and ChildRegion objects. Besides its required name and number and its external
 * integration fields, it exposes in-memory lists of related calls, contracts, employees, orders,
 * service techs and ship-to rows. sqlite-net stores none of these lists or the parent object, and
 * the class keeps no link between them and the ids.
 */
using System;
using System.Collections.Generic;
using Common.Models;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(Region_JsonConverter))]
	public class Region : ModelEntity
	{
		#region const

		[Newtonsoft.Json.JsonIgnore] public const int EXTERNALID_MAXLENGTH = 100;
		[Newtonsoft.Json.JsonIgnore] public const int EXTERNALNUMBER_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int NOTES_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int REGIONNAME_MAXLENGTH = 250;
		[Newtonsoft.Json.JsonIgnore] public const int REGIONNUMBER_MAXLENGTH = 50;

		#endregion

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

		#region SQLite.Ignore

		[SQLite.Ignore] public IEnumerable<Call> Call { get; set; }
		/// <summary>
		/// The children are the same type as the class, so a region's children can hold children of
		/// their own. Nothing here prevents a region from naming itself or a descendant as its
		/// parent.
		/// </summary>
		[SQLite.Ignore] public IEnumerable<Region> ChildRegion { get; set; }
		[SQLite.Ignore] public IEnumerable<Contract> Contract { get; set; }
		[SQLite.Ignore] public IEnumerable<Employee> Employee { get; set; }
		[SQLite.Ignore] public IEnumerable<EmployeeRegion> EmployeeRegion { get; set; }

		#endregion // SQLite.Ignore

		#region ForeignKey

		[ForeignKey] public string ExternalId { get; set; }
		[ForeignKey] public int? ParentRegionId { get; set; }

		#endregion // ForeignKey

		#region Properties

		public string ExternalNumber { get; set; }
		public DateTime? LastIntegratedDateTime { get; set; }
		public string Notes { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public IEnumerable<Order> Order { get; set; }

		#endregion // SQLite.Ignore

		#region Properties

		[Required] public string RegionName { get; set; }
		[Required] public string RegionNumber { get; set; }

		#endregion // Properties

		#region SQLite.Ignore

		[SQLite.Ignore] public IEnumerable<ServiceTech> ServiceTech { get; set; }
		[SQLite.Ignore] public IEnumerable<ShipTo> ShipTo { get; set; }
		[SQLite.Ignore] public Region ParentRegion { get; set; }

		#endregion // SQLite.Ignore
	} // Region
} // Common.Models.Generated
