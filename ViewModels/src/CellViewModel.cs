/*
 * A base for list-cell view models. EntityId and IsAdded read and write the wrapped Info object
 * directly, without SetProperty. The display properties keep their own fields and raise change
 * notification through SetProperty. MarkMissingData flags a row whose data is gone.
 */
using Pelravel.Common.Models;
using ViewModels.Infos;

namespace ViewModels
{
	public abstract class CellViewModel<TInfo> : ViewModel<TInfo>, ICellViewModel<TInfo>
		where TInfo : ICellInfo
	{
		/// <summary>
		/// Colors are "#AARRGGBB" strings: text defaults to opaque black and the background to
		/// fully transparent.
		/// </summary>
		private string _titleColor = "#000000";

		public ICellInfo Info => (ICellInfo)base.Info;

		private string _subtitle;
		private string _subtitleColor = "#000000";
		private string _backgroundColor = "#00000000";

		public CellViewModel(TInfo info)
			: base(info)
		{
		}

		public int EntityId
		{
			get => Info.EntityId;
			set => Info.EntityId = value;
		}

		public bool IsAdded
		{
			get => Info.IsAdded;
			// Calls the hook on every assignment, even when the value does not change.
			set
			{
				Info.IsAdded = value;
				OnIsAddedChanged(value);
			}
		}

		protected virtual void OnIsAddedChanged(bool newValue)
		{ }
		
		public string Subtitle
		{
			get => _subtitle;
			set => SetProperty(ref _subtitle, value);
		}

		public string TitleColor
		{
			get => _titleColor;
			set => SetProperty(ref _titleColor, value);
		}

		public string SubtitleColor
		{
			get => _subtitleColor;
			set => SetProperty(ref _subtitleColor, value);
		}

		public string BackgroundColor
		{
			get => _backgroundColor;
			set => SetProperty(ref _backgroundColor, value);
		}

		private bool _isDataMissing;
		/// <summary>Whether the data for the row no longer exists.</summary>
		public bool IsDataMissing
		{
			get => _isDataMissing;
			set => SetProperty(ref _isDataMissing, value);
		}

		private int? _missingDataId;
		public int? MissingDataId
		{
			get => _missingDataId;
			set => SetProperty(ref _missingDataId, value);
		}

		/// <summary>
		/// Sets the flag before the id, so each property raises its own notification.
		/// </summary>
		public virtual void MarkMissingData(int? missingDataId = null)
		{
			IsDataMissing = true;
			MissingDataId = missingDataId;
		}

		protected override string GetDefaultComparisonString()
		{
			// For example, Title "Pump" and a null Subtitle give "pump", because concatenation
			// treats null as empty.
			return (Title + Subtitle + string.Empty).ToLower();
		}
	}
}
