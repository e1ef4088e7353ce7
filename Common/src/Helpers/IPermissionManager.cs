/*
 * Permission vocabulary and the contract for checking it. RightAction and RightState are bit
 * flags, so their values can be combined with |. For example, Edit | Pricing gives 8 + 16 = 24.
 * RightTarget holds the string names of the screens or areas that rights apply to.
 * IPermissionManager is loaded from a collection of Right records, then answers HasRight queries
 * either by entity type string or by model type, with an optional target and a state that defaults
 * to Any.
 */
using Common.Models.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Helpers
{
	/// <summary>
	/// Each member is a distinct power of two, so a combined value can be tested one bit at a time.
	/// </summary>
	[Flags]
	public enum RightAction
	{
		Unknown = 0,
		View = 1,
		Add = 2,
		Delete = 4,
		Edit = 8,
		Pricing = 16,
		Annotation = 32,
		/// <summary>
		/// Validation (64) is a right of its own.
		/// </summary>
		Validation = 64,
		/// <summary>
		/// All equals 1 + 2 + 4 + 8 + 16 + 32 = 63, so a check for Validation alone is not covered
		/// by All.
		/// </summary>
		All = View | Add | Delete | Edit | Pricing | Annotation,
	}

	[Flags]
	public enum RightState
	{
		Unknown = 0,
		New = 1,
		InProgress = 2,
		Completed = 4,
		Hidden = 8,
		CreditHold = 16,
		/// <summary>
		/// Any equals 1 + 2 + 4 + 8 = 15.
		/// </summary>
		Any = New | InProgress | Completed | Hidden //Unknown and CreditHold not included
	}

	/// <summary>
	/// String names passed as the target argument of the HasRight overloads.
	/// </summary>
	public static class RightTarget
	{
		public const string History = "HISTORY";
		public const string Summary = "SUMMARY";
		public const string OrderInfo = "ORDER_INFO";
		public const string Equipment = "EQUIPMENT";
		public const string RepairItem = "REPAIR_ITEM";
		public const string OrderSegment = "ORDER_SEGMENT";
		public const string OrderLineStatus = "ORDER_LINE_STATUS";
		public const string Map = "MAP";
		public const string Customer = "CUSTOMER";
		public const string ActualTime = "ACTUAL_TIME";
		public const string OrderNote = "ORDER_NOTE";
		public const string Inspection = "INSPECTION";
		public const string Inventory = "INVENTORY";
		public const string Task = "TASK";
		public const string PunchClock = "PUNCHCLOCK";
		public const string CustomerContact = "CUSTOMER_CONTACT";
		public const string EquipmentMeter = "EQUIPMENT_METER";
		public const string MainMenu = "MAIN_MENU";
		public const string WrapUp = "WRAP_UP";
		public const string PurchaseOrder = "PURCHASE_ORDER";
		public const string BulkInspect = "BULK_INSPECT";
		public const string Pricing = "PRICING";
		public const string CraftAndLaborClass = "CRAFT_AND_LABOR_CLASS";
		public const string ServiceTech = "SERVICE_TECH";
		public const string OrderSegmentTask = "ORDER_SEGMENT_TASK";
		public const string Resource = "RESOURCE";
		public const string Attachment = "ATTACHMENT";
	}

	public interface IPermissionManager
	{
		bool Initalized { get; }
		bool ShouldUseOptions { get; set; }
		/// <summary>
		/// Asynchronous. Initalized reports its state, spelled as declared.
		/// </summary>
		Task Initalize(IEnumerable<Right> rights);
		/// <summary>
		/// Generic overloads take the entity from the model type TModel instead of an entity type
		/// string.
		/// </summary>
		bool HasRight<TModel>(RightAction actionType, string target, bool checkAnyTarget, RightState state = RightState.Any) where TModel : class, Models.ISQLiteModel;
		bool HasRight(RightAction actionType, string entityType, string target, RightState state = RightState.Any);
		bool HasRight(RightAction actionType, string entityType, string target, bool checkAnyTarget, RightState state = RightState.Any);
		bool HasRight(RightAction actionType, string entityType, RightState state = RightState.Any);
		bool HasRight<TModel>(RightAction actionType, string target, RightState state = RightState.Any) where TModel : class, Models.ISQLiteModel;
		bool HasRight<TModel>(RightAction actionType = RightAction.View, RightState state = RightState.Any) where TModel : class, Models.ISQLiteModel;
		/// <summary>
		/// The AnyTarget variants take no target string.
		/// </summary>
		bool HasRightAnyTarget(RightAction actionType, string entityType, RightState state = RightState.Any);
		bool HasRightAnyTarget<TModel>(RightAction actionType, RightState state = RightState.Any) where TModel : class, Models.ISQLiteModel;
		IEnumerable<RightCollection> GetCurrentConfiguration();
		/// <summary>
		/// Returns a Task of bool and accepts an optional async callback for the no-right case.
		/// </summary>
		Task<bool> CheckHasTapRight<TModel>(Func<Task> noRightCallback = null) where TModel : class, Models.ISQLiteModel;
		Task<bool> CheckHasTapRight(string entityType, Func<Task> noRightCallback = null);
		bool CheckRightForWrapUp<TModel>(RightAction action, string target) where TModel : class, Models.ISQLiteModel;
		bool CheckSignatureRightForWrapUp<TModel>(string target) where TModel : class, Models.ISQLiteModel;
	}
}
