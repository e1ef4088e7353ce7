/*
 * Adapts the attachment cell for images: it supplies its own empty-state text, sets the attachment
 * area to 80 wide and shows a camera glyph on the button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Forms.Helpers;

namespace Forms.Views
{
    public class ImageQuestionCell : AttachmentQuestionCell
    {

        protected override string NotFoundText => Common.Helpers.LLR.Instance.NoImageCaptured;

        public ImageQuestionCell()
        {
            AttachmentLayout.WidthRequest = 80;
            AttachmentButton.Text = FontIconHelper.Instance.Camera;

        }
    }
}
