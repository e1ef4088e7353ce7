/*
 * Builds the normal image cell, then finds its first direct ImageView child and sets its scale
 * type to Center. A cell without such a child is returned unchanged.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PelravelImageCell), typeof(PelravelImageCellRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// ImageCell renderer that centers the image inside of the cell.
    /// </summary>
    public class PelravelImageCellRenderer : ImageCellRenderer
    {
        /// <summary>
        /// Searches only the direct children and returns the first ImageView found. Nested views
        /// are not searched. It returns null when no child is an ImageView.
        /// </summary>
        static ImageView GetImageView(ViewGroup viewGroup)
        {
            var childCount = viewGroup.ChildCount;

            for (var i = 0; i < childCount; i++)
            {
                var view = viewGroup.GetChildAt(i) as ImageView;
                if (view != null)
                    return view;
            }

            return null;
        }

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            var nativeCell = base.GetCellCore(item, convertView, parent, context);

            // The cast expects the base cell view to be a ViewGroup.
            var imageView = GetImageView((ViewGroup)nativeCell);
            if (imageView == null)
                return nativeCell;

            // Center draws the image at its own size in the middle of the view, without scaling
            // it.
            imageView.SetScaleType(ImageView.ScaleType.Center);

            return nativeCell;
        }
    }
}
