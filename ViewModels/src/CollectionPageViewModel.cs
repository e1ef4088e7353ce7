using System.Collections.Generic;
using ViewModels.Infos;

namespace ViewModels
{
	/// <summary>
	/// Provides basic functionalities for ViewModels representing pages with tabular data <see cref="ICellViewModel"/>.
	/// </summary>
	public abstract class CollectionPageViewModel<T, TInfo> : BaseCollectionPageViewModel<T, TInfo>
		where T : ICellViewModel
		where TInfo : ICollectionPageInfo<T>
	{
		/// <summary>
		/// Concrete base for flat list pages; adds nothing to its parent.
		/// </summary>
		public CollectionPageViewModel(TInfo info) : base (info)
		{

		}

		public CollectionPageViewModel(IEnumerable<T> items, TInfo info) : base(items, info)
		{

		}
	}
}
