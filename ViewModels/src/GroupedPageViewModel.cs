/*
 * Base view model for grouped pages whose Source items are sections, each holding its own cells.
 * It adds helpers that put cells into a section or take them out, and a search that keeps only the
 * sections with matches. SearchSections passes a copy of Source to SearchCells through
 * PerformSearching. SearchCells runs SectionSearch for each section, and SectionSearch either
 * narrows a section to its matching cells or resets it with the default value. A copy of the full
 * Source is kept from the first search until a search finds nothing, and that copy is then
 * returned in place of the results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.Infos;

namespace ViewModels
{
	/// <summary>
	/// Provides base functionalities for ViewModels representing pages with grouped tabular data <see cref="ISectionViewModel{T}"/>/<see cref="ICellViewModel"/>. 
	/// </summary>
	public abstract class GroupedPageViewModel<TCell, TSection, TPageInfo, TSectionInfo>
		: BaseCollectionPageViewModel<TSection, TPageInfo>, IGroupedPageViewModel<TCell>
		where TCell : ICellViewModel
		where TSection : ISectionViewModel<TCell, TSectionInfo>
		where TPageInfo : ICollectionPageInfo<TSection>
		where TSectionInfo : ISectionInfo<TCell>
	{
		public GroupedPageViewModel(TPageInfo info) : base (info)
		{			
		}

		public GroupedPageViewModel(IEnumerable<TSection> items, TPageInfo info) : base(items, info)
		{
			
		}

		/// <summary>
		/// The Operation overloads are overridable entry points that forward to the public
		/// AddToSection and RemoveFromSection helpers.
		/// </summary>
		protected virtual void AddToSectionOperation(TSection section, TCell itemToAdd)
		{
			AddToSection(section, itemToAdd);
		}

		protected virtual void AddToSectionOperation(TSection section, IEnumerable<TCell> itemsToAdd)
		{
			AddToSection(section, itemsToAdd);
		}

		protected virtual void RemoveFromSectionOperation(TSection section, TCell itemToRemove)
		{
			RemoveFromSection(section, itemToRemove);
		}

		protected virtual void RemoveFromSectionOperation(TSection section, IEnumerable<TCell> itemsToRemove)
		{
			RemoveFromSection(section, itemsToRemove);
		}

		protected virtual async Task<IEnumerable<TSection>> SearchCells(IEnumerable<TSection> items,
                                                                        System.Func<TSection, Task<TSection>> function)
		{
			// The snapshot is taken only when none exists, so it holds the sections as they were
			// before the first search in a run of searches.
			if (_backupSourceForSearch == null)
			{
				_backupSourceForSearch = new ObservableRangeCollection<TSection>(Source.ToList());
			}

			var retval = new List<TSection>();

			// ToList calls the search function for every section before any await, so all section
			// searches start together.
			var searchTasks = items.Select(function).ToList();

			// Results are collected in completion order with Task.WhenAny. A null result means the
			// section had no match, and it is dropped.
			while (searchTasks.Count > 0)
			{
				Task<TSection> firstFinishedTask = await Task.WhenAny(searchTasks);

				TSection firstFinishedSection = firstFinishedTask.Result;

				if (firstFinishedSection != null)
				{
					retval.Add(firstFinishedSection);
				}

				searchTasks.Remove(firstFinishedTask);
			}

			// When no section matched, the saved snapshot is returned and cleared, so the next
			// search takes a fresh copy of Source.
			if (!retval.Any())
			{
				retval = _backupSourceForSearch.ToList();

				_backupSourceForSearch = null;
			}

			// Sorting by SortOrder removes the completion order. For example, sections with
			// SortOrder 1, 2 and 3 that finish as 3, 1, 2, where 2 has no match, come back as 1
			// then 3.
			return retval?.OrderBy(x => x.SortOrder);
		}

		protected virtual async Task<TSection> SectionSearch(TSection section,
		                                                     IEnumerable<string> searchText,
		                                                     System.Func<IEnumerable<string>, TCell, bool> searchOperation)
		{
			// A section without matches is reset with default and default is returned, so
			// SearchCells leaves it out. Otherwise the section is reset to only its matching cells
			// and returned.
			var result = await section.Search(searchText, searchOperation);

			if (!result.Any())
			{
				section.Reset(default);

				return default;
			}
			else
			{
				section.Reset(result);
				return section;
			}
		}

		/// <summary>
		/// Same steps as the overload above, but with a single search string instead of a list of
		/// terms.
		/// </summary>
		protected virtual async Task<TSection> SectionSearch(TSection section,
		                                                     string searchText,
		                                                     System.Func<string, TCell, bool> searchOperation)
		{
			var result = await section.Search(searchText, searchOperation);

			if (!result.Any())
			{
				section.Reset(default);

				return default;
			}
			else
			{
				section.Reset(result);
				return section;
			}
		}

		public virtual Task<IEnumerable<TSection>> SearchSections(string searchText,
		                                                          System.Func<string, TCell, bool> searchOperation)
		{
			return PerformSearching(() =>
			{
				// Source is copied with ToList, so the search runs over a fixed list of sections.
				return SearchCells(Source.ToList(), section => SectionSearch(section, searchText, searchOperation));
			});
		}

		public virtual Task<IEnumerable<TSection>> SearchSections(IEnumerable<string> searchText,
		                                                          System.Func<IEnumerable<string>, TCell, bool> searchOperation)
		{
			return PerformSearching(() =>
			{
				return SearchCells(Source.ToList(), section => SectionSearch(section, searchText, searchOperation));
			});
		}

		public void AddToSection<TSectionVM, TCellVM>(TSectionVM section, TCellVM itemToAdd)
			where TSectionVM : ISectionViewModel<TCellVM>
			where TCellVM : ICellViewModel
		{
			section.Add(itemToAdd);
		}

		public void AddToSection<TSectionVM, TCellVM>(TSectionVM section, IEnumerable<TCellVM> itemsToAdd)
			where TSectionVM : ISectionViewModel<TCellVM>
			where TCellVM : ICellViewModel
		{
			section.Add(itemsToAdd);
		}

		public void RemoveFromSection<TSectionVM, TCellVM>(TSectionVM section, TCellVM itemToRemove)
			where TSectionVM : ISectionViewModel<TCellVM>
			where TCellVM : ICellViewModel
		{
			section.Remove(itemToRemove);
		}

		public void RemoveFromSection<TSectionVM, TCellVM>(TSectionVM section, IEnumerable<TCellVM> itemsToRemove)
			where TSectionVM : ISectionViewModel<TCellVM>
			where TCellVM : ICellViewModel
		{
			section.Remove(itemsToRemove);
		}

		/// <summary>
		/// The cell goes to the section that Find returns with no condition. When Find returns
		/// null, nothing is added.
		/// </summary>
		public virtual void AddToSection(TCell itemToAdd)
		{
			var firstSection = Find();

			if (firstSection != null)
			{
				AddToSection(firstSection, itemToAdd);
			}
		}

		/// <summary>
		/// Removes the cell from the section that Find returns for the condition that it contains
		/// the cell. If none does, nothing happens.
		/// </summary>
		public virtual void RemoveFromSection(TCell itemToRemove)
		{
			var section = Find(x => x.Contains(itemToRemove));

			if (section != null)
			{
				RemoveFromSection(section, itemToRemove);
			}
		}
	}
}
