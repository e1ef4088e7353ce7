using Autofac;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Extensions;
using Forms.Helpers;
using IdentityModel.OidcClient;
using Microsoft.CSharp.RuntimeBinder;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Plugin.Media;
using MediaFile = Plugin.Media.Abstractions.MediaFile;

namespace Forms.ViewModels
{
	/// <summary>
	/// Base class for returning a small subset of entity from a list.
	/// </summary>
	public abstract class BasePickListViewModel<TResult, TCell> : ListViewModel<TCell> where TCell : ICellViewModel
	{
		protected int CurrentSelectedCount { get; private set; }
		protected int SelectionLimit
		{
			get;
			set;
		}

		protected TaskCompletionSource<TResult> Result
		{
			get;
			set;
		}

		protected Func<TCell, bool> Predicate
		{
			get;
			set;
		}

		protected Func<TCell, TResult> Selector
		{
			get;
			set;
		}

		protected virtual bool ShouldReturnList => false;

		/// <summary>
		/// Is used to determine whether or not the <see cref="IsAdded"/> mark
		/// should automatically be populated to the source when search has occurred.
		/// This is because on search, new cell items are obtained similar to a reset think.
		/// </summary>
		protected bool SearchOccurred
		{
			get;
			set;
		}

		protected override void ReleaseManagedResources()
		{
			// Only a still-running task is cancelled; once a result or cancellation is set, the
			// source is left alone so a finished result is not overwritten.
			if (Result?.Task?.Status == TaskStatus.Running)
			{
				Result.TrySetCanceled();
			}

			// Dropping the delegates lets a disposed view model release whatever the predicate and
			// selector captured.
			Result = null;
			Predicate = null;
			Selector = null;

			base.ReleaseManagedResources();
		}

		/// <summary>
		/// Creates an instance of <see cref="BasePickListViewModel{TResult, TCell}"/>, which uses
		/// <paramref name="predicate"/> and <paramref name="selector"/> to determine
		/// what is returned when the task completes.
		/// </summary>
		/// <param name="predicate">Used to determine which items to return (isAdded is the generally accepted use).</param>
		/// <param name="selector">Determines which property to return from the view model.</param>
		/// <param name="selectionLimit">The limit for the amount of entities to be selected</param>
		/// <param name="info">The current collection page info for this model</param>
		public BasePickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector,
			int selectionLimit, CollectionPageInfo<TCell> info) : base(info)
		{
			DisplayOrderHeader = false;
			Result = new TaskCompletionSource<TResult>();
			Predicate = predicate;
			Selector = selector;
			SelectionLimit = selectionLimit;
		}

		/// <summary>
		/// Sets the result for <see cref="Result"/>, which will then complete the task in <see cref="CollectData"/>.
		/// </summary>
		/// <param name="result">The valuea to set for the result.</param>
		protected void SetResult(TResult result)
		{
			Result.TrySetResult(result);
		}

		protected virtual void SetResultOperation()
		{
			if (!Result.Task.IsCompleted)
			{
				// The result is dynamic so the same call can yield either a list or a single item,
				// depending on ShouldReturnList, and still be passed as TResult.
				dynamic result = GetSelected(Predicate, Selector);

				SetResult(result);
			}
		}

		protected virtual dynamic GetSelected<TReturn, TCellView>(Func<TCellView, bool> predicate, Func<TCellView, TReturn> selector)
		{
			// Only cells matching the predicate are kept, in source order. When a single item is
			// returned, the first match is used, and default when nothing matched.
			var result = Source.Cast<TCellView>().WhereSelect(predicate, selector).ToList();

			if (ShouldReturnList)
				return result;

			return result.FirstOrDefault();
		}

		/// <summary>
		/// Returns the task created for the view model for completion.
		/// </summary>
		/// <returns>The task created for this view model.</returns>
		public Task<TResult> CollectData()
		{
			// A cancelled or faulted result is turned into default instead of an exception, so
			// callers always get a completed task and must treat default as no choice.
			return Result.Task.ContinueWith(t =>
			{
				if (t.Status != TaskStatus.RanToCompletion)
				{
					return default;
				}

				return t.Result;
			});
		}

		protected virtual Task<bool> ExtraActionsForSelection(EntityCellViewModel ecvm) => Task.FromResult(true);

