/*
 * A cell whose code-behind passes favorite and delete button taps on to commands of its
 * AttachmentCellViewModel binding context.
 */
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

using Forms.ViewModels;

namespace Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttachmentCell : EntityCell
    {
        
        public AttachmentCell()
        {
            InitializeComponent();
        }

    	protected override void OnBindingContextChanged()
    	{
            base.OnBindingContextChanged();

    	}

        void FavoriteButtonCommand(object sender, EventArgs e)
        {
            // The cast throws if the binding context is a different type, and a null context fails
            // on the next line.
            var attachmentCell = (AttachmentCellViewModel)BindingContext;
            // Runs with a null parameter and never checks CanExecute first.
            attachmentCell.FavoriteButtonCommand.Execute(null);
        }

        void DeleteButtonCommand(object sender, EventArgs e)
        {
            var attachmentCell = (AttachmentCellViewModel)BindingContext;
            // Same pattern as the favorite handler: no parameter and no CanExecute check.
            attachmentCell.DeleteButtonCommand.Execute(null);
        }


    }
}
