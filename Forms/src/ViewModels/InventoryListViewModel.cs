/*
 * Builds the picker's available-inventory section from a local database query. LoadData awaits the
 * category pickers and the placeholder text before the first search. The search joins the category
 * filter and the search text into one SQL tail, counts every match, then fetches at most Limit
 * rows with the same tail. Subclasses change only the column, FROM and argument pieces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;

using Forms.Views;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks inventory items to add: the available items (filtered by the search text and the
    /// product category pickers, at most Limit shown) and the items added so far with their
    /// quantities, handed back when the page closes.
    /// </summary>
    [ViewType(typeof(InventoryListPage), null, null, 0, true)]
    public class InventoryListViewModel : BaseInventoryListViewModel
    {
        private const int DefaultLimit = 50;

        public InventoryListViewModel(bool singleSelect = false, bool showHeader = true) : base(singleSelect)
        {
            DisplayOrderHeader = showHeader;
            SearchEnabled = true;
            Limit = DefaultLimit;
            Result = new TaskCompletionSource<AddedInventoryCellViewModel>();
            Results = new TaskCompletionSource<List<AddedInventoryCellViewModel>>();
            // Both sections are made once here and kept; each search puts these same objects into
            // a new section collection.
            _addedInventory = CreateSection(LLR.Instance.MobileAdded, _addedList);
            _availableInventory = CreateSection(LLR.Instance.MobileAvailable, _availableList);
        }

        /// <summary>
        /// The rows' columns, named as InventoryWarehouseData names them.
        /// </summary>
        protected virtual string SelectColumns =>
            "i.Id AS Id, i.Id AS InventoryId, i.InventoryNumber, i.Description, i.ProductCategoryId, i.SubProductCategoryId, " +
            "IFNULL(i.Obsolete, 0) AS Obsolete, i.DefaultChecklistInspectionId";

        /// <summary>
        /// Ends on a WHERE condition and a space, which is why the text filter appended after it
        /// starts with AND and ends with a space.
        /// </summary>
        protected virtual string FromClause => "FROM Inventory AS i WHERE i.IsDeleted = 0 ";

        protected virtual object[] FromArgs => new object[0];

        protected virtual string OrderBy => "ORDER BY i.InventoryNumber";

        public override async Task LoadData()
        {
            await LoadCategories();
            await RefreshPlaceholderText();
            await ExecuteSearchCommand();
        }

        /// <summary>
        /// Counts the source rows without the search or category filter, so a subclass's FromClause
        /// and FromArgs also change this count.
        /// </summary>
        protected override Task<int> CountInventory() => DM.CDB.ExecuteScalarAsync<int>($"SELECT COUNT(*) {FromClause}", FromArgs);

        protected override async Task ExecuteSearchCommand(CancellationToken token = default)
        {
            // Starts from a copy of FromArgs so the arguments line up with the SQL: FROM-clause
            // placeholders first, then the search patterns.
            var args = new List<object>(FromArgs);
            var filter = GetProductCategoryQuerySection();
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                // Each column has its own placeholder, so the pattern is added twice; SearchText
                // "pump" becomes "%pump%" and matches it anywhere in either column.
                filter += "AND (i.InventoryNumber LIKE ? OR i.Description LIKE ?) ";
                args.Add($"%{SearchText}%");
                args.Add($"%{SearchText}%");
            }

            // The count has no LIMIT, so with 120 matches and Limit 50 the label gets 120 while
            // only 50 rows load.
            var count = await DM.CDB.ExecuteScalarAsync<int>($"SELECT COUNT(*) {FromClause}{filter}", args.ToArray());
            var rows = await DM.CDB.QueryAsync<InventoryWarehouseData>($"SELECT {SelectColumns} {FromClause}{filter}{OrderBy} LIMIT {Limit}", args.ToArray());

            _availableList = rows.Select(x => (ICellViewModel)new InventoryCellViewModel(x, AppSettings)).ToList();
            if (!_availableInventory.IsCollapsed)
            {
                _availableInventory.Reset(_availableList);
            }
            UpdateResultsLabel(count, Limit);

            // The added section always comes before the available one.
            var newCollection = CreateSectionCollection().ToList();
            newCollection.Add(_addedInventory);
            newCollection.Add(_availableInventory);
            await ResetAsync(newCollection);
        }
    }
}
