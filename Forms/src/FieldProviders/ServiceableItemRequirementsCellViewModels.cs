/*
 * Extension methods on Equipment forward requirement cell building to an
 * IServiceableItemRequirementsFieldProvider that is resolved once from DependencyService. One
 * method returns the full set of required cells. Three others each build a single item number,
 * equipment class or equipment type cell from a sort order, an edit flag and the caller's selected
 * value or option list.
 */
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;


namespace Forms.FieldProviders
{
    public static class ServiceableItemRequirementsCellViewModels
    {
        private static readonly IServiceableItemRequirementsFieldProvider Provider = DependencyService.Get<IServiceableItemRequirementsFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> RequiredCellViewModels(this Equipment obj)
        {
            return Provider.GetCellViewModels(obj);
        }
        /// <summary>
        /// Returns the provider's task without awaiting it, and the ItemNumber argument is passed
        /// as given rather than read from obj.
        /// </summary>
        public static Task<IPropertyCellViewModel> GetItemNumberField(this Equipment obj,int sortOrder, bool hasEditRights,string ItemNumber) 
        {
            return Provider.GetItemNumberField(obj,sortOrder,hasEditRights, ItemNumber);
        }
        /// <summary>
        /// selectedId may be null, and the class options come from the caller rather than from obj.
        /// </summary>
        public static Task<IPropertyCellViewModel> GetEquipmentClassField(this Equipment obj, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<EquipmentClass> eqclasses)
        {
            return Provider.GetEquipmentClassField(obj, sortOrder, hasEditRights, selectedId, eqclasses);
        }
        public static Task<IPropertyCellViewModel> GetEquipmentTypeField(this Equipment obj, int sortOrder, bool hasEditRights, int? selectedId, IEnumerable<EquipmentPricing> eqPrices)
        {
            return Provider.GetEquipmentTypeField(obj, sortOrder, hasEditRights, selectedId, eqPrices);
        }
    }
}
