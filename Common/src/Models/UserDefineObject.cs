/*
 * Plain record of one value change: target table and id, old and new text, type, and a separate
 * integer nothing here keeps in sync.
 */
using System;

namespace Common.Models {
	public class UserDefineObject {
		#region Public Properties
		public Int32 LocalChangeId { get; set; }
		public Int32 UserDefinedValueId { get; set; }
		public Int32 TargetId { get; set; }
		public String TableName { get; set; }
		public String BindName { get; set; }
		public String OldValue { get; set; }
		public String NewValue { get; set; }
		public String Type { get; set; }
		public Int32 ValueAsInt { get; set; }
		#endregion Public Properties
	}
}
