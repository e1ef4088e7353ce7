/*
 * Holds the device's API level, read once, and a helper that returns the first direct child of a
 * ViewGroup that is a TabLayout, or null if there is none.
 */
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;

namespace Pelravel.CustomForms.Droid
{
    public static class ViewExtensions
    {
        public static int APILevel = (int) Build.VERSION.SdkInt;

        public static TabLayout GetTabLayout(this ViewGroup self)
        {
            for (int i = 0, count = self.ChildCount; i < count; i++)
            {
                var child = self.GetChildAt(i) as TabLayout;
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }
    }
}
