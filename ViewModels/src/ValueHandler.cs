/*
 * ValueHandler saves edits made to entity properties, with virtual hooks whose defaults do nothing
 * or allow everything. HandleChange checks whether the update may proceed, turns an int 0 into
 * default when the value isn't required, builds a local change and saves it to the database. It
 * then uploads the change when the device is online and the conditions allow.
 * ShouldPerformValueSave debounces rapid edits through one timestamp shared per instance.
 * SaveEntityProperty writes a single column with an SQL UPDATE. PickerValueHandler adds display
 * and image services plus abstract conversion and equality for picker items.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Pelravel.Common.Models;
using ViewModels.Infos;
using Plugin.Connectivity;

namespace ViewModels
{
	/// <summary>
	/// Restricts T to identifiable reference types; subclasses supply Convert and ItemEquals.
	/// </summary>
	public abstract class PickerValueHandler<T> : ValueHandler<T>, IPickerValueHandler<T>
		where T : class, IIdentifiableObject
	{
		public IDisplayString DisplayString { get; }

		public ICellImage CellImage { get; }

		public abstract T Convert(object obj);
		public abstract bool ItemEquals(object obj1, object obj2);

		public PickerValueHandler(
			IDatabaseConnection databaseConnection,
			IDisplayString displayString,
			ICellImage cellImage
		)
			: base(databaseConnection)
		{
			DisplayString = displayString;
			CellImage = cellImage;
		}
	}

	public class ValueHandler<T> : IValueHandler<T>
	{
		/// <summary>
		/// The debounce window in milliseconds used by ShouldPerformValueSave.
		/// </summary>
		public int FilterInMilliseconds => 500;

		/// <summary>
		/// Stamp of the latest ShouldPerformValueSave call on this instance; it is read and written
		/// only under lock(this).
		/// </summary>
		private DateTime lastUpdated;

		/// <summary>
		/// Placeholders are table, column and id. For example ("Asset", "Name", 7) gives UPDATE
		/// 'Asset' SET 'Name' = ?, LastUpdatedDateTime = ? WHERE Id = 7, and the two ? are filled
		/// from args.
		/// </summary>
		public string SaveEntityQueryTemplate => "UPDATE '{0}' SET '{1}' = ?, LastUpdatedDateTime = ? WHERE Id = {2}";

		public IDatabaseConnection Database { get; private set; }

		public ValueHandler(IDatabaseConnection databaseConnection)
		{
			Database = databaseConnection;
		}

		public virtual bool CanPerformFiltering<TValue>(IEnumerable<TValue> items)
		{
			return true;
		}

		public virtual IEnumerable<TValue> GetFilteredSet<TValue>(IEnumerable<TValue> items, int currentId) where TValue : IIdentifiableObject
		{
			return Enumerable.Empty<TValue>();
		}

		public virtual Task UploadChange(ILocalChange change)
		{
			return Task.CompletedTask;
		}

		public virtual bool IsValid(T oldValue, T newValue) => true;

		/// <summary>
		/// A null new value counts as a change only if the old value wasn't null; otherwise Equals
		/// decides, so "a" to "a" returns false.
		/// </summary>
		public virtual bool ShouldChange(T oldValue, T newValue)
			=> newValue == null ? oldValue != null : !newValue.Equals(oldValue);

		public virtual async Task HandleChange<TInfo>(TInfo propertyInfo, T oldValue, T newValue, bool IsRequired) 
			where TInfo : IPropertyCellInfo<T>
		{
			var id = propertyInfo.EntityId;
			var entityType = propertyInfo.EntityType;
			var propertyName = propertyInfo.PropertyName;
			if (!this.CanPerformPropertyUpdate(propertyInfo, newValue))
				return;
			// An int 0 on an optional property becomes default(T), which is null when T is a
			// reference type.
			if (newValue is int intValue && intValue == 0 && !IsRequired)
				newValue = default;

			var change = this.GenerateLocalChange(
				propertyInfo,
				oldValue,
				newValue
			);

			var autoSyncTrigger = await this.IsPerformingSync(change, propertyInfo, newValue);

			// Connectivity is read once and drives both the flag below and the upload decision.
			var connectedToInternet = CrossConnectivity.Current.IsConnected;
			if (!connectedToInternet)
				change.ShouldBypassIntegrationEvents = false;

			await Database.SaveLocalChange(change);

			// auto patch preference
			if (connectedToInternet
				&& propertyInfo.AutoPatch
				&& change.EntityId > 0
				&& change.HasPositiveId
				&& !autoSyncTrigger
			)
			{
				await UploadChange(change);
			}
		}

		/// <summary>
		/// Returns whether enough time had passed since the filter was first hit and the last entry.
		/// </summary>
		/// <returns>Whether the last time handled is larger than filter time.</returns>
		public virtual async Task<Tuple<bool, DateTime>> ShouldPerformValueSave<TInfo>(T oldValue, T newValue, TInfo propertyInfo) 
			where TInfo : IPropertyCellInfo<T>
		{
			var lastUpdatedTime = propertyInfo.LastUpdated;

			lock (this)
			{
				// Each call overwrites the shared stamp, so a later call supersedes earlier ones
				// still waiting.
				lastUpdated = lastUpdatedTime = DateTime.UtcNow;
			}

			// Waits for the filter window so that rapid edits can be compared against it. The
			// delay's timer runs on another clock than DateTime.UtcNow and can end a few
			// milliseconds short of the window on it, so the wait goes on until the window has
			// passed on the clock the check below reads.
			await Task.Delay(FilterInMilliseconds);
			while (DateTime.UtcNow < lastUpdatedTime.AddMilliseconds(FilterInMilliseconds))
				await Task.Delay(1);

			lock (this)
			{
				// Example: call A stamps 0 ms and call B stamps 200 ms. A rereads 200 at about 500
				// ms, and 200 > 0 gives true. B rereads 200 at about 700 ms, and 200 > 200 is
				// false. So the result is false only for a call that is still the latest once the
				// window has passed.
				lastUpdatedTime = lastUpdated;
				var currentTime = DateTime.UtcNow.AddMilliseconds(-FilterInMilliseconds);
				return new Tuple<bool, DateTime>
				(
					lastUpdatedTime > currentTime,
					lastUpdatedTime
				);
			}
		}

		public virtual Task<int> SaveEntityProperty<TInfo>(TInfo propertyInfo, params object[] args) 
			where TInfo : IPropertyCellInfo<T>
		{
			var entityType = propertyInfo.EntityType;
			// Returns 0 affected rows without running any query.
			if (!this.ShouldSaveToDatabase(propertyInfo))
				return Task.FromResult(0);
			var query = string.Format(SaveEntityQueryTemplate, entityType, propertyInfo.PropertyName, propertyInfo.EntityId);
			// Args bind to the ? placeholders in order: the new value, then the update time.
			return Database.ExecuteAsync(query, args);
		}

		public virtual bool CanPerformPropertyUpdate<TInfo>(TInfo propertyInfo, object value)
			where TInfo : IPropertyCellInfo<T>
		{
			return true; 
		}

		/// <summary>
		/// A true result suppresses HandleChange's automatic upload; the base never reports a sync.
		/// </summary>
		public virtual Task<bool> IsPerformingSync<TInfo>(ILocalChange change, TInfo propertyInfo, object value) 
			where TInfo : IPropertyCellInfo<T>
		{
			return Task.FromResult(false);
		}

		public virtual ILocalChange GenerateLocalChange<TInfo>(TInfo propertyInfo, object oldValue, object newValue) 
			where TInfo : IPropertyCellInfo<T>
		{
			return null;
		}
		public virtual bool ShouldSaveToDatabase<TInfo>(TInfo propertyInfo)
			where TInfo : IPropertyCellInfo<T>
		{
			return true;
		}
	}
}
