/*
 * Plain data about a company: id, name and optional last login time.
 */
using System;

namespace Common.Models {
	public class UserCompany {
		#region Public Properties
		public Int32 Id { get; set; }
		public DateTime? LastLoggedIn { get; set; }
		public String Name { get; set; }
		#endregion
	}
}
