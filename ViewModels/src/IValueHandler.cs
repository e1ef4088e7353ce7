using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ViewModels.Infos;

namespace ViewModels
{
    /// <summary>
    /// An interface for a value handler of a specific value type.
    /// </summary>
    /// <typeparam name="T">The type of value this value handler uses.</typeparam>
    public interface IValueHandler<T>
    {
        /// <summary>
        /// Gets the database connection.
        /// </summary>
        /// <value>The database connection.</value>
        IDatabaseConnection Database { get; }
        /// <summary>
        /// Gets the filter in milliseconds.
        /// </summary>
        /// <value>The filter in milliseconds.</value>
        int FilterInMilliseconds { get; }
        /// <summary>
        /// Gets the save entity query template.
        /// </summary>
        /// <value>The save entity query template.</value>
        string SaveEntityQueryTemplate { get; }
        /// <summary>
        /// Handles the change for value by generating a local change and updating the database.
        /// </summary>
        /// <returns>Task.</returns>
        /// <param name="propertyInfo">Property info.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        /// <param name="IsRequired">Is required.</param>
        Task HandleChange<TInfo>(TInfo propertyInfo, T oldValue, T newValue, bool IsRequired) where TInfo : IPropertyCellInfo<T>;
        /// <summary>
        /// Determines if the view model should change.
        /// </summary>
        /// <returns><c>true</c> if this instance should change the specified oldValue newValue; otherwise, <c>false</c>.</returns>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        bool ShouldChange(T oldValue, T newValue);
        /// <summary>
        /// Determines if the value is valid or not.
        /// </summary>
        /// <returns><c>true</c> if this value is valid; otherwise, <c>false</c>.</returns>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        bool IsValid(T oldValue, T newValue);
        /// <summary>
        /// Checks if the value should be saved to the database.
        /// If the value should not be saved to database then the value for the info will be set.
        /// </summary>
        /// <returns>The task as a tuple, boolean if it should save and a datetime that represents the timestamp difference between now and when the info was updated last.</returns>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        /// <param name="propertyInfo">Property info.</param>
		Task<Tuple<bool, DateTime>> ShouldPerformValueSave<TInfo>(T oldValue, T newValue, TInfo propertyInfo) where TInfo : IPropertyCellInfo<T>;
        /// <summary>
        /// Saves the entity's property value to the local database. If the arguments passed are null, it will set the value to either the args passed or 0.
        /// </summary>
        /// <returns>Task indicating how many rows updated.</returns>
        /// <param name="propertyInfo">The info object instance.</param>
        /// <param name="args">The new values to insert into the query.</param>
		Task<int> SaveEntityProperty<TInfo>(TInfo propertyInfo, params object[] args) where TInfo : IPropertyCellInfo<T>;
        /// <summary>
        /// Determines if a property value can be updated.
        /// </summary>
        /// <returns><c>true</c> if this property value can be updated; otherwise, <c>false</c>.</returns>
        /// <param name="propertyInfo">Property info.</param>
        /// <param name="value">Value.</param>
		bool CanPerformPropertyUpdate<TInfo>(TInfo propertyInfo, object value) where TInfo : IPropertyCellInfo<T>;

        /// <summary>
        /// Determines if a property value is syncing.
        /// </summary>
        /// <returns>True if it is syncing false if not.</returns>
        /// <param name="change">The change instance.</param>
        /// <param name="propertyInfo">The info object instance.</param>
        /// <param name="value">The value.</param>
		Task<bool> IsPerformingSync<TInfo>(ILocalChange change, TInfo propertyInfo, object value) where TInfo : IPropertyCellInfo<T>;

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
        /// <param name="propertyInfo">The info object instance.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
		ILocalChange GenerateLocalChange<TInfo>(TInfo propertyInfo, object oldValue, object newValue) where TInfo : IPropertyCellInfo<T>;
        /// <summary>
        /// Determines if the ispicked can be performed for the passed items.
        /// </summary>
        /// <returns><c>true</c> if this property can be performed, <c>false</c> otherwise.</returns>
        /// <param name="items">Items.</param>
        bool CanPerformFiltering<TValue>(IEnumerable<TValue> items);

        /// <summary>
        /// Pass a list to apply IsPickable
        /// </summary>
        /// <returns>The filtered list to display.</returns>
        /// <param name="items">List to filter.</param>
		IEnumerable<TValue> GetFilteredSet<TValue>(IEnumerable<TValue> items, int currentId) where TValue : Pelravel.Common.Models.IIdentifiableObject;

        /// <summary>
        /// Determines when a value should be saved to the local datastore
        /// </summary>
        /// <returns><c>true</c>, if save to database should be done, <c>false</c> otherwise.</returns>
        /// <param name="propertyInfo">The info object instance.</param>
        bool ShouldSaveToDatabase<TInfo>(TInfo propertyInfo) where TInfo : IPropertyCellInfo<T>;
    }
}
