/*
 * A list cell whose layout comes from compiled XAML and which reacts when the data bound to the
 * cell changes.
 */
using Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentStorageCell : Controls.CustomViewCell
    {
        public AttachmentStorageCell()
        {
            // Builds the XAML-defined layout, so this must run before any named child element is
            // used.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var item = BindingContext;
        }
    }
}
