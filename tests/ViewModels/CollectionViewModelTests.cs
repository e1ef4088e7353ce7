/*
 * Checks the collection view models' bookkeeping. A page exposes its cells both as Contents and as
 * itself when enumerated, and add, remove, reset and sort must keep the two equal and in the same
 * order. Small subclasses give no-op LoadData and text search, so only the base list handling
 * runs. Grouped pages are checked for where AddToSection and RemoveFromSection place or take
 * cells, and cells for how their search text follows the title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Xunit;

namespace ServicePro.Tests.ViewModels
{
    public class CollectionViewModelTests
    {
        /// <summary>
        /// Wraps an empty CellInfo; the title and sort order passed in are the only data the tests
        /// read.
        /// </summary>
        private class Cell : CellViewModel<CellInfo>
        {
            public Cell(string title, int sortOrder = 0) : base(new CellInfo())
            {
                SetTitle(title);
                SortOrder = sortOrder;
            }
        }

        private class ListPage : CollectionPageViewModel<ICellViewModel, CollectionPageInfo<ICellViewModel>>
        {
            public ListPage(params ICellViewModel[] cells) : base(cells, new CollectionPageInfo<ICellViewModel>())
            {
            }

            public override Task LoadData() => Task.CompletedTask;

            protected override Task PerformTextSearch() => Task.CompletedTask;
        }

        private class Section : SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>
        {
            public Section(params ICellViewModel[] cells) : base(cells, new SectionInfo<ICellViewModel>())
            {
            }
        }

        /// <summary>
        /// A page whose items are sections, each holding its own cells.
        /// </summary>
        private class GroupedPage : GroupedPageViewModel<ICellViewModel, Section, CollectionPageInfo<Section>, SectionInfo<ICellViewModel>>
        {
            public GroupedPage(params Section[] sections) : base(sections, new CollectionPageInfo<Section>())
            {
            }

            public override Task LoadData() => Task.CompletedTask;

            protected override Task PerformTextSearch() => Task.CompletedTask;
        }

        [Fact]
        public void AddAndRemoveKeepTheShownAndTheKeptCellsInStep()
        {
            var a = new Cell("a");
            var b = new Cell("b");
            var c = new Cell("c");
            var page = new ListPage();

            page.Add(a);
            page.Add(new ICellViewModel[] { b, c });
            // Removing b from the middle must move c to index 1 in both views.
            page.Remove(b);

            Assert.Equal(new ICellViewModel[] { a, c }, page.Contents);
            Assert.Equal(new ICellViewModel[] { a, c }, page);
            Assert.Equal(1, page.IndexOf(c));
            Assert.False(page.Contains(b));
            Assert.False(page.IsLoading);
        }

        [Fact]
        public void ChangesAreSkippedWhileTheListIsLoading()
        {
            var page = new ListPage(new Cell("a"));
            // While IsLoading is true, Add and Reset are both ignored, leaving just the one cell
            // from the constructor.
            page.IsLoading = true;

            page.Add(new Cell("b"));
            page.Reset(new ICellViewModel[0]);

            Assert.Equal(new[] { "a" }, page.Contents.Select(cell => cell.Title));
            Assert.Equal(new[] { "a" }, page.Select(cell => cell.Title));
        }

        [Fact]
        public void ResetFromAProjectionShowsAndKeepsTheSameCellsInItsOrder()
        {
            var page = new ListPage(new Cell("old"));

            // A lazy, ordered LINQ query is passed. The page must end in the query's order a, b, c
            // with the old cell gone.
            page.Reset(new[] { "b", "c", "a" }.Select(title => (ICellViewModel)new Cell(title)).OrderBy(cell => cell.Title));

            Assert.Equal(new[] { "a", "b", "c" }, page.Contents.Select(cell => cell.Title));
            Assert.Equal(page.Contents, page);
        }

        [Fact]
        public async Task SortingReordersTheShownAndTheKeptCells()
        {
            var page = new ListPage(new Cell("x", 3), new Cell("y", 1), new Cell("z", 2));

            // SortOrder values 3, 1, 2 give y(1), z(2), x(3) from first to last. IsLoading is
            // false again once the await returns.
            await page.SortAscending(cell => cell.SortOrder);

            Assert.Equal(new[] { "y", "z", "x" }, page.Contents.Select(cell => cell.Title));
            Assert.Equal(page.Contents, page);
            Assert.False(page.IsLoading);
        }

        [Fact]
        public void CellsGoIntoTheFirstSectionAndLeaveTheSectionHoldingThem()
        {
            var kept = new Cell("kept");
            var gone = new Cell("gone");
            var first = new Section();
            var second = new Section(kept, gone);
            var page = new GroupedPage(first, second);
            var added = new Cell("added");

            // The new cell goes into the first section even though that section is empty. Removal
            // finds gone in the second section.
            page.AddToSection(added);
            page.RemoveFromSection(gone);

            Assert.Equal(new ICellViewModel[] { added }, first.Items);
            Assert.Equal(new ICellViewModel[] { kept }, second.Items);
        }

        /// <summary>
        /// A cell searched once is found by its new title after a retitle, not by its old one; a
        /// comparison string given to a cell stays.
        /// </summary>
        [Fact]
        public void SearchFollowsTheCellsTitleUnlessItsComparisonStringWasGiven()
        {
            var cell = new Cell("pump");
            var given = new Cell("valve");
            // A given comparison string is searched instead of the title.
            given.SetComparisonString("valve a1");

            Assert.True(cell.InfoContainsString("pump"));
            cell.SetTitle("fan");
            // Retitling this cell leaves its given comparison string in place, so a1 still
            // matches.
            given.SetTitle("[obsolete] valve");

            Assert.True(cell.InfoContainsString("fan"));
            // Search text follows the new title, so the old one no longer matches.
            Assert.False(cell.InfoContainsString("pump"));
            Assert.True(given.InfoContainsString("a1"));
        }
    }
}
