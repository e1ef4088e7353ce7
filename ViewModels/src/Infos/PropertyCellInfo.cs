/*
 * Info for a single editable property cell: its value, validation and editing flags, the entity
 * and property it maps to, and user-defined field details. Most value-related setters are
 * internal, so only this assembly changes them, while flags such as AutoPatch and IsEditable are
 * public. Releasing clears the reference-type and nullable fields before the base class releases
 * its own. The diagnostic dump writes one line per property.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Pelravel.Localization.Interfaces;

namespace ViewModels.Infos
{
    public class PropertyCellInfo<T> : CellInfo, IPropertyCellInfo<T>
    {
        public PropertyCellInfo() : this(null)
        {
        }

        public PropertyCellInfo(IViewModelLocalization localization) : base(localization)
        {
        }

        /// <summary>
        /// Defaults are MaxLength -1, with IsValid, AutoPatch and IsEditable true, so a fresh info
        /// counts as valid and editable until told otherwise.
        /// </summary>
        public int MaxLength { get; internal set; } = -1;

        public bool IsValid { get; internal set; } = true;

        public bool AutoPatch { get; set; } = true;

        public bool IsEditable { get; set; } = true;

        /// <summary>
        /// Holds the cell's typed value; ReleaseManagedResources resets it to default(T).
        /// </summary>
        public T Value { get; internal set; }

        public string ValueType { get; internal set; }

        public bool Required { get; internal set; }

        public bool ShowRequired { get; internal set; }

        /// <summary>
        /// Internal setter, so only code in this assembly records the update time.
        /// </summary>
        public DateTime LastUpdated { get; internal set; }

        public string EntityType { get; set; }

        public string PropertyName { get; set; }

        public string UserDefinedType { get; set; }

        public string UserDefinedTable { get; set; }

        public int? UserDefinedFieldId { get; set; }

        public string FVS_EntityType { get; set; }

        public string FVS_PropertyName { get; set; }

        public bool AllowRequiredToChange { get; set; }

        public bool AllowEditableToChange { get; set; }

        public bool AllowShowOnMobileToChange { get; set; }

        public bool AllowFVSEditing { get; set; }

        public bool ShouldDisplayShowOnMobileWarning { get; set; }

        public bool ShouldDisplaySortOrder { get; set; }

        public bool ShouldFirePropertyChangedOnUpdate { get; set; }

        /// <summary>
        /// Value-type members such as the booleans and MaxLength are left as they are. Only the
        /// strings, the nullable field Id and Value are reset, and the base release runs last.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            Value = default(T);
            ValueType = null;
            EntityType = null;
            PropertyName = null;
            UserDefinedType = null;
            UserDefinedTable = null;
            UserDefinedFieldId = null;
            FVS_EntityType = null;
            FVS_PropertyName = null;

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Returns the property section of the dump as one "Name: value" line per property, with
        /// null strings printed empty. EntityId comes from CellInfo.
        /// </summary>
        protected override string CollectAllInfoAction(string caller = "")
        {
            var sb = new StringBuilder();

            sb.AppendLine($"{nameof(Value)}: {Value}");
            sb.AppendLine($"ValueType: {ValueType}");
            sb.AppendLine($"{nameof(MaxLength)}: {MaxLength}");
            sb.AppendLine($"{nameof(Required)}: {Required}");
            sb.AppendLine($"{nameof(ShowRequired)}: {ShowRequired}");
            sb.AppendLine($"{nameof(IsValid)}: {IsValid}");
            sb.AppendLine($"{nameof(LastUpdated)}: {LastUpdated}");
            sb.AppendLine($"{nameof(AutoPatch)}: {AutoPatch}");
            sb.AppendLine($"{nameof(EntityId)}: {EntityId}");
            sb.AppendLine($"EntityType: {EntityType}");
            sb.AppendLine($"PropertyName: {PropertyName}");
            sb.AppendLine($"UserDefinedType: {UserDefinedType}");
            sb.AppendLine($"UserDefinedTable: {UserDefinedTable}");
            sb.AppendLine($"{nameof(UserDefinedFieldId)}: {UserDefinedFieldId}");
            sb.AppendLine($"FVS_EntityType: {FVS_EntityType}");
            sb.AppendLine($"FVS_PropertyName: {FVS_PropertyName}");
            sb.AppendLine($"{nameof(AllowRequiredToChange)}: {AllowRequiredToChange}");
            sb.AppendLine($"{nameof(AllowEditableToChange)}: {AllowEditableToChange}");
            sb.AppendLine($"{nameof(AllowShowOnMobileToChange)}: {AllowShowOnMobileToChange}");
            sb.AppendLine($"{nameof(AllowFVSEditing)}: {AllowFVSEditing}");
            sb.AppendLine($"{nameof(ShouldDisplayShowOnMobileWarning)}: {ShouldDisplayShowOnMobileWarning}");
            sb.AppendLine($"{nameof(ShouldDisplaySortOrder)}: {ShouldDisplaySortOrder}");
            sb.AppendLine($"{nameof(ShouldFirePropertyChangedOnUpdate)}: {ShouldFirePropertyChangedOnUpdate}");

            return sb.ToString();
        }
    }
}
