/*
 * OrderLocation adds to Code the standard entity columns, with Id as the SQLite primary key, and
 * three text constants.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Common.Services;
using System.Web;
using SQLite;

namespace Common.Models.Generated
{	
	[JsonConverter(typeof(OrderLocation_JsonConverter))]
	public partial class OrderLocation : Code
	{

		#region Table Constants

			public const string Site = "Site Location";
		    public const string Ask = "Ask";
		    /// <summary>
		    /// User holds the text "Always", not "User", so a match on this constant compares
		    /// against "Always".
		    /// </summary>
		    public const string User = "Always";

		#endregion

		#region ModelEntity Properties

			[SQLite.PrimaryKey]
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
