// Stand-in for AndroidX.DrawerLayout.Widget: a layout that holds the drawer and the content.
using Android.Content;

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : Android.Views.ViewGroup
    {
        public DrawerLayout(Context context) : base(context)
        {
        }
    }
}
