/*
 * Lays out a serial-number list cell: construction sets the menu image, its background resource
 * and an iOS grid height, and each binding-context change relabels the header, adjusts the title
 * and rebuilds the delete action.
 */
using Common.Helpers;
using Forms.Controls;
using Forms.ViewModels;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using Xamarin.Forms.Xaml;

namespace Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SerializedInventoryCell : CustomViewCell
	{
		public SerializedInventoryCell()
		{
			InitializeComponent();
            CellImage.Source = ImagesHelper.Instance.PartMenu;
            // A dynamic resource lets the background follow later changes to the named resource.
            CellImage.SetDynamicResource(BackgroundColorProperty, "DefaultSelectableColor");

            if (Device.RuntimePlatform == Device.iOS)
            {
                GridLayout.HeightRequest = 60;
            }
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            InstallDateHeader.Text = LLR.Instance.InstalledSerialNumber;

            if (BindingContext is SerialNumberCellViewModel viewmodel)
            {
                if (string.IsNullOrWhiteSpace(viewmodel.Subtitle))
                {
                    // With no subtitle the title spans both rows and centers vertically, filling
                    // the space the empty second row would leave.
                    Grid.SetRowSpan(TitleLabel, 2);
                    TitleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                }
                // Clearing first stops a reused cell from stacking another delete item each time
                // its context changes.
                ContextActions?.Clear();
                if (viewmodel.CanDelete)
                {
                   var delete = new MenuItem
                   {
                          Text = LLR.Instance.Delete,
                          IsDestructive = true,
                          Command = viewmodel.DeleteCommand
                   };

                   AddContextAction(delete);
                }
            }
        }

        /// <summary>
        /// A null menu adds nothing.
        /// </summary>
        private void AddContextAction(MenuItem menu = null)
        {
            try
            {
                if (menu != null)
                {
                    ContextActions?.Add(menu);
                }
            }
            catch (System.NullReferenceException)
            {
            }
        }
	}
}
