/*
 * Wraps a CellButton for binding and adds two bindable values, an active flag and a color string,
 * each stored through SetProperty.
 */
using Common.Models.Generated;
using ViewModels;
using ViewModels.Infos;
using Common.Helpers;

namespace Forms.ViewModels
{
	public class CellButtonViewModel : ViewModel<ViewInfo>
	{
		/// <summary>
		/// The base info is a CellInfo made by the dependency manager, cast to ViewInfo.
		/// </summary>
		public CellButtonViewModel(CellButton cb) : base((ViewInfo)DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()))
		{
			CellButton = cb;
		}

		public CellButton CellButton { get; set; }

		private bool _isActive;
		public bool IsActive
		{
			get => _isActive;
			set => SetProperty(ref _isActive, value);
		}
		
		private string _buttonColor;
		public string ButtonColor
		{
			get => _buttonColor;
			set => SetProperty(ref _buttonColor, value);
		}
	}
}
