/*
 * Extends the entity list page with two primary toolbar items whose commands and captions both
 * come from the binding context.
 */
using Forms.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
	public class SyncFailureListPage : EntityListPage
	{
		/// <summary>
		/// The caching strategy is passed straight to the base list page.
		/// </summary>
		public SyncFailureListPage (ListViewCachingStrategy cachingStrategy) : base (cachingStrategy)
		{
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			SetupSendLogToolbarItem ();
			SetupClearLogToolbarItem ();
		}

		protected void SetupSendLogToolbarItem ()
		{
			var toolbarItem = new ToolbarItem
			{
				Order = ToolbarItemOrder.Primary
			};

			toolbarItem.SetBinding (MenuItem.CommandProperty, "SendLogCommand");
			toolbarItem.SetBinding (MenuItem.TextProperty, "SendLogButtonText");

			// Inserting at index 0 puts this item first. The clear item is inserted after it, so
			// the final order is clear, then send, ahead of any items already present.
			ToolbarItems.Insert (0, toolbarItem);
		}

		protected void SetupClearLogToolbarItem ()
		{
			var toolbarItem = new ToolbarItem 
			{
				Order = ToolbarItemOrder.Primary
			};

			toolbarItem.SetBinding (MenuItem.CommandProperty, "ClearLogCommand");
			toolbarItem.SetBinding (MenuItem.TextProperty, "ClearLogButtonText");

			ToolbarItems.Insert (0, toolbarItem);
		}
	}
}
