// Stand-in for Google.Android.Material.Tabs: the tab strip holds its tabs and colours.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : global::Android.Widget.FrameLayout
    {
        readonly List<Tab> tabs = new List<Tab>();

        public TabLayout(Context context) : base(context)
        {
        }

        public class Tab : Java.Lang.Object
        {
            public Drawable Icon { get; set; }

            public string Text { get; set; }

            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }
        }

        public int TabCount => tabs.Count;

        public int SelectedTabIndicatorColor { get; private set; }

        public int SelectedTabIndicatorHeight { get; private set; }

        public (int Normal, int Selected) TabTextColors { get; private set; }

        /// <summary>
        /// Also adds the tab, so TabCount and GetTabAt see it; in Material, NewTab only creates a
        /// tab, and AddTab adds it.
        /// </summary>
        public Tab NewTab()
        {
            var tab = new Tab();
            tabs.Add(tab);
            return tab;
        }

        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        public void SetSelectedTabIndicatorColor(int color)
        {
            SelectedTabIndicatorColor = color;
        }

        public void SetSelectedTabIndicatorHeight(int height)
        {
            SelectedTabIndicatorHeight = height;
        }

        public void SetTabTextColors(int normalColor, int selectedColor)
        {
            TabTextColors = (normalColor, selectedColor);
        }
    }
}
