/*
 * Produces property cells for an Equipment asynchronously and also builds three single cells, each
 * given a caller-supplied sortOrder and edit-rights flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models.Generated;
using ViewModels;

namespace Forms.FieldProviders
{
    public interface IServiceableItemRequirementsFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Equipment equipment);
        Task<IPropertyCellViewModel> GetItemNumberField(Equipment obj, int sortOrder, bool hasEditRights, string ItemNumber);
        Task<IPropertyCellViewModel> GetEquipmentClassField(Equipment obj, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<EquipmentClass> eqClasses);
        /// <summary>
        /// Type options arrive as EquipmentPricing items rather than an equipment type list; like
        /// the class cell, the current choice is a nullable selectedId.
        /// </summary>
        Task<IPropertyCellViewModel> GetEquipmentTypeField(Equipment obj, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<EquipmentPricing> eqPrices);
    }
}
