/*
 * Handles a question answered by drawing a signature, which is stored as the question's
 * attachment. CaptureAttachment opens signature capture and receives the finished file in a
 * callback. With a file, it resizes the image as non-JPEG at the inherited Quality, logs the
 * signing location for the current technician in the background, records the file name as the
 * attachment, and refreshes the required marker. Without a file, it runs the image cleanup.
 */
using System.Threading.Tasks;
using Common.Attributes;
using Common.Models.Generated;
using Forms.Views;
using Common.Helpers;
using Forms.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class SignatureQuestionViewModel : AttachmentQuestionViewModel
    {
        /// <summary>
        /// Signature attachments cannot be annotated.
        /// </summary>
        public override bool SupportsAnnotation => false;

        protected override string Entity
        {
            get
            {
                return LLR.Instance.MobileSignature;
            }
        }

        public SignatureQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, Attachment attachment, IAppSettings appSettings) :
            base(question, questionResult, questionType, attachment, appSettings)
        {
            Initialized = true;
        }

        protected override async Task CaptureAttachment()
        {
            await AttachmentHelper.CaptureSignature(async finalFile =>
            {
                // A null file means capture produced nothing, so the else branch cleans up
                // instead.
                if (finalFile != null)
                {
                    await CrossGraphicTransformer.Current.ResizeImageAsync(finalFile.FullName, new TransformSettings
                    {
                        IsJpeg = false,
                        Quality = Quality,
                        MaxDimension = 0
                    });

                    // Started without await, so the location log runs alongside the attachment
                    // update instead of delaying it.
                    AsyncHelper.RunAsync(LocationHelper.Instance.LogCompletedInspectionSignature,
                        MobileApp.CurrentApp.CurrentTechId);
                    await UpdateAttachment(finalFile.Name);

                    // Raised after the update so the required marker re-reads the new attachment
                    // state.
                    OnPropertyChanged(nameof(ShowRequired));
                }
                else
                {
                    await ImageCleanup();
                }
            }, false, true);
        }
    }
}
