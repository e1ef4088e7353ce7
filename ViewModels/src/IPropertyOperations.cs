using Pelravel.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ViewModels
{
    /// <summary>
    /// Entity-level checks and actions behind a property save, keyed by entity id, entity type and
    /// entity field.
    /// </summary>
    public interface IPropertyOperations
    {
        /// <summary>
        /// Determines if a property value can be updated.
        /// </summary>
        /// <returns><c>true</c> if this property value can be updated; otherwise, <c>false</c>.</returns>
        /// <param name="eid">Eid.</param>
        /// <param name="et">Et.</param>
        /// <param name="ef">Ef.</param>
        /// <param name="value">Value.</param>
        bool CanPerformPropertyUpdate(int eid, string et, string ef, object value);

        /// <summary>
        /// Determines if a property value is syncing.
        /// </summary>
        /// <returns>True if it is syncing false if not.</returns>
        /// <param name="change">The change instance.</param>
        /// <param name="et">The entity type</param>
        /// <param name="ef">The entity field</param>
        /// <param name="value">The value.</param>
        Task<bool> IsPerformingSync(ILocalChange change, string et, string ef, object value);

        /// <summary>
        /// Uploads a change any if needed.
        /// </summary>
        /// <returns>The task.</returns>
        /// <param name="change">The local change to upload.</param>
        Task UploadChange(ILocalChange change);

        /// <summary>
        /// Generates a local change.
        /// </summary>
        /// <returns>The local change if any otherwise null.</returns>
        /// <param name="eid">Eid.</param>
        /// <param name="et">Et.</param>
        /// <param name="ef">Ef.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        ILocalChange GenerateLocalChange(int eid, string et, string ef, object oldValue, object newValue);

        /// <summary>
        /// Determines if the ispicked can be performed for the passed items.
        /// </summary>
        /// <returns><c>true</c> if this property can be performed, <c>false</c> otherwise.</returns>
        /// <param name="items">Items.</param>
        bool CanPerformFiltering<T>(IEnumerable<T> items);

        /// <summary>
        /// Pass a list to apply IsPickable
        /// </summary>
        /// <returns>The filtered list to display.</returns>
        /// <param name="items">List to filter.</param>
		IEnumerable<T> GetFilteredSet<T>(IEnumerable<T> items, int currentId) where T : IIdentifiableObject;

        /// <summary>
        /// Determines when a value should be saved to the local datastore
        /// </summary>
        /// <returns><c>true</c>, if save to database should be done, <c>false</c> otherwise.</returns>
        /// <param name="entityType">Entity type.</param>
		bool ShouldSaveToDatabase(string entityType);
    }
}
