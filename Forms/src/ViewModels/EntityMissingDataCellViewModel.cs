namespace Forms.ViewModels
{
    using Common.Factory;
    using Common.Helpers;
    using SQLite;
    using global::ViewModels;
    using global::ViewModels.Infos;

    /// <summary>
    /// Cell that tells the user an entity type has not been synced yet, asking for a page refresh.
    /// </summary>
    public class EntityMissingDataCellViewModel : PropertyCellViewModel<string, IPropertyCellInfo<string>, IValueHandler<string>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMissingDataCellViewModel" /> class.
        /// </summary>
        /// <param name="missingEntityType">The type of the entity whose data is missing.</param>
        public EntityMissingDataCellViewModel(string missingEntityType) : base(missingEntityType, null, 
			(IPropertyCellInfo<string>)DependencyManager.GetInfo<PropertyCellInfo<string>>(x => x.CreateProperty<string>()))
        {
			// The same name appears twice in the message, as the subject and as what a refresh
			// syncs.
			SetTitle(missingEntityType + " data has not been synced yet. Refresh Page to sync missing " + missingEntityType + ".");
		}
	}
}
