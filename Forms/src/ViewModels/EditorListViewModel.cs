/*
 * Base class for entity lists with search. Loading and text search both run the same search with
 * no cancellation token. Selecting an entity cell runs the base selection handling first and then
 * opens the subclass's detail page.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public abstract class EditorListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Shared with subclasses and not read in this class.
        /// </summary>
        protected const int _searchLimit = 150;
        protected CancellationTokenSource _cts;

        protected abstract Task DisplayDetailPage(EntityCellViewModel ecvm);
        protected abstract string GetSearchQuerySection(string searchText);

		public EditorListViewModel()
			: base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(
				x => x.CreateCollectionPage<ICellViewModel>(null)), null)
        {
            // A source is created per instance and kept for subclasses. The searches started here
            // pass CancellationToken.None instead of its token.
            _cts = new CancellationTokenSource();
        }

		protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
	        await base.OnBaseViewModelSelected(o);
	        // Cells that are not EntityCellViewModel get only the base handling.
	        if (o is EntityCellViewModel ecvm)
            {
                await DisplayDetailPage(ecvm);
            }
        }

        public override Task LoadData()
        {
            return ExecuteSearchCommand(CancellationToken.None);
        }

        protected override Task PerformTextSearch()
        {
            return ExecuteSearchCommand(CancellationToken.None);
        }
    }
}
