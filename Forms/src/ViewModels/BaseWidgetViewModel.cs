using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using static Xamarin.Forms.Device;

namespace Forms.ViewModels
{
	/// <summary>
	/// View model for a <see cref="Widget"/> that contains a model of type <typeparamref name="TModel"/>.
	/// </summary>
	/// <typeparam name="TModel">The type of model for the widget to use.</typeparam>
	/// <seealso cref="WidgetViewModel{TModel, TInfo}" />
	public abstract class BaseWidgetViewModel<TModel> : WidgetViewModel<TModel, CellInfo>, IDatabaseQueryable<TModel>, IPageViewModel, IViewStateHandler where TModel : class, ISPXModel
	{
		private string _viewState;

		private bool _isViewChanging;

		private ICommand _changeViewCommand;

		private ICommand _cancelCommand;

		/// <summary>
		/// Gets the current widget.
		/// </summary>
		/// <value>
		/// The current widget.
		/// </value>
		public Widget CurrentWidget { get; protected set; }

		/// <summary>
		/// Gets the desired properties for query.
		/// </summary>
		/// <value>
		/// The desired properties for query.
		/// </value>
		public IEnumerable<string> DesiredPropertiesForQuery { get; protected set; }

		/// <summary>
		/// Gets or sets the state of the view.
		/// </summary>
		/// <value>
		/// The state of the view.
		/// </value>
		public string ViewState
		{
			get { return _viewState; }
			set
			{
				SetProperty(ref _viewState, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the view is changing.
		/// </summary>
		/// <value>
		/// Whether the view is changing.
		/// </value>
		public bool IsViewChanging
		{
			get { return _isViewChanging; }
			set
			{
				SetProperty(ref _isViewChanging, value);
			}
		}

		/// <summary>
		/// Gets the change view command.
		/// </summary>
		/// <value>
		/// The change view command.
		/// </value>
		public ICommand ChangeViewCommand =>
			(_changeViewCommand ?? (_changeViewCommand = new AsyncRelayCommand(ExecuteChangeView)));

		int _tapSelectionAnimationDuration = 150;
		/// <summary>
		/// Gets or sets the duration in miliseconds to pass between transitioning state and state while tap animation occurs.
		/// </summary>
		/// <value>
		/// The duration.
		/// </value>
		public int TapSelectionAnimationDuration
		{
			get => _tapSelectionAnimationDuration;
			set => _tapSelectionAnimationDuration = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseWidgetViewModel{TModel}" /> class.
		/// </summary>
		/// <param name="widget">The widget.</param>
		public BaseWidgetViewModel(Widget widget) : this(widget, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseWidgetViewModel{TModel}" /> class.
        /// </summary>
        /// <param name="widget">The widget.</param>
        /// <param name="data">The data.</param>
        public BaseWidgetViewModel(Widget widget, TModel data) : base(data, DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()))
		{
			CurrentWidget = widget;
			ConstructorInitalize();
        }

		/// <summary>
		/// Gets the cancel command.
		/// </summary>
		/// <value>
		/// The cancel command.
		/// </value>
		public ICommand CancelCommand =>
			(_cancelCommand ?? (_cancelCommand = new AsyncRelayCommand(ExecuteCancelCommand)));

		/// <summary>
		/// Executes the cancel command.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns></returns>
		protected virtual Task ExecuteCancelCommand(CancellationToken token = default) => Task.CompletedTask;

		/// <summary>
		/// Constructors the inital work needed.
		/// </summary>
		protected virtual void ConstructorInitalize()
        {
            // Options holds delimited parts, and only the second part is read here, as the widget
            // size. A null widget or null options leaves Size untouched.
            string[] options = CurrentWidget?.Options?.Split(CellProvider.Instance.WidgetDelimiters, StringSplitOptions.None);
            if (options != null)
            {
                // A missing second part or an unparseable name falls back to Normal, so widget
                // options with a single part still give a usable size.
                Size = Enum.TryParse(options.ElementAtOrDefault(1), out WidgetSize result) ? result : WidgetSize.Normal;
            }
            // A null widget gives a sort order of zero.
            SortOrder = CurrentWidget?.SortOrder ?? default(int);
			// This runs while _viewState is still empty, so the first state is always
			// LoadingState. The next change of view moves to the size's default state.
			ViewState = GetNextState();
		}

		/// <summary>
		/// Helper method used to release managed resources.
		/// </summary>
		protected override void ReleaseManagedResources()
		{
			CurrentWidget = null;
			DesiredPropertiesForQuery = null;
			_changeViewCommand = null;
			base.ReleaseManagedResources();
		}

		/// <summary>
		/// Determines the state that should be transitioned to next
		/// </summary>
		/// <returns></returns>
		public virtual string GetNextState()
		{
			// An empty or whitespace state counts as not yet shown, so this also returns
			// LoadingState after a caller clears ViewState.
			if (String.IsNullOrWhiteSpace(_viewState))
			{
				return LoadingState;
			}
			switch (Idiom)
			{
				// Desktop shares the phone layouts. Any other idiom gives a null state.
				case TargetIdiom.Phone:
				case TargetIdiom.Desktop:
					return GetNextPhoneState();
				case TargetIdiom.Tablet:
					return GetNextTabletState();
				default:
					break;
			}

			// A null ViewState is whitespace by the check above, so the following change of view
			// returns LoadingState again.
			return null;
		}

		/// <summary>
		/// Determines the desired phone state to transition to next
		/// </summary>
		/// <returns></returns>
		protected virtual string GetNextPhoneState()
		{
			// Each size toggles between two states. Any current state other than the default,
			// including Loading or Selected, goes to the default first.
			switch (Size)
			{
				case WidgetSize.Normal:
					return _viewState == PhoneNormalDefault ? PhoneNormalAlt : PhoneNormalDefault;
				case WidgetSize.Wide:
					return _viewState == PhoneWideDefault ? PhoneWideAlt : PhoneWideDefault;
				case WidgetSize.Tall:
					return _viewState == PhoneTallDefault ? PhoneTallAlt : PhoneTallDefault;
				case WidgetSize.Large:
					// Large pairs its default with a Secondary state rather than an Alt state.
					return _viewState == PhoneLargeDefault ? PhoneLargeSecondary : PhoneLargeDefault;
				default:
					break;
			}
			// A Size outside the four handled values gives a null state.
			return null;
		}

		/// <summary>
		/// Determines the desired tablet state to transition to next
		/// </summary>
		/// <returns></returns>
		protected virtual string GetNextTabletState()
		{
			switch (Size)
			{
				case WidgetSize.Normal:
					return _viewState == TabletNormalDefault ? TabletNormalAlt : TabletNormalDefault;
				case WidgetSize.Wide:
					return _viewState == TabletWideDefault ? TabletWideAlt : TabletWideDefault;
				case WidgetSize.Tall:
					return _viewState == TabletTallDefault ? TabletTallAlt : TabletTallDefault;
				case WidgetSize.Large:
					// As on phones, Large toggles to a Secondary state rather than an Alt state.
					return _viewState == TabletLargeDefault ? TabletLargeSecondary : TabletLargeDefault;
				default:
					break;
			}

			return null;
		}

		/// <summary>
		/// Executes the action on tap, and does the tap selection animation.
		/// </summary>
		/// <returns></returns>
		protected async override Task ExecuteTapAction()
		{
			// The tap action finishes before the animation starts, so the Selected flash comes
			// after the tap's own work.
			await base.ExecuteTapAction();
			await PerformSelectionAnimation();
		}

		/// <summary>
		/// Executes the change view action.
		/// </summary>
		/// <returns></returns>
		protected virtual Task ExecuteChangeViewAction()
		{
			ViewState = GetNextState();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Delegate method to execute the change view command
		/// </summary>
		/// <param name="token">Cancellation Token</param>
		/// <returns></returns>
		protected Task ExecuteChangeView(CancellationToken token = default) =>
			OperationOccuredHandlerAsync(IsViewChanging,
			ExecuteChangeViewAction,
				(newValue) => IsViewChanging = newValue);

		/// <summary>
		/// Performs the selection animation.
		/// </summary>
		/// <returns></returns>
		protected virtual Task PerformSelectionAnimation()
        {
			// The state is captured before switching to Selected so that it can be restored once
			// the delay ends.
			string originalState = ViewState; 

			// Task.Run returns the unwrapped delay task, so the continuation waits for the full
			// TapSelectionAnimationDuration of milliseconds. ViewState is set from a pool thread,
			// not the UI thread.
			return Task.Run(() =>
			{
				ViewState = SelectedState;
				return Task.Delay(TapSelectionAnimationDuration);
			}).
				ContinueWith((t) => ViewState = originalState);
        }
		public override bool IsAbleToRun => true;

		#region Loading
		/// <summary>
		/// Action used to conduct operations required to start this instance
		/// </summary>
		protected override Task<bool> StartAction() => Task.FromResult(true);

		/// <summary>
		/// Action used to conduct operations required to end this instance
		/// </summary>
		protected override Task<bool> StopAction() => Task.FromResult(true);
		#endregion

		/// <summary>
		/// Tries to append to the query.
		/// </summary>
		/// <param name="sb">The sb.</param>
		/// <param name="sectionToAppend">The section to append.</param>
		/// <returns></returns>
		public virtual void TryAppend(StringBuilder sb, Func<string> sectionToAppend)
		{
			try
			{
				// A single space is appended after each section, so parts still join when a
				// section returns no trailing space. An empty section adds only that space.
				sb.Append(sectionToAppend.Invoke() + " ");
			}
			catch (Exception e)
			{
				// A failing section is logged and left out, and the query goes on being built
				// without it. The result can therefore lack a clause, not just be empty.
				Logger?.Log($"Attempted to add a section to an query, but encountered error:\n{e.ToString()}", (int)Common.Enums.RENTADEXLogLevel.Error, nameof(TryAppend));
			}
		}

		/// <summary>
		/// Creates the query.
		/// </summary>
		/// <returns></returns>
		public virtual string CreateQuery()
		{
			StringBuilder queryBuilder = new StringBuilder();
			// The sections are appended in SQL clause order. Overrides change what a section
			// contains, not where it goes.
			TryAppend(queryBuilder, CreateSelectSection);
			TryAppend(queryBuilder, CreateFromSection);
			TryAppend(queryBuilder, CreateJoinSection);
			TryAppend(queryBuilder, CreateWhereSection);
			TryAppend(queryBuilder, CreateGroupBySection);
			TryAppend(queryBuilder, CreateOrderBySection);
			TryAppend(queryBuilder, CreateLimitSection);
			return queryBuilder.ToString();
		}

		/// <summary>
		/// Creates a Select section for the query
		/// </summary>
		public virtual string CreateSelectSection()
		{
			return CreateSelectSection(DesiredPropertiesForQuery);
		}

		/// <summary>
		/// Creates a Select section for the query
		/// </summary>
		public virtual string CreateSelectSection(IEnumerable<string> desiredProperties)
		{
			// A null or empty property list selects every column. Names are joined with commas as
			// given, with no quoting.
			string selectString = desiredProperties != null && desiredProperties.Any() ? $"{string.Join(",", desiredProperties)}" : "*";
			return $@"SELECT {selectString} ";
		}

		/// <summary>
		/// Creates a from section for the query
		/// </summary>
		public virtual string CreateFromSection()
		{
			// The table name is the model's type name.
			return $@"FROM {typeof(TModel).Name} ";
		}

		/// <summary>
		/// Creates a join section for the query
		/// </summary>
		public virtual string CreateJoinSection() => string.Empty;

		/// <summary>
		/// Creates a where section for the query
		/// </summary>
		public virtual string CreateWhereSection() => string.Empty;

		/// <summary>
		/// Creates a group by section for the query
		/// </summary>
		public virtual string CreateGroupBySection() => string.Empty;

		/// <summary>
		/// Creates a order by section for the query
		/// </summary>
		public virtual string CreateOrderBySection() => string.Empty;

		/// <summary>
		/// Creates a limit section for the query
		/// </summary>
		public virtual string CreateLimitSection() => string.Empty;

		public bool IsViewAppearing { get; }
		public bool IsViewDisappearing { get; }
		public bool IsBackPressed { get; }
		public object GetPageInfo() => this.Info;
		public TResultInfo GetPageInfo<TResultInfo>() where TResultInfo : IPageInfo =>
			GetPageInfo() is TResultInfo ? (TResultInfo)GetPageInfo() : (TResultInfo)Convert.ChangeType(GetPageInfo(), typeof(TResultInfo));

		/// <summary>
		/// The phone normal default state
		/// </summary>
		/// <value>
		/// The phone normal default state
		/// </value>
		public virtual string PhoneNormalDefault { get; } = nameof(PhoneNormalDefault);

		/// <summary>
		/// The phone normal alt state
		/// </summary>
		/// <value>
		/// The phone normal alt state
		/// </value>
		public virtual string PhoneNormalAlt { get; } = nameof(PhoneNormalAlt);

		/// <summary>
		/// The phone wide default state
		/// </summary>
		/// <value>
		/// The phone wide default state
		/// </value>
		public virtual string PhoneWideDefault { get; } = nameof(PhoneWideDefault);

		/// <summary>
		/// The phone wide alt state
		/// </summary>
		/// <value>
		/// The phone wide alt state
		/// </value>
		public virtual string PhoneWideAlt { get; } = nameof(PhoneWideAlt);

		/// <summary>
		/// The phone tall default state
		/// </summary>
		/// <value>
		/// The phone tall default state
		/// </value>
		public virtual string PhoneTallDefault { get; } = nameof(PhoneTallDefault);

		/// <summary>
		/// The phone tall alt state
		/// </summary>
		/// <value>
		/// The phone tall alt state
		/// </value>
		public virtual string PhoneTallAlt { get; } = nameof(PhoneTallAlt);

		/// <summary>
		/// The phone large default state
		/// </summary>
		/// <value>
		/// The phone large default state
		/// </value>
		public virtual string PhoneLargeDefault { get; } = nameof(PhoneLargeDefault);

		/// <summary>
		/// The phone large secondary state
		/// </summary>
		/// <value>
		/// The phone large secondary state
		/// </value>
		public virtual string PhoneLargeSecondary { get; } = nameof(PhoneLargeSecondary);

		/// <summary>
		/// The tablet normal default state
		/// </summary>
		/// <value>
		/// The tablet normal default state
		/// </value>
		public virtual string TabletNormalDefault { get; } = nameof(TabletNormalDefault);

		/// <summary>
		/// The tablet normal alt state
		/// </summary>
		/// <value>
		/// The tablet normal alt state
		/// </value>
		public virtual string TabletNormalAlt { get; } = nameof(TabletNormalAlt);

		/// <summary>
		/// The tablet wide default state
		/// </summary>
		/// <value>
		/// The tablet wide default state
		/// </value>
		public virtual string TabletWideDefault { get; } = nameof(TabletWideDefault);

		/// <summary>
		/// The tablet wide alt state
		/// </summary>
		/// <value>
		/// The tablet wide alt state
		/// </value>
		public virtual string TabletWideAlt { get; } = nameof(TabletWideAlt);

		/// <summary>
		/// The tablet tall default state
		/// </summary>
		/// <value>
		/// The tablet tall default state
		/// </value>
		public virtual string TabletTallDefault { get; } = nameof(TabletTallDefault);

		/// <summary>
		/// The tablet tall alt state
		/// </summary>
		/// <value>
		/// The tablet tall alt state
		/// </value>
		public virtual string TabletTallAlt { get; } = nameof(TabletTallAlt);

		/// <summary>
		/// The tablet large default state
		/// </summary>
		/// <value>
		/// The tablet large default state
		/// </value>
		public virtual string TabletLargeDefault { get; } = nameof(TabletLargeDefault);

		/// <summary>
		/// The tablet large secondary state
		/// </summary>
		/// <value>
		/// The tablet large secondary state
		/// </value>
		public virtual string TabletLargeSecondary { get; } = nameof(TabletLargeSecondary);

		/// <summary>
		/// The loading state
		/// </summary>
		/// <value>
		/// The loading state
		/// </value>
		public virtual string LoadingState { get; } = "Loading";
		/// <summary>
		/// Gets the state of the selected.
		/// </summary>
		/// <value>
		/// The state of the selected.
		/// </value>
		public virtual string SelectedState { get; } = "Selected";
    }
}
