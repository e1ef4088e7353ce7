using System.Collections.Generic;

namespace Common.Services
{
	/// <summary>
	/// Runs data changes through a platform-specific path so callers need not know which thread
	/// applies them.
	/// </summary>
	public interface IPlatformTaskHelper
	{
		void PerformDelete<TResult>(System.Action<TResult> removeAction, TResult input);
		/// <summary>
		/// Items is optional and defaults to null, so implementations must handle a reset with no
		/// list supplied.
		/// </summary>
		void PerformReset<TResult>(System.Action<IEnumerable<TResult>> resetAction, IEnumerable<TResult> items = null);
		void PerformAction(System.Action action);
		/// <summary>
		/// Takes a deleted item off the running punch clocks' ledger.
		/// </summary>
		void DeleteItemFromPunchClockLedger<TResult>(TResult item);
	}
}
