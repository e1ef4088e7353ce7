using System;

namespace ViewModels.Infos
{
    /// <summary>
    /// An interface for a property cell's info.
    /// </summary>
    public interface IPropertyCellInfo : ICellInfo, IDisplayHiddenWarning, IDisplaySortWarning, ITriggerPropertyChanged
    {
        /// <summary>
        /// Gets the value type.
        /// </summary>
        /// <value>The value type.</value>
        string ValueType { get; }
        /// <summary>
        /// Gets the property cell's max string characters.
        /// </summary>
        /// <value>The max string characters.</value>
        int MaxLength { get; }
        /// <summary>
        /// True if this property cell is required.
        /// </summary>
        bool Required { get; }

        /// <summary>
        /// Read-only here, while Required can also be changed on the cell view model.
        /// </summary>
        bool ShowRequired { get; }
        /// <summary>
        /// True if this property cell's value is valid.
        /// </summary>
        bool IsValid { get; }
        /// <summary>
        /// Gets the last date time this object was updated.
        /// </summary>
        /// <value>The last updated.</value>
        DateTime LastUpdated { get; }
        /// <summary>
        /// True if this property info is editable.
        /// </summary>
        bool IsEditable { get; set; }
        /// <summary>
        /// Whether this cell should be patched when there are changes.
        /// </summary>
        bool AutoPatch { get; set; }
        /// <summary>
        /// The type of entity this property will affect
        /// </summary>
        /// <value>The type.</value>
        string EntityType { get; set; }
        /// <summary>
        /// Name of the property this property cell represents.
        /// </summary>
        string PropertyName { get; set; }
        /// <summary>
        /// If this is a user defined field, this will hold the type of the field.
        /// </summary>
        /// <value>The SSFEX type.</value>
        string UserDefinedType { get; set; }
        /// <summary>
        /// If this is a user defined field, this will hold the table of the field.
        /// </summary>
        /// <value>The FVS entity.</value>
        string UserDefinedTable { get; set; }
        /// <summary>
        /// If this cell is a UDF value, store the fields ID.
        /// </summary>
        /// <value>The user defined field identifier.</value>
        int? UserDefinedFieldId { get; set; }
        /// <summary>
        /// If this cell allows FVS editing, this will hold the right
        /// FVS entity type.
        /// </summary>
        /// <value>The FVS entity.</value>
        string FVS_EntityType { get; set; }
        /// <summary>
        /// If this cell allows FVS editing, this will hold the right
        /// FVS property name.
        /// </summary>
        /// <value>The FVS property name.</value>
        string FVS_PropertyName { get; set; }
        /// <summary>
        /// These flags gate whether field visibility settings may change Required, IsEditable and
        /// show-on-mobile, and whether FVS editing is allowed at all. FVS_EntityType and
        /// FVS_PropertyName hold the target of that editing, and they can differ from EntityType
        /// and PropertyName. The cell view model carries the same flags, so any change has to be
        /// made to both.
        /// </summary>
        bool AllowRequiredToChange { get; set; }
        /// <summary>
        /// Controls whether IsEditable may be changed.
        /// </summary>
        bool AllowEditableToChange { get; set; }
        /// <summary>
        /// Controls whether the show-on-mobile setting may be changed.
        /// </summary>
        bool AllowShowOnMobileToChange { get; set; }
        /// <summary>
        /// Allows FVS editing for this cell.
        /// </summary>
        bool AllowFVSEditing { get; set; }
    }

    /// <summary>
    /// An interface for a property cell's info specifying it's type.
    /// </summary>
    /// <typeparam name="T">The type that this is a cell info for.</typeparam>
    public interface IPropertyCellInfo<T> : IPropertyCellInfo
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        T Value { get; }
    }
}