		public override Task OnViewDisappearing()
		{
			// While the barcode scanner is open the page disappears without the user leaving, so
			// the result must not be completed yet and the base handling is skipped too.
			if (BarcodeScannerActive)
			{
				return Task.CompletedTask;
			}

			//If the task is still running, then the user simply backed off the view, so
			//we can call the TrySetResult method.
			SetResultOperation();

			return base.OnViewDisappearing();
		}

		#region Overrides

		/// <summary>
		/// Handles updates for the view model when the user clicks on a cell.
		/// Default behavior swaps the <see cref="IsAdded"/> status for the cell.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		protected override Task OnBaseViewModelSelected(ICellViewModel o)
		{
			// A limit of -1 or lower means no limit. Deselecting an added cell is always allowed,
			// even at the limit, so the user can free a slot. With a limit of 3 and 3 selected,
			// only an already added cell can be toggled.
			if (SelectionLimit <= -1 || CurrentSelectedCount < SelectionLimit || o.IsAdded)
			{
				if (o.IsAdded)
				{
					o.IsAdded = false;
					CurrentSelectedCount--;
				}
				else
				{
					o.IsAdded = true;
					CurrentSelectedCount++;
				}

				// A search overrides the source, so if the user searches and then selects
				// a new entity, we should honor their selection, and not the original selection;
				// thus, there is no need to update the Source in a search.
				if (!SearchOccurred)
				{
					// Only a source cell whose mark differs from the tapped cell is updated, so
					// tapping a cell that already is the source entry changes nothing twice. The
					// first cell with the same entity id is used; other duplicates keep their
					// mark.
					var sourceCell = Source.FirstOrDefault(x => x.EntityId == o.EntityId && x.IsAdded != o.IsAdded);

					if (sourceCell != null)
					{
						sourceCell.IsAdded = o.IsAdded;
					}
				}

				return Task.CompletedTask;
			}

			// If we've reached this point, then the limit has been reached and the task should not complete.
			return FormsDialoger.Instance.DisplayAlert("Limit Reached",
				string.Format("Unable to select any more because you have reached the max available of {0}.", SelectionLimit),
				LLR.Instance.Dismiss);
		}

		public override Task<IEnumerable<TCell>> Search(IEnumerable<string> searchText, Func<IEnumerable<string>, TCell, bool> searchOperation)
		{
			// Once a search has run the source holds new cells, so later selections no longer copy
			// their mark back into it.
			SearchOccurred = true;
			return base.Search(searchText, searchOperation);
		}

		public override Task<IEnumerable<TCell>> Search(string searchText, Func<string, TCell, bool> searchOperation)
		{
			SearchOccurred = true;
			return base.Search(searchText, searchOperation);
		}

