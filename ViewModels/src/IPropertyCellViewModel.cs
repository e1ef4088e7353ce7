using ViewModels.Infos;
using System;

namespace ViewModels
{
    /// <summary>
    /// Interface for a property cell view model.
    /// </summary>
    public interface IPropertyCellViewModel : ICellViewModel, IDisplayHiddenWarning, IDisplaySortWarning
    {
        /// <summary>
        /// Gets the property cell's max string characters.
        /// </summary>
        /// <value>The max string characters.</value>
        int MaxLength { get; set; }
        /// <summary>
        /// True if this property cell is required.
        /// </summary>
        bool Required { get; set; }
        /// <summary>
        /// True if this property cell should show it's required.
        /// </summary>
        bool ShowRequired { get; }
        /// <summary>
        /// True if this property cell's value is valid.
        /// </summary>
        bool IsValid { get; }
        /// <summary>
        /// True if this property cell is editable.
        /// </summary>
        bool IsEditable { get; set; }
        /// <summary>
        /// The name of the property this cell displays.
        /// </summary>
        string PropertyName { get; set; }
        /// <summary>
        /// The type of entity this cell displays for.
        /// </summary>
        string EntityType { get; set; }
        /// <summary>
        /// If this cell displays a UDF value, the UDF Field ID.
        /// </summary>
        /// <value>The user defined field identifier.</value>
        int? UserDefinedFieldId { get; set; }
        /// <summary>
        /// If this cell displays a user defined field value this will
        /// hold the type of that field.
        /// </summary>
        /// <value>The type of the user defined.</value>
        string UserDefinedType { get; set; }
        /// <summary>
        /// If this cell displays a user defined field value this will
        /// hold the table of that field.
        /// </summary>
        /// <value>The user defined table.</value>
        string UserDefinedTable { get; set; }
        /// <summary>
        /// True if Field Visibility System (FVS) editing is allowed
        /// </summary>
        /// <value>If true can the FVS editing.</value>
        bool AllowFVSEditing { get; set; }
        /// <summary>
        /// True to allow required property to change
        /// </summary>
        /// <value>If the Required property can be changed.</value>
        bool AllowRequiredToChange { get; set; }
        /// <summary>
        /// True to allow editable property to change
        /// </summary>
        /// <value>If the Editable property can be changed.</value>
        bool AllowEditableToChange { get; set; }
        /// <summary>
        /// True to allow show on mobile to change
        /// </summary>
        /// <value>If the ShowOnMobile property can be changed.</value>
        bool AllowShowOnMobileToChange { get; set; }

        /// <summary>
        /// Writable here, while page and collection view models expose IsLoading read-only.
        /// </summary>
        bool IsLoading { get; set; }
        /// <summary>
        /// Raised when the value of this property cell changes.
        /// </summary>
        event EventHandler ValueChanged;
        /// <summary>
        /// Adds the on to the title and refreshes it.
        /// Only used when grid can be opened from this cell.
        /// </summary>
        /// <param name="currentTitle">The current title.</param>
        void AddOnToTitle(string currentTitle);
        /// <summary>
        /// Sets the fvs data.
        /// </summary>
        /// <returns>The fvs data.</returns>
        /// <param name="type">Type.</param>
		/// <param name="propertyName">Property name.</param>
        void SetFVSData(string type, string propertyName);
        /// <summary>
        /// Adds a trigger for the property changed event, to fire if the value for the property cell has changed.
        /// </summary>
        void TriggerValueBinding();
        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <returns>The property value.</returns>
        object GetPropertyValue();
        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <returns>The property value.</returns>
        TResult GetPropertyValue<TResult>();
        /// <summary>
        /// Gets the property handler.
        /// </summary>
        /// <returns>The property handler.</returns>
        object GetPropertyHandler();
        /// <summary>
        /// Gets the property handler.
        /// </summary>
        /// <returns>The property handler.</returns>
        THandler GetPropertyHandler<TResult, THandler>() where THandler : IValueHandler<TResult>;
        /// <summary>
        /// Gets the property info.
        /// </summary>
        /// <returns>The property info.</returns>
        object GetPropertyInfo();
        /// <summary>
        /// Gets the property info.
        /// </summary>
        /// <returns>The property info.</returns>
        TResultInfo GetPropertyInfo<TResult, TResultInfo>() where TResultInfo : IPropertyCellInfo<TResult>;
    }

    /// <summary>
    /// Interface for a property cell view model of a specified type.
    /// </summary>
    /// <typeparam name="T">The type of value the cell is.</typeparam>
    /// <typeparam name="TInfo">The type of info this view model is.</typeparam>
    /// <typeparam name="THandler">The type of the value handler.</typeparam>
    public interface IPropertyCellViewModel<T, TInfo, THandler> : IViewModel<TInfo>, IPropertyCellViewModel, ITriggerPropertyChanged where TInfo : IPropertyCellInfo<T> where THandler : IValueHandler<T>
    {
        /// <summary>
        /// The value handler.
        /// </summary>
        /// <value>The value handler.</value>
        THandler ValueHandler { get; set; }
        /// <summary>
        /// The value.
        /// </summary>
        /// <value>The value.</value>
        T Value { get; }
        /// <summary>
        /// Used to set things after the value is set (couldn't set value without this function, changed).
        /// </summary>
        /// <value>The set value async.</value>
        Func<IPropertyCellViewModel, T, System.Threading.Tasks.Task> SetValueAsync { get; set; }
    }
}
