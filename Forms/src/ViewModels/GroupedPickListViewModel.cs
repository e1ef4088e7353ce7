using Common.Factory;
using Common.Helpers;
using Forms.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// A base grouped picklist view model
    /// </summary>
    public abstract class GroupedPickListViewModel<TResult, TCell> : BaseGroupedPickListViewModel<TResult, TCell>
        where TCell : ICellViewModel
    {
        /// <summary>
        /// Creates a new grouped picklist VM
        /// </summary>
        /// <param name="predicate">Filter of records to return</param>
        /// <param name="selector">Function to select a certain piece of a record</param>
        public GroupedPickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector) :
            base(predicate, selector, DependencyManager.GetInfo<CollectionPageInfo<
                SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x =>
                 x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
        }

        /// <summary>
        /// Extra actions after user navigates from view (really only one selection on page)
        /// </summary>
        /// <returns>An awaitable task that pops the page</returns>
        protected override Task AfterSelection() => FormsNavigator.Instance.PopPageAsync(true);
    }

    /// <summary>
    /// A base grouped picklist view model that also hasa query abilities through sqlite
    /// </summary>
    public abstract class GroupedPickListViewModel<TCollection, TResult, TCell, TModel> : BaseGroupedPickListViewModel<TCollection, TCell>, IDatabaseQueryable<TModel>
        where TCollection : IEnumerable<TResult>
        where TCell : ICellViewModel
        where TModel : class, Common.Models.ISPXModel
    {
        /// <summary>
        /// The function we use to select the referenced property
        /// </summary>
        protected Func<TCell, TResult> ItemSelector { get; set; }

        /// <summary>
        /// Lists should be returned
        /// </summary>
        protected override bool ShouldReturnList => true;

        /// <summary>
        /// Overrides since lists need different things to be returned
        /// </summary>
        protected override void SetResultOperation()
        {
            // The same once-only guard as the base class: returning to the view after a result is
            // set does not overwrite it.
            if (!this.Result.Task.IsCompleted)
            {
                // The base Selector is null for this variant, so ItemSelector picks the per-cell
                // value and ShouldReturnList makes GetSelected hand back a List of TResult.
                // SetResult uses TrySetResult, so a runtime conversion failure from that list to
                // TCollection throws from here rather than faulting the task.
                this.SetResult(this.GetSelected<TResult, TCell>(this.Predicate, this.ItemSelector) as dynamic);
            }
        }
        /// <summary>
        /// Creates a new grouped picklist VM
        /// </summary>
        /// <param name="predicate">Filter of records to return</param>
        /// <param name="selector">Function to select a certain piece of a record</param>
        public GroupedPickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector)
            : base(predicate, null, DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x =>
                x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
            // The selector is kept apart from the base because it maps a cell to one TResult, not
            // to the whole TCollection the base expects.
            this.ItemSelector = selector;
        }


        /// <summary>
        /// Gets or sets the list of properties to include in the query.  If null, all properties are included.
        /// </summary>
        public IEnumerable<string> DesiredPropertiesForQuery { get; protected set; }

        /// <summary>
        /// Generates the SQL query that will select all of the desired properties for all of the relevant rows/records.  
        /// This is primarily just a convenience method that will call each of the virtual Create__Section methods on this, in order, and return the combined result.
        /// </summary>
        public virtual string CreateQuery()
        {
            var sb = new StringBuilder();

            // Sections are appended in SQL clause order, so an override must return only its own
            // clause; an empty section adds just a space. For example, the defaults with no
            // desired properties give "SELECT * " then "FROM " plus the model type name, followed
            // by extra spaces.
            TryAppend(sb, CreateSelectSection);
            TryAppend(sb, CreateFromSection);
            TryAppend(sb, CreateJoinSection);
            TryAppend(sb, CreateWhereSection);
            TryAppend(sb, CreateGroupBySection);
            TryAppend(sb, CreateOrderBySection);
            TryAppend(sb, CreateLimitSection);

            return sb.ToString();
        }

        /// <summary>
        /// Creates the essential "SELECT ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateSelectSection()
        {
            return CreateSelectSection(DesiredPropertiesForQuery);
        }

        /// <summary>
        /// Creates the essential "SELECT ..." portion of the SQL statement given the specified set of properties/columns.
        /// </summary>
        public string CreateSelectSection(IEnumerable<string> desiredProperties)
        {
            // A null or empty property list both produce "SELECT * "; names are joined with commas
            // and no quoting.
            return
                "SELECT " +
                (desiredProperties != null && desiredProperties.Any() ? string.Join(",", desiredProperties) : "*") +
                " ";
        }

        /// <summary>
        /// Creates the essential "FROM ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateFromSection()
        {
            // The table name is taken as the model's plain type name, without namespace.
            return "FROM " + typeof(TModel).Name + " ";
        }

        /// <summary>
        /// Creates the optional "JOIN ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateJoinSection()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates the optional "WHERE ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateWhereSection()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates the optional "GROUP BY ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateGroupBySection()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates the optional "ORDER BY ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateOrderBySection()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates the optional "LIMIT ..." portion of the SQL statement.
        /// </summary>
        public virtual string CreateLimitSection()
        {
            return string.Empty;
        }

        /// <summary>
        /// Calls the given method and appends its SQL string result to the string builder, followed by a space.  Any exception thrown is logged instead.
        /// </summary>
        public virtual void TryAppend(StringBuilder sb, Func<string> sectionToAppend)
        {
            // A failing section is logged and skipped, so the returned query can be missing a
            // clause rather than raising an error. The logging itself is skipped when Logger is
            // null.
            try { sb.Append(sectionToAppend() + " "); }
            catch (Exception e) { this.Logger?.Log("Attempted to add a section to an query, but encountered error:\n" + e.ToString(), (int)Common.Enums.RENTADEXLogLevel.Error, nameof(TryAppend)); }
        }
    }
}
