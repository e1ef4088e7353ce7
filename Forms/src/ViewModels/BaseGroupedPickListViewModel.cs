using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// A base grouped picklist view model that also sets a result at the end
    /// </summary>
    public abstract class BaseGroupedPickListViewModel<TResult, TCell> : GroupedListViewModel<
        SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>,
        SectionInfo<ICellViewModel>,
        ICellViewModel,
        CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
        where TCell : ICellViewModel
    {
        /// <summary>
        /// The task completion source that holds the result
        /// </summary>
        protected TaskCompletionSource<TResult> Result { get; set; }

        /// <summary>
        /// Predicate to filter cells by
        /// </summary>
        protected Func<TCell, bool> Predicate { get; set; }

        /// <summary>
        /// Function to select the property (or properties)
        /// of a TCell
        /// </summary>
        protected Func<TCell, TResult> Selector { get; set; }

        /// <summary>
        /// Should the return object be an enumerable?
        /// </summary>
        protected virtual bool ShouldReturnList { get; } = false;

        /// <summary>
        /// Creates a new grouped picklist VM
        /// </summary>
        /// <param name="predicate">Filter of records to return</param>
        /// <param name="selector">Function to select a certain piece of a record</param>
        public BaseGroupedPickListViewModel(
            Func<TCell, bool> predicate,
            Func<TCell, TResult> selector,
            CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> info)
                : base(info)
        {
            // The ordering header is hidden for every pick list built on this base, so subclasses
            // see it off before their own constructor runs.
            DisplayOrderHeader = false;

            // One completion source per view model, so the result can be set only once; later
            // calls to SetResult or SetResultOperation leave the first value in place.
            this.Result = new TaskCompletionSource<TResult>();

            this.Predicate = predicate;
            this.Selector = selector;
        }

        /// <summary>
        /// Saves the result in the TaskCompletionSource
        /// </summary>
        /// <param name="result">The object to save as the result</param>
        protected void SetResult(TResult result) => this.Result.TrySetResult(result);

        /// <summary>
        /// Sets the result based on the predicate and selector
        /// </summary>
        protected virtual void SetResultOperation()
        {
            if (!this.Result.Task.IsCompleted)
            {
                // GetSelected returns object, either a List or a single item depending on
                // ShouldReturnList; casting to dynamic defers the conversion to TResult until
                // SetResult is bound at runtime.
                var res = GetSelected(Predicate, Selector) as dynamic;

                try
                {
                    // If the runtime value cannot be converted to TResult, the binder throws here,
                    // and the error is stored on the task instead of escaping the disappearing
                    // handler.
                    this.Result.SetResult(res);
                }
                catch (Exception e)
                {
                    this.Result.TrySetException(e);
                }
            }
        }

        /// <summary>
        /// Gets the selected cells from the sections
        /// using Predicate and Selector
        /// </summary>
        /// <typeparam name="TReturn">What type are we returning?</typeparam>
        /// <typeparam name="TCellView">The type of cells to filter for</typeparam>
        /// <param name="predicate">Filter for which items to include</param>
        /// <param name="selector">Function to select what properties to query</param>
        /// <returns>The selected objects</returns>
        protected virtual object GetSelected<TReturn, TCellView>(Func<TCellView, bool> predicate, Func<TCellView, TReturn> selector)
        {
            // Every cell must be castable to TCellView, or Cast throws on enumeration. With no
            // cell matching, res is empty, so a list result is empty and a single result is the
            // default value.
            var res = this.GetAllCellsFromSections(false).Cast<TCellView>().WhereSelect(predicate, selector).ToList();

            if (this.ShouldReturnList)
            {
                return res;
            }
            else
            {
                // Only the first match in section order is returned; any further matches are
                // dropped.
                return res.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the selected task within the ContinueWith (thread safety), and returns the proper result
        /// </summary>
        /// <returns>The selected result or object</returns>
        public Task<TResult> CollectData() => this.Result.Task.ContinueWith(t => t.Status == TaskStatus.RanToCompletion ? t.Result : default(TResult));

        /// <summary>
        /// Sets the result when the view disappears, unless the barcode scanner is active
        /// </summary>
        /// <returns>An awaitable task</returns>
        public override async Task OnViewDisappearing()
        {
            // While a scan is running the view disappears without completing the result and
            // without calling the base handler, so the screen can come back and still deliver a
            // result later.
            if (!this.BarcodeScannerActive)
            {
                this.SetResultOperation();
                await base.OnViewDisappearing();
            }
        }

        /// <summary>
        /// By default, the list on this page just adds/unadds to the grouped list view
        /// </summary>
        /// <param name="o">The cell view model that was just selected</param>
        /// <returns>An awaitable default task</returns>
        protected override Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Selecting a cell only toggles its IsAdded flag; no navigation or result happens
            // here.
            o.IsAdded = !o.IsAdded;
            return Task.CompletedTask;
        }

        /// <summary>
        /// A delegate to process extra actions after a selected item is deemed to be added/removed
        /// </summary>
        /// <param name="ecvm">The cell view model in question</param>
        /// <returns>An awaitable default task, with default is true</returns>
        protected virtual Task<bool> ExtraActionsForSelection(EntityCellViewModel ecvm) => Task.FromResult(true);
    }
}
