/*
 * Builds property cells for an equipment's serviceable-item requirements: a text field for the
 * item number and pickers for equipment class and equipment type. Each picker is created inside a
 * callback passed to CellBuilder.Build with the caller's sort order and edit right, and flags
 * missing data when its selected id is absent from the supplied options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Models.Generated;

namespace Forms.FieldProviders
{
    public class BaseServiceableItemRequirementsFieldProvider : BaseEntityFieldProvider, IServiceableItemRequirementsFieldProvider
    {


        /// <summary>
        /// The base version yields an empty list, so this provider adds no cells unless a subclass
        /// overrides it.
        /// </summary>
        public virtual async Task<IEnumerable<global::ViewModels.IPropertyCellViewModel>> GetCellViewModels(Equipment equipment)
        {
            return new List<global::ViewModels.IPropertyCellViewModel>(); 
        }
        /// <summary>
        /// The text cell is keyed by the EquipmentNumber property name but shows the ItemNumber
        /// argument, capped at 20 characters.
        /// </summary>
        public async Task<global::ViewModels.IPropertyCellViewModel> GetItemNumberField(Equipment obj, int sortOrder, bool hasEditRights, string ItemNumber)
        {
           // Sort order and editability come from the caller.
           return await CreateStringField<Equipment>(null, sortOrder, hasEditRights, nameof(obj.EquipmentNumber), ItemNumber, maxLength: 20);
        }

        /// <summary>
        /// The picker marks a value invalid when an id is selected but absent from the given
        /// classes; no selection always counts as valid.
        /// </summary>
        public Task<global::ViewModels.IPropertyCellViewModel> GetEquipmentClassField(Equipment obj, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<EquipmentClass> eqClasses)
        {
            // The cell is built synchronously, so Task.FromResult only wraps it.
            return Task.FromResult(ViewModels.CellBuilder.Build(sortOrder, () =>
            {
                return Providers.CellProvider.Instance.GetPicker(
                    nameof(obj.EquipmentClass),
                    selectedId,
                    eqClasses,
                    isMissingDataCheck: () => selectedId.HasValue && !(eqClasses.Any(eqc => eqc.Id == selectedId)));
            }, true, hasEditRights));
        }

        /// <summary>
        /// Type options are EquipmentPricing rows, so the selected type id is checked against
        /// pricing ids.
        /// </summary>
        public Task<global::ViewModels.IPropertyCellViewModel> GetEquipmentTypeField(Equipment obj, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<EquipmentPricing> eqPrices)
        {
            return Task.FromResult(ViewModels.CellBuilder.Build(sortOrder, () =>
            {
                return Providers.CellProvider.Instance.GetPicker(
                    nameof(obj.EquipmentType),
                    selectedId,
                    eqPrices,
                    isMissingDataCheck: () => selectedId.HasValue && !(eqPrices.Any(eqp => eqp.Id == selectedId)));
            }, true, hasEditRights));
        }


    }
}
