/*
 * Base for settings cells that can reload. Reload skips the call while IsLoading is set, and
 * otherwise runs the overridable LoadData. IsLoading and IsNotLoading update each other through
 * their change callbacks, and both read false when ShouldShow is false.
 */
using Common.Helpers;
using System.Threading.Tasks;
using ViewModels.Infos;
using Common.Factory;

namespace Forms.ViewModels
{
	public abstract class SettingsCellViewModel : EntityCellViewModel
	{
		private bool _isLoading;
		private bool _isNotLoading = true;

		public SettingsCellViewModel(IAppSettings appSettings) 
			: base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), appSettings)
		{
		}

		protected virtual void SaveSetting()
		{

		}

		/// <summary>
		/// The flag is cleared in finally as soon as LoadData returns its task, so it covers only
		/// the synchronous part of the load.
		/// </summary>
		public Task Reload()
		{
			if (IsLoading)
			{
				return Task.CompletedTask;
			}

			IsLoading = true;
			try
			{
				return LoadData();
			}
			catch
			{
				// An exception thrown synchronously by LoadData is swallowed and reported as a
				// completed task.
				return Task.CompletedTask;
			}
			finally
			{
				IsLoading = false;
			}
		}

		public virtual Task LoadData()
		{
			return Task.CompletedTask;
		}

		public virtual bool ShouldShow()
		{
			return true;
		}

		public bool IsLoading
		{
			get => ShouldShow() && _isLoading;
			set => SetProperty(ref _isLoading, value, OnIsLoadingChanged);
		}

		public virtual void OnIsLoadingChanged(bool newValue)
		{
			IsNotLoading = !IsLoading;
		}

		public bool IsNotLoading
		{
			get => ShouldShow() && _isNotLoading;
			set => SetProperty(ref _isNotLoading, value, OnIsNotLoadingChanged);
		}

		public void OnIsNotLoadingChanged(bool newValue)
		{
			IsLoading = !IsNotLoading;
		}
	}
}
