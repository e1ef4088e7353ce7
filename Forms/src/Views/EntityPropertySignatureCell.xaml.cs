/*
 * Code-behind for a XAML-compiled partial view; its constructor only builds the layout declared in
 * markup.
 */
using Forms.Controls;
using Forms.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Common.Helpers;

namespace Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntityPropertySignatureCell
    {
        public EntityPropertySignatureCell()
        {
            // Named XAML elements stay null until this generated call runs.
            InitializeComponent();
        }
    }
}
