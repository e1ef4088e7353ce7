/*
 * Base model contract with creation and update audit fields and delete markers, built on
 * IIdentifiableObject.
 */
using Pelravel.Common.Models;
using System;

namespace Common.Models
{
	public interface ISQLiteModel : IIdentifiableObject
	{
		DateTime CreatedDateTime { get; set; }
		int CreatedUserId { get; set; }

		DateTime LastUpdatedDateTime { get; set; }
		int LastUpdatedUserId { get; set; }

		/// <summary>
		/// Deletion is recorded by a flag and a separate nullable time.
		/// </summary>
		DateTime? DeletedDateTime { get; set; }
		bool IsDeleted { get; set; }
	}
}
