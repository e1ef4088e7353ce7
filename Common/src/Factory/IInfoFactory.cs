/*
 * Factory contract for view info objects. Each create method takes an optional setup callback
 * typed to the object it builds. CreateNew covers any IViewInfo, and the other methods return
 * specific page, section, cell and property types, several of them generic over a result type.
 */
using ViewModels.Infos;
using System;
using System.Runtime.CompilerServices;

namespace Common.Factory
{
	public interface IInfoFactory
	{
		/// <summary>
		/// The callback defaults to null, so callers may skip setup entirely.
		/// </summary>
		T CreateNew<T>(Action<T> infoSetup = null) where T : IViewInfo;
		PropertyCellInfo<TResult> CreateProperty<TResult>(Action<PropertyCellInfo<TResult>> infoSetup = null);
		PickerCellInfo<TResult> CreatePickerProperty<TResult>(Action<PickerCellInfo<TResult>> infoSetup = null);
		PageInfo CreatePage(Action<PageInfo> infoSetup = null);
		SectionInfo<TResult> CreateSection<TResult>(Action<SectionInfo<TResult>> infoSetup = null);
		CollectionPageInfo<TResult> CreateCollectionPage<TResult>(Action<CollectionPageInfo<TResult>> infoSetup = null);
		CellInfo CreateCell(Action<CellInfo> infoSetup = null);
	}
}
