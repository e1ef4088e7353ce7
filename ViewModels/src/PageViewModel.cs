/*
 * Base view model for pages without a cell collection. It holds bindable flags for appearing,
 * disappearing, back presses, initialization and loading, and routes each page event through
 * EventOccuredHandler to an overridable async hook. Each hook returns a completed task by default,
 * so subclasses override only the ones they need. OperationOccuredHandler runs work guarded by
 * IsLoading, and CancelCommand is created on first read.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels.Infos;

namespace ViewModels
{
	/// <summary>
	/// Provides base functionalities for ViewModels representing pages.
	/// </summary>
	public abstract class PageViewModel<TInfo> : ViewModel<TInfo>, IPageViewModel<TInfo>, Pelravel.MobileServices.Abstractions.IPage
		where TInfo : IPageInfo
	{
		/// <summary>
		/// Hides the base Info and exposes it as IPageInfo. GetPageInfo and its generic form return
		/// this value.
		/// </summary>
		public IPageInfo Info => (IPageInfo)base.Info;

		private bool _isViewAppearing;
		private bool _isViewDisappearing;
		private bool _isBackPressed;
		private bool _initialized;
		private bool _isLoading;

		private ICommand _cancelCommand;

		public PageViewModel(TInfo info) : base(info)
		{

		}

		public bool IsViewAppearing
		{
			get
			{
				return _isViewAppearing;
			}

			set
			{
				SetProperty(ref _isViewAppearing, value);
			}
		}

		/// <summary>
		/// The current flag and its setter let the shared handler follow the event while
		/// OnViewAppearing runs. The disappearing and back-press handlers follow the same pattern.
		/// </summary>
		public void OnViewAppearing(object sender, EventArgs eventArgs)
		{
			EventOccuredHandler
			(
				sender,
				eventArgs,
				IsViewAppearing,
				OnViewAppearing,
				flag => IsViewAppearing = flag
			);
		}

		public virtual Task OnViewAppearing()
		{
			return Task.CompletedTask;
		}

		public bool IsViewDisappearing
		{
			get
			{
				return _isViewDisappearing;
			}

			set
			{
				SetProperty(ref _isViewDisappearing, value);
			}
		}

		public void OnViewDisappearing(object sender, EventArgs eventArgs)
		{
			EventOccuredHandler
			(
				sender,
				eventArgs,
				IsViewDisappearing,
				OnViewDisappearing,
				flag => IsViewDisappearing = flag
			);
		}

		public virtual Task OnViewDisappearing()
		{
			return Task.CompletedTask;
		}

		public bool IsBackPressed
		{
			get
			{
				return _isBackPressed;
			}

			set
			{
				SetProperty(ref _isBackPressed, value);
			}
		}

		public void OnBackButtonPressed(object sender, EventArgs eventArgs)
		{
			EventOccuredHandler
			(
				sender,
				eventArgs,
				IsBackPressed,
				OnBackPressed,
				flag => IsBackPressed = flag
			);
		}

		public virtual Task OnBackPressed()
		{
			return Task.CompletedTask;
		}

		public bool IsInitialized
		{
			get
			{
				return _initialized;
			}

			set
			{
				// Changes go through SetProperty, with OnIsInitializedChanged as a hook that
				// subclasses can override.
				SetProperty(ref _initialized, value, OnIsInitializedChanged);
			}
		}

		protected virtual void OnIsInitializedChanged(bool newValue)
		{

		}

		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}

			set
			{
				SetProperty(ref _isLoading, value);
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				// Created on first access and reused afterwards, so bindings see one command
				// instance.
				return _cancelCommand ?? (_cancelCommand = new AsyncRelayCommand(ExecuteCancelCommand));
			}
		}

		protected virtual Task ExecuteCancelCommand(System.Threading.CancellationToken token = default)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Passes IsLoading as the busy value along with its setter, so all work started here
		/// shares one loading flag.
		/// </summary>
		protected Task OperationOccuredHandler(Func<Task> runOccuringOperation)
		{
			return OperationOccuredHandlerAsync
			(
				IsLoading,
				runOccuringOperation,
				flag => IsLoading = flag
			);
		}

		public object GetPageInfo()
		{
			return Info;
		}

		public TResultInfo GetPageInfo<TResultInfo>()
			where TResultInfo : IPageInfo
		{
			return PerformCast<TResultInfo>(GetPageInfo());
		}
	}
}
