/*
 * Describes a payment method as a Code subclass that is stored in SQLite and read or written as
 * JSON through PaymentMethod_JsonConverter. Its flags state which kinds of payment it covers.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Linq.Expressions;

	[JsonConverter(typeof(PaymentMethod_JsonConverter))]
	public class PaymentMethod : Code
	{
		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		/// <summary>
		/// A plain bool, so it defaults to false. JsonIgnore keeps it out of Newtonsoft's default
		/// JSON, but it remains a stored column.
		/// </summary>
		[JsonIgnore]
		public bool CanCollectPaymentViaAgent { get; set; }
		
		[JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 250;
		public System.String Description { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> EnabledInField { get; set; }
		
		/// <summary>
		/// IsCash, IsCheck and IsEFT are independent Required flags, and each is null on a new
		/// instance. Nothing here stops more than one of them from being true.
		/// </summary>
		[Required]
		public System.Nullable<System.Boolean> IsCash { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> IsCheck { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> IsEFT { get; set; }
		
	}
}
