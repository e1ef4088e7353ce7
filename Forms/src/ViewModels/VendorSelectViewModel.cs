/*
 * Lists vendors to pick from. The constructor's flags set the query's filter and the selection
 * limit that goes to the base list. LoadData reads matching vendor rows from the local database
 * and hands them to the base through ResetAsync as entity cells, ordered by vendor name.
 */
using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Providers;
using Forms.Views;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks the vendor of a new purchase order from the company's vendor group (active vendors
    /// only when asked); CollectData gives the picked vendor's id (0 when none).
    /// </summary>
    [ViewType(typeof(EntityListPage))]
    public class VendorSelectViewModel : PickListViewModel<int, ICellViewModel>
    {
        private readonly byte _vendorGroup;
        private readonly bool _activeOnly;

        public VendorSelectViewModel(bool singleSelect, byte vendorGroup, bool activeOnly)
            : base(x => x?.IsAdded ?? false, x => x.EntityId, singleSelect ? 1 : -1)
        {
            _vendorGroup = vendorGroup;
            _activeOnly = activeOnly;
            LocalizationKey = LLR.Instance.VendorSelection;
            SearchEnabled = true;
        }

        public override async Task LoadData()
        {
            // Vendors with no group match every group. When _activeOnly is false the second
            // parameter is 0 and the active test is skipped. When it is true, a null IsActive
            // counts as active.
            var vendors = await DM.CDB.QueryAsync<Vendor>(
                "SELECT * FROM Vendor WHERE IsDeleted = 0 AND (VistaVendorGroup IS NULL OR VistaVendorGroup = ?) AND (? = 0 OR IFNULL(IsActive, 1) = 1) ORDER BY VendorName",
                _vendorGroup, _activeOnly ? 1 : 0);
            await ResetAsync(vendors.Select(x => (ICellViewModel)CellProvider.Instance.GetEntityCellViewModel(x.Id, x.VendorName, x.VendorNumber, ImagesHelper.Instance.AssetMenu)));
        }
    }
}
