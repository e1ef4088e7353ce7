/*
 * Loads widget rows from the database and turns them into the view models of a widget list.
 * LoadData runs HeaderSetup and builds a SQL string from seven overridable section methods. It
 * then queries Widget, reorders the rows for the flow direction, maps each row to a view model,
 * resets the list with them and awaits each widget's LoadData. Subclasses change the query by
 * overriding single sections, and SlotConfig caps the row count through the LIMIT section.
 * Selecting a widget cell runs its TapCommand after the base selection handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class WidgetListViewModel : ListViewModel<IWidgetViewModel>, IDatabaseQueryable<Widget>
    {
        public int SlotConfig { get; protected set; }
        public FlowDirection DataFlow { get; protected set; }

        /// <summary>
        /// Column names for the SELECT section; when this is null or empty, the query selects every
        /// column.
        /// </summary>
        public IEnumerable<string> DesiredPropertiesForQuery { get; set; }

        public WidgetListViewModel(int slotConfig, FlowDirection dataFlow = FlowDirection.LeftToRight) 
            : base(DependencyManager.GetInfo<CollectionPageInfo<IWidgetViewModel>>(x => x.CreateCollectionPage<IWidgetViewModel>(null)), null)
        {
            SlotConfig = slotConfig;
            DataFlow = dataFlow;

            DesiredPropertiesForQuery = new List<string>
            {
                nameof(Widget.Id),
                nameof(Widget.Options),
                nameof(Widget.SortOrder),
                nameof(Widget.WidgetName),
            };
        }

        protected override void ReleaseManagedResources()
        {
            DesiredPropertiesForQuery = null;

            base.ReleaseManagedResources();
        }

        public override async Task LoadData()
        {
            await HeaderSetup();

            var query = CreateQuery();

            var widgets = await DM.CDB.QueryAsync<Widget>(query);

            // With no rows, the list is left as it was and no widget is loaded.
            if (widgets.Any())
            {
                widgets = SortForDataFlow(widgets);

                // Rows for which CellProvider returns null are dropped, so there can be fewer view
                // models than rows.
                var widgetVMs = widgets.SelectNonNull(CellProvider.Instance.GetWidgetViewModel).ToList();

                // In debug builds, empty slots are padded with test widgets numbered after the
                // real ones. For example, 2 widgets and SlotConfig 4 add test widgets with
                // SortOrder 3 and 4, each given a random value from 1000 to 4999.
                if (EntityHelpers.IsDebug && widgetVMs.Count < SlotConfig)
                {
                    var random = new Random();
                    for (var i = widgetVMs.Count; i < SlotConfig; i++)
                    {
                        widgetVMs.Add(new TestWidgetViewModel(null, i + 1, random.Next(1000, 5000)) { SortOrder = i + 1 });
                    }
                }

                await ResetAsync(widgetVMs);
                
                // Runs after ResetAsync, so the widgets are already in the list when their own
                // data loads.
                await WidgetsSetup(widgetVMs);
            }
        }

        protected virtual Task WidgetsSetup(IEnumerable<IWidgetViewModel> widgets)
        {
            return Task.WhenAll(widgets.Select(x => x.LoadData()));
        }

        protected virtual Task HeaderSetup()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// A section that throws is logged as a warning and left out, so the rest of the query is
        /// still built.
        /// </summary>
        public virtual void TryAppend(StringBuilder sb, Func<string> sectionToAppend)
        {
            try
            {
                sb.Append(sectionToAppend() + " ");
            }
            catch (Exception e)
            {
                Logger?.Log("Attempted to add a section to an query, but encountered error:\n" + e.ToString(), (int)Common.Enums.RENTADEXLogLevel.Warning, nameof(TryAppend));
            }
        }

        /// <summary>
        /// Each section is followed by a space, so empty sections only add spaces. With the
        /// defaults and SlotConfig 4, the result is the SELECT of the four desired columns, FROM
        /// Widget, ORDER BY SortOrder and LIMIT 4, in that order.
        /// </summary>
        public virtual string CreateQuery()
        {
            var sb = new StringBuilder();

            TryAppend(sb, CreateSelectSection);
            TryAppend(sb, CreateFromSection);
            TryAppend(sb, CreateJoinSection);
            TryAppend(sb, CreateWhereSection);
            TryAppend(sb, CreateGroupBySection);
            TryAppend(sb, CreateOrderBySection);
            TryAppend(sb, CreateLimitSection);

            return sb.ToString();
        }

        public virtual string CreateSelectSection()
        {
            return CreateSelectSection(DesiredPropertiesForQuery);
        }

        public virtual string CreateSelectSection(IEnumerable<string> desiredProperties)
        {
            return "SELECT " + (desiredProperties != null && desiredProperties.Any() ? string.Join(",", desiredProperties) : "*") + " ";
        }

        public virtual string CreateFromSection()
        {
            return $"FROM Widget ";
        }

        public virtual string CreateJoinSection()
        {
            return string.Empty;
        }

        public virtual string CreateWhereSection()
        {
            return string.Empty;
        }

        public virtual string CreateGroupBySection()
        {
            return string.Empty;
        }

        public virtual string CreateOrderBySection()
        {
            return $"ORDER BY SortOrder ";
        }

        public virtual string CreateLimitSection()
        {
            return $"LIMIT {SlotConfig}";
        }

        /// <summary>
        /// For any direction other than LeftToRight, even-SortOrder widgets are interleaved with
        /// the rest, keeping each group's order: SortOrder 1,2,3,4,5 becomes 2,1,4,3,5.
        /// </summary>
        protected virtual List<Widget> SortForDataFlow(List<Widget> widgets)
        {
            if (DataFlow == FlowDirection.LeftToRight)
            {
                return widgets;
            }

            var firstList = widgets.Where(x => x.SortOrder.Value%2 == 0).ToList();
            var secondList = widgets.Except(firstList).ToList();
            Widget firstOne = null;
            Widget secondOne = null;

            var widgetList = new List<Widget>();

            // The loop runs for the total count. Past the end of either list, ElementAtOrDefault
            // gives null and that side adds nothing.
            for (int i = 0; i < firstList.Count + secondList.Count; i++)
            {
                firstOne = firstList.ElementAtOrDefault(i);
                secondOne = secondList.ElementAtOrDefault(i);

                if (firstOne != null)
                {
                    widgetList.Add(firstOne);
                }

                if (secondOne != null)
                {
                    widgetList.Add(secondOne);
                }
            }

            return widgetList;
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Base handling runs first, then the tapped widget's own TapCommand.
            await base.OnBaseViewModelSelected(o);
            
            if (o is IWidgetViewModel viewModel)
            {
                viewModel?.TapCommand?.Execute(null);
            }
        }
    }
}