		#endregion

	}

	/// <summary>
	/// Base class for returning a small subset of entity from a list.
	/// </summary>
	public abstract class PickListViewModel<TResult, TCell> : BasePickListViewModel<TResult, TCell> where TCell : ICellViewModel
	{
		/// <summary>
		/// Creates an instance of <see cref="PickListViewModel{TResult, TCell}"/> <paramref name="predicate"/> <paramref name="selector"/>.
		/// </summary>
		/// <param name="predicate"><see cref="BasePickListViewModel{TResult, TCell}.Predicate"/></param>
		/// <param name="selector"><see cref="BasePickListViewModel{TResult, TCell}.Selector"/></param>
		public PickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector) : this(predicate, selector, -1)
		{
		}

		/// <summary>
		/// Creates an instance of <see cref="PickListViewModel{TResult, TCell}"/> <paramref name="predicate"/> <paramref name="selector"/> <paramref name="selectorLimit"/>
		/// </summary>
		/// <param name="predicate"><see cref="BasePickListViewModel{TResult, TCell}.Predicate"/></param>
		/// <param name="selector"><see cref="BasePickListViewModel{TResult, TCell}.Selector"/></param>
		/// <param name="selectorLimit"><see cref="BasePickListViewModel{TResult, TCell}.SelectionLimit"/></param>
		public PickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector,
			int selectorLimit) : base(predicate, selector, selectorLimit,
			DependencyManager.GetInfo<CollectionPageInfo<TCell>>(x => x.CreateCollectionPage<TCell>()))
		{
		}

		/// <summary>
		/// Once a user selects an item, this navigates back to the previous page, automatically triggering
		/// <see cref="OnViewDisappearing"/> to set the task as successful.
		/// </summary>
		/// <returns></returns>
		protected override Task AfterSelection()
		{
			// Popping the page raises OnViewDisappearing, which is where the result is actually
			// set.
			return FormsNavigator.Instance.PopPageAsync();
		}
	}

	/// <summary>
	/// Base class for returning a small subset of entity from a list.
	/// </summary>
	/// <typeparam name="TCollection">Type of item to return.</typeparam>
	public abstract class PickListViewModel<TCollection, TResult, TCell, TModel> : BasePickListViewModel<TCollection, TCell>,
		IDatabaseQueryable<TModel> where TCell : ICellViewModel
		where TCollection : IEnumerable<TResult>
		where TModel : class, ISPXModel
	{
		protected Func<TCell, TResult> ItemSelector
		{
			get;
			set;
		}

		/// <summary>
		/// The selected items are always handed back as a list for this collection form.
		/// </summary>
		protected override bool ShouldReturnList => true;

		protected override void ReleaseManagedResources()
		{
			ItemSelector = null;

			base.ReleaseManagedResources();
		}

		protected override void SetResultOperation()
		{
			// The base selector is null for this class, so the item selector must be used here;
			// the base operation would project through a null selector.
			if (!Result.Task.IsCompleted)
			{
				dynamic result = GetSelected(Predicate, ItemSelector);
				SetResult(result);
			}
		}

		public PickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector) : this(predicate, selector, -1)
		{
		}

		public PickListViewModel(Func<TCell, bool> predicate, Func<TCell, TResult> selector,
			int selectorLimit) : base(predicate, null, selectorLimit,
			DependencyManager.GetInfo<CollectionPageInfo<TCell>>(x => x.CreateCollectionPage<TCell>()))
		{
			ItemSelector = selector;
		}

		/// <summary>
		/// The properties of <typeparamref name="TModel"/> that are desired in its respective
		/// collection. If not given, uses all.
		/// </summary>
		public IEnumerable<string> DesiredPropertiesForQuery { get; protected set; }

		/// <summary>
		/// Creates a query using the given instance variables
		/// (<see cref="DesiredPropertiesForQuery"/>). If ran
		/// by itself, this obviously returns a SELECT with all
		/// items from the specified table.
		/// </summary>
		public virtual string CreateQuery()
		{
			// Sections are appended in SQL clause order, each followed by a space, so an empty
			// section leaves only an extra space. With default overrides the result is "SELECT *
			// FROM `TModel` " plus trailing spaces.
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

		/// <summary>
		/// Creates the SELECT section of a query using <see cref="DesiredPropertiesForQuery"/>.
		/// If the property has not been set, uses all (*).
		/// </summary>
		/// <returns></returns>
		public virtual string CreateSelectSection()
		{
			return CreateSelectSection(DesiredPropertiesForQuery);
		}

		/// <summary>
		/// Creates the SELECT section of a query using
		/// <paramref name="desiredProperties"/>.
		/// </summary>
		/// <param name="desiredProperties"></param>
		/// <returns></returns>
		public string CreateSelectSection(IEnumerable<string> desiredProperties)
		{
			// A null or empty property list both fall back to all columns. Names are joined as
			// given, without quoting.
			return "SELECT " + (desiredProperties != null && desiredProperties.Any()
				? string.Join(",", desiredProperties) : "*");
		}

		/// <summary>
		/// Creates the FROM section of a query using <typeparamref name="TModel"/>.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateFromSection() => $"FROM `{typeof(TModel).Name}`";

		/// <summary>
		/// Creates the JOIN section of a query using the current instance
		/// variables for this instance. This method should be overridden
		/// if a join operation is necessary for the set time of data.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateJoinSection() => string.Empty;

		/// <summary>
		/// Creates the WHERE section of a query using the current instance
		/// variables. This method should be overridden
		/// if a where operation is necessary for the set time of data.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateWhereSection() => string.Empty;

		/// <summary>
		/// Creates the GROUP BY section of a query using the current instance
		/// variables. This method should be overridden
		/// if a where operation is necessary for the set time of data.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateGroupBySection() => string.Empty;

		/// <summary>
		/// Creates the ORDER BY section of a query using the current instance
		/// variables. This method should be overridden
		/// if a where operation is necessary for the set time of data.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateOrderBySection() => string.Empty;

		/// <summary>
		/// Creates the LIMIT section of a query using the current instance
		/// variables. This method should be overridden
		/// if a where operation is necessary for the set time of data.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateLimitSection() => string.Empty;

		/// <summary>
		/// Attempts to append the <paramref name="sectionToAppend"/> to <paramref name="sb"/>.
		/// </summary>
		/// <param name="sb"></param>
		/// <param name="sectionToAppend"></param>
		/// <returns></returns>
		public virtual void TryAppend(StringBuilder sb, Func<string> sectionToAppend)
		{
			// A section that throws is logged and left out, and the remaining sections are still
			// appended, so the query may lack that clause instead of failing.
			try
			{
				//Add section and add space
				sb.Append(sectionToAppend.Invoke() + " ");
			}
			catch (Exception e)
			{
				// When no logger is set, the failure is silently dropped.
				Logger?.Log("Attempted to add a section to an query, but encountered error:\n" + e.ToString(),
					(int)Common.Enums.RENTADEXLogLevel.Error, nameof(TryAppend));
			}
		}

	}

	/// <summary>
	/// Cell builders are meant to clean up a LOT of initialization, declaration, and usage
	/// of property cells.
	/// </summary>
	public class CellBuilder
	{
		#region Builders

		public static async Task<IPropertyCellViewModel> Build(
			int sortOrder,
			Func<Task<IPropertyCellViewModel>> f,
			bool required,
			bool editable,
			int maxLength = 50,
			bool labelEditable = true
			)
		{
			var cell = await f();
			Build(sortOrder, cell, required, editable, maxLength, labelEditable);
			return cell;
		}

		public static IPropertyCellViewModel Build(
			int sortOrder,
			Func<IPropertyCellViewModel> f,
			bool required,
			bool editable,
			int maxLength = 50,
			bool labelEditable = true
			)
		{
			var cell = f();
			Build(sortOrder, cell, required, editable, maxLength, labelEditable);
			return cell;
		}

		/// <summary>
		/// A settings cell (check box, slider) placed by its sort order; the cell keeps its own
		/// editing and title.
		/// </summary>
		public static TCell Build<TCell>(int sortOrder, Func<TCell> geCheckBoxCell) where TCell : ICellViewModel
		{
			var cell = geCheckBoxCell();
			cell.SortOrder = sortOrder;
			return cell;
		}

		/// <summary>
		/// A cell of an editor page: never required, editable when canEdit, its text at most
		/// additionalEmpty characters, its field visibility editable only when allowFVSEdit.
		/// </summary>
		public static IPropertyCellViewModel Build(
			int sortOrder,
			Func<IPropertyCellViewModel> getPropertyCellViewModel,
			int additionalEmpty = 50,
			bool allowFVSEdit = true,
			bool canEdit = true)
		{
			var cell = getPropertyCellViewModel();
			Build(sortOrder, cell, false, canEdit, additionalEmpty, true);
			cell.AllowFVSEditing = allowFVSEdit;
			return cell;
		}

		public static async Task<IPropertyCellViewModel> Build(FieldVisibilitySettings fvs,
			Func<Task<IPropertyCellViewModel>> f,
			int defaultSortOrder = 100,
			bool? isEditableConditional = null,
			bool isEditableByDefault = true,
			bool isRequired = true,
			int maxLength = 50,
			bool labelEditable = true,
			bool isEditable = true,
			bool canEdit = true,
			bool isReadOnly = false)
		{
			var cell = await f();

			DependencyManager.Get<IAppSettings>(x =>
			{
				if (x.DisplayAdditionalSettingsOptions)
				{
					// The warning is shown only when settings say the field is hidden on mobile;
					// missing settings count as shown.
					cell.ShouldDisplayShowOnMobileWarning = !(fvs?.ShowOnMobile ?? true);
					cell.ShouldDisplaySortOrder = !x.SalesMode;
				}
			});

			// Null settings are passed to the extension methods as is; whatever they return for
			// null decides editing, sort order and required.
			var isEditableMobile = fvs.GetEditableOnMobile(isEditableByDefault);

			if (isEditableConditional.HasValue)
			{
				// The conditional can only turn editing on, never off.
				isEditableMobile = isEditableMobile || isEditableConditional.Value;
			}

			// Missing data or a global switch always wins and disables editing, after the
			// conditional has been applied.
			if (!isEditable || !canEdit || isReadOnly || cell.IsDataMissing)
				isEditableMobile = false;

			Build(fvs.GetMobileSortOrder(defaultSortOrder), cell, fvs.GetRequired(isRequired), isEditableMobile, maxLength, labelEditable);
			return cell;
		}

		public static IPropertyCellViewModel Build(FieldVisibilitySettings fvs,
			Func<IPropertyCellViewModel> f,
			int defaultSortOrder = 100,
			bool? isEditableConditional = null,
			bool isEditableByDefault = true,
			bool isRequired = false,
			int maxLength = 50,
			bool labelEditable = true,
			bool isEditable = true,
			bool canEdit = true,
			bool isReadOnly = false,
			bool allowEditableToChange = false)
		{
			var cell = f();
			if (allowEditableToChange)
				cell.AllowEditableToChange = true;

			DependencyManager.Get<IAppSettings>(x =>
			{
				if (x.DisplayAdditionalSettingsOptions)
				{
					cell.ShouldDisplayShowOnMobileWarning = !(fvs?.ShowOnMobile ?? true);
					cell.ShouldDisplaySortOrder = !x.SalesMode;
				}
			});

			var isEditableMobile = fvs.GetEditableOnMobile(isEditableByDefault);

			if (isEditableConditional.HasValue)
			{
				isEditableMobile = isEditableMobile || isEditableConditional.Value;
			}

			if (!isEditable || !canEdit || isReadOnly || cell.IsDataMissing)
				isEditableMobile = false;

			Build(fvs.GetMobileSortOrder(defaultSortOrder), cell, fvs.GetRequired(isRequired), isEditableMobile,
				maxLength, labelEditable);
			return cell;
		}

		private static void Build(
			int sortOrder,
			IPropertyCellViewModel cell,
			bool required,
			bool editable,
			int maxLength,
			bool labelEditable
			)
		{
			var locKeyIsNull = string.IsNullOrEmpty(cell.LocalizationKey);

			// The non-short-circuit & evaluates both sides; the property name becomes the
			// localization key only for editable titles with no key yet.
			if (cell.IsTitleEditable & locKeyIsNull)
			{
				cell.LocalizationKey = cell.PropertyName;
			}

			cell.Required = required;
			cell.IsEditable = editable;
			cell.SortOrder = sortOrder;

			// The title is localized after the key may have been filled in, so the fallback key is
			// the one used.
			cell.SetTitleLocalized();
			cell.AddOnToTitle(cell.Title);

			cell.AllowFVSEditing = true;

			// The exact types are compared, so subclasses of these two string cells still get the
			// max length applied; these two keep their own length.
			if (cell.GetType() != typeof(EntityStringCellViewModel)
					&& cell.GetType() != typeof(EntityParsableStringCellViewModel))
			{
				cell.MaxLength = maxLength;
			}
		}

		#endregion
	}

	/// <summary>
	/// Used for when the entity cell should display a button by default.
	/// </summary>
	public class EntityButtonCellViewModel : EntityCellViewModel
	{
		private FileImageSource _buttonImage;
		public FileImageSource ButtonImage
		{
			get => _buttonImage;
			set => SetProperty(ref _buttonImage, value);
		}

		private bool _showButton = false;
		public bool ShowButton
		{
			get => _showButton;
			set => SetProperty(ref _showButton, value);
		}

		private AsyncRelayCommand _buttonCommand;
		public AsyncRelayCommand ButtonCommand => _buttonCommand
			?? (_buttonCommand = new AsyncRelayCommand(ExecuteButtonCommand));

		private async Task ExecuteButtonCommand(CancellationToken t = default)
		{
			// Without a button action set, pressing the button does nothing.
			if (_buttonAction != null)
			{
				await _buttonAction.Invoke(this);
			}
		}

		private Func<EntityButtonCellViewModel, Task> _buttonAction;
		public Func<EntityButtonCellViewModel, Task> ButtonAction
		{
			// The action is write-only; it is read only by the button command.
			set => SetProperty(ref _buttonAction, value);
		}

		public EntityButtonCellViewModel(CellInfo info, int id,
			IAppSettings appSettings) : base(info, id,
			appSettings)
		{
		}
	}

	public abstract partial class PreviewViewModel<TInput, TAppend> : ListViewModel<ICellViewModel>
	{
		private readonly string _contentToDisplay;
		protected Func<TInput, TAppend> ParseFunction;
		protected Func<TInput, IDataInput<TAppend>> ParseInputFunction;
		protected IEnumerable<IDataInput<TInput>> _inputItems;
		public HtmlWebViewSource PreviewSource { get; protected set; }

		private string _previewHtml;
		public string PreviewHtml
		{
			get => _previewHtml;
			set
			{
				_previewHtml = value;
				// Change is raised for PreviewSource, not PreviewHtml, because the view binds the
				// web source; PerformFormat raises it again once the source is replaced.
				OnPropertyChanged(nameof(PreviewSource));
			}
		}

		private IDataFormatProvider<TInput, TAppend, string> _provider;

		public bool IsFormatting
		{
			get
			{
				return CrossDataFormatter.Current.IsFormatting;
			}
		}

		protected abstract IDataFormatProvider<TInput, TAppend, string> CreateProvider();

		/// <summary>
		/// The default parse functions, given by each preview.
		/// </summary>
		protected abstract TAppend Parse(TInput input);

		protected abstract IDataInput<TAppend> ParseInput(TInput input);

		public PreviewViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x =>
			x.CreateCollectionPage<ICellViewModel>()))
		{
			InitializePage();

			_inputItems = Enumerable.Empty<IDataInput<TInput>>();
			ParseFunction = Parse;
			ParseInputFunction = ParseInput;
		}

		/// <summary>
		/// This overload leaves the parse functions and input items unset, so it only works while
		/// the given content is non-blank.
		/// </summary>
		public PreviewViewModel(string contentToDisplay) : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x =>
			x.CreateCollectionPage<ICellViewModel>()))
		{
			InitializePage();

			_contentToDisplay = contentToDisplay;
		}

		public PreviewViewModel(IEnumerable<IDataInput<TInput>> inputItems, Func<TInput, TAppend> parseFunction, Func<TInput, IDataInput<TAppend>> parseInputFunction)
		: base (DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x =>
			x.CreateCollectionPage<ICellViewModel>()))
		{
			InitializePage();

			// Null input items are rejected, while null parse functions fall back to Parse and
			// ParseInput.
			_inputItems = inputItems ?? throw new ArgumentNullException();
			ParseFunction = parseFunction ?? Parse;
			ParseInputFunction = parseInputFunction ?? ParseInput;
		}

		protected virtual void InitializePage()
		{
			DisplayOrderHeader = false;
			SearchEnabled = false;
			CancelActionWithToken = (token) => FormsNavigator.Instance.PopAsync();
		}

		protected IDataFormatProvider<TInput, TAppend, string> Provider
		{
			get
			{
				if (_provider == null)
				{
					// The provider is created once on first use and reused until DisposeProvider
					// clears it.
					_provider = CreateProvider();
				}
				return _provider;
			}
		}

		protected void DisposeProvider()
		{
			_provider?.Dispose();
			_provider = null;
		}

		public override Task LoadData()
		{
			return PerformFormat();
		}

		public async Task PerformFormat(bool shouldOverride = false)
		{
			// Formatting runs only once unless overridden, so later loads keep the first preview.
			if (PreviewSource == null || shouldOverride)
			{
				var content = string.Empty;

				// Fixed content that is blank or whitespace is ignored and the input items are
				// formatted instead.
				if (string.IsNullOrWhiteSpace(_contentToDisplay))
				{
					content = await CrossDataFormatter.Current.FormatAsync(_inputItems, Provider);
				}
				else
				{
					content = _contentToDisplay;
				}

				PreviewHtml = content;
				PreviewSource = new HtmlWebViewSource
				{
					Html = PreviewHtml
				};
				OnPropertyChanged(nameof(PreviewSource));
			}
		}
	}
}
