/*
 * Signature question cell: it reuses the attachment cell, labels its button with the signature
 * icon and supplies the localized no-signature text as its not-found message.
 */
using Forms.ViewModels;
using Xamarin.Forms;
using ViewModels;
using Forms.Helpers;
using Common.Helpers;
using Forms.Views;

namespace Forms.Views
{
    public class SignatureQuestionCell : AttachmentQuestionCell
    {
        public SignatureQuestionCell()
        {
            AttachmentButton.Text = FontIconHelper.Instance.Signature;
        }

        protected override string NotFoundText { get { return LLR.Instance.NoSignatureCaptured; } }
    }

}
