/*
 * Builds a repair-item picker for one property of one entity. It resolves the starting selection
 * from an id and records the entity context that saving relies on. It also enables detail
 * navigation and marks missing data when required.
 */
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels.Infos;
using Models = Common.Models;
using Pelravel.Common.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using ViewModels;
using Forms.ViewModels;

namespace Forms.ViewModels
{
    public partial class RepairItemPickerCellViewModel<T> where T : class, ISQLiteModel
    {
        /// <summary>
        /// Starts on the item whose id is value (none when null or not among the items).
        /// </summary>
        public RepairItemPickerCellViewModel(int? value, IEnumerable<T> items, bool clearable)
            : base(value.HasValue ? items?.FirstOrDefault(x => x.Id == value) : null, items, clearable)
        {
        }

        /// <summary>
        /// Sets the shared display-property list on the DisplayStringHelper singleton before
        /// building. EntityId, PropertyName and EntityType feed GetOrder and SaveEntityProperty
        /// later.
        /// </summary>
        public static RepairItemPickerCellViewModel<T> CreateNew(int entityId, string propertyName, string entityType, int? value, int? repairItemId, IEnumerable<T> items, bool clearable = false, string separator = null, Func<bool> isMissingDataCheck = null)
        {
            DisplayStringHelper.Instance.RepairItemPropertiesToDisplay = Common.Helpers.SettingsAbstraction.Instance?.RepairItemPickerDisplayItems;

            var retval = new RepairItemPickerCellViewModel<T>(value, items, clearable)
            {
                EntityId = entityId,
                PropertyName = propertyName,
                EntityType = entityType
            };

            if (Common.Helpers.SettingsAbstraction.Instance.MobileIsAlnodor && value.HasValue) // Hard coded for a single customer.
            {
                // Passes "Equipment" as the type so the asset icon is chosen. The given id becomes
                // the navigation argument.
                retval.SetupDetailFunctionality("Equipment", value);
                retval.NavigationAction = retval.GenerateClickActionForDetail();
            }

            //marks the cell if its meeting the correct parameter
            if (isMissingDataCheck != null && isMissingDataCheck())
            {
                // Marks the cell using the repair item id rather than the selected equipment id.
                retval.MarkMissingData(repairItemId);
            }

            return retval;

        }
    }
}
