/*
 * Styles the tab strip of a tabbed page when a new element is attached, with one colour for
 * selected tabs and another for unselected ones. It colours the selected-tab indicator and the tab
 * text, then walks every existing tab. Tab icons are either tinted through a selected/unselected
 * colour state list, or have their colour filter cleared when the tab colour is transparent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Platform.Android.AppCompat;
using Google.Android.Material.Tabs;
using AndroidX.Core.Graphics.Drawable;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Java.Lang;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelTabbedPage), typeof(Pelravel.CustomForms.Droid.PelravelTabbedRenderer))]
namespace Pelravel.CustomForms.Droid
{
	public class PelravelTabbedRenderer : TabbedPageRenderer
	{
        public PelravelTabbedRenderer(Context context) : base(context)
        {
        }

        protected PelravelTabbedPage Element => (PelravelTabbedPage)base.Element;

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				// Styling happens once here, against the tabs that exist at this point.
				TabLayout tabLayout = ViewGroup.GetTabLayout();
				UpdateTabLayout(tabLayout);
				SetupTabs(tabLayout);
			}
		}

		private void UpdateTabLayout(TabLayout tabLayout)
		{
            Android.Graphics.Color selectedColor = Element.SelectedColor.ToAndroid();
            Android.Graphics.Color tabColor = Element.TabColor.ToAndroid();

			tabLayout.SetSelectedTabIndicatorColor(selectedColor);
			// The indicator under the selected tab is 8 px high.
			tabLayout.SetSelectedTabIndicatorHeight(8);
			// The first argument is the colour for unselected text and the second is the colour
			// for the selected tab.
			tabLayout.SetTabTextColors(tabColor, selectedColor);
		}

		private void SetupTabs(TabLayout tabLayout)
		{
			for (int i = 0; i < tabLayout.TabCount; ++i)
			{
				TabLayout.Tab tab = tabLayout.GetTabAt(i);
				SetupTab(tab);
			}
		}

		private void SetupTab(TabLayout.Tab tab)
		{
			Drawable icon = tab.Icon;
            Android.Graphics.Color tabColor = Element.TabColor.ToAndroid();
			// Tabs without an icon only get the text colours; a transparent tab colour removes any
			// filter rather than tinting the icon invisible.
			if (icon == null)
			{
				return;
			}
			else if (tabColor != Android.Graphics.Color.Transparent)
			{
				SetTabColor(tab);
			}
			else
			{
				icon.ClearColorFilter();
			}
		}

		private void SetTabColor(TabLayout.Tab tab)
		{
			var stateList = GetStateList();
			var colors = GetIconTintColors();

			var tintColorList = new ColorStateList(stateList, colors);
			// The icon is wrapped so the tint list can be applied, and the wrapped drawable is set
			// back on the tab.
			var drawable = DrawableCompat.Wrap(tab.Icon);
			DrawableCompat.SetTintList(drawable, tintColorList);
			DrawableCompat.SetTintMode(drawable, PorterDuff.Mode.SrcIn);
			tab.SetIcon(drawable);
			drawable.Dispose();
			tintColorList.Dispose();
		}

		private int[][] GetStateList()
		{
			// A ColorStateList uses the first state set that matches, so the empty catch-all must
			// come last. Selected tabs get SelectedColor, and every other tab falls through to
			// TabColor, in the order given by GetIconTintColors.
			return new int[][]
			{
				new int[] { Android.Resource.Attribute.StateSelected },
				new int[] { }
			};
		}

		private int[] GetIconTintColors()
		{
            return new int[] {
                Element.SelectedColor.ToAndroid(),
                Element.TabColor.ToAndroid()
            };
		}
	}
}
