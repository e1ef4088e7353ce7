/*
 * Attribute placed on view model classes to carry view setup options: the linked view type,
 * optional item and header template types, several flags, a caching strategy number and a title.
 * The shorter constructors all chain into the full constructor, so every property is assigned in
 * one place and can't change afterwards. A header type given through the three-argument
 * constructor turns grouping on, while the one- and two-argument forms leave it off.
 */
using System;

namespace Common.Attributes
{
	/// <summary>
	/// Attributes added to ViewModels in order to define their linked view type and
	/// what type of ListView to make
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ViewType : Attribute
	{
		public Type LinkedType { get; private set; }
		public Type ItemTemplateType { get; private set; }
		public Type HeaderTemplateType { get; private set; }
		public bool ShouldDisablePullToRefresh { get; private set; }
		public bool ShouldOverrideBackButton { get; private set; }
		public bool ShouldScrollToTop { get; private set; }
		public bool ShouldDisplayLogoutWarning { get; private set; }
		public bool IsMultiEntityPage { get; private set; }

		/// <summary>
		/// Stored as given. It is 0 when any of the shorter constructors is used.
		/// </summary>
		public int CachingStrategy { get; private set; }

		/// <summary>
		/// If a ViewModel uses a ListView, this will define what type of
		/// item will be displayed in it
		/// </summary>
		public ViewType(Type linkedType)
			: this(linkedType, null, null, 0)
		{ }

		public ViewType(Type linkedType, Type itemType)
			: this(linkedType, itemType, null, 0)
		{ }

		/// <summary>
		/// A three-argument usage binds here rather than to the full constructor, because C#
		/// prefers the overload that needs no default values. Passing a header this way therefore
		/// sets IsGrouped to true.
		/// </summary>
		public ViewType(Type linkedType, Type itemType, Type headerType)
			: this(linkedType, itemType, headerType, isGrouped: true)
		{ }

		public ViewType(Type linkedType, Type itemType = null, Type headerType = null, 
			int cachingStrategy = 0, bool isGrouped = false, string title = null, bool shouldDisableRefresh = false, 
			bool shouldOverrideBack = false, bool shouldScrollToTop = false, bool shouldDisplayLogoutWarning = false,
			bool isMultiEntityPage = false, bool shouldShowCellSeparator = true, bool allowOrderInfoToolbar = false)
		{
			LinkedType = linkedType;
			ItemTemplateType = itemType;
			HeaderTemplateType = headerType;
			ShouldDisablePullToRefresh = shouldDisableRefresh;
			ShouldOverrideBackButton = shouldOverrideBack;
			ShouldScrollToTop = shouldScrollToTop;
			ShouldDisplayLogoutWarning = shouldDisplayLogoutWarning;
			IsMultiEntityPage = isMultiEntityPage;
			CachingStrategy = cachingStrategy;
			IsGrouped = isGrouped;
			Title = title;
			ShouldShowCellSeparator = shouldShowCellSeparator;
			AllowOrderInfoToolbar = allowOrderInfoToolbar;
		}

		public bool IsGrouped { get; }
		public string Title { get; }
		/// <summary>
		/// Unlike the other flags this one defaults to true, so separators stay on unless false is
		/// passed.
		/// </summary>
		public bool ShouldShowCellSeparator { get; }
		public bool AllowOrderInfoToolbar { get; }
	}
}
