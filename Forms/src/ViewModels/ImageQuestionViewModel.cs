/*
 * Image question that captures a photo through CrossVisual and copies it into attachment storage.
 * It records the saved file name and then resizes the stored file as a JPEG. If capture returns
 * nothing, an attachment already saved in the database is deleted and the value is cleared. The
 * captured source file is removed afterwards, and ShowRequired is refreshed.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Helpers;
using Forms.Views;

using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

using Xamarin.Essentials;


namespace Forms.ViewModels
{
    [ViewType(typeof(DescriptionPage))]
    public class ImageQuestionViewModel : AttachmentQuestionViewModel
    {
        protected override string Entity => LLR.Instance.MobilePicture;

        public ImageQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, Attachment attachment, IAppSettings appSettings) : base(question, questionResult, questionType, attachment, appSettings)
        {
            Initialized = true;
        }

        protected override async Task CaptureAttachment()
        {
            // If permissions are not granted, the method stops without changing anything.
            if (!await AttachmentHelper.CheckPermissions())
            {
                return;
            }

            using (var result = await CrossVisual.Current.GetMedia(true, true, false))
            {
                if (result == null)
                {
                    // A null result only deletes when the attachment has a database id above 0; an
                    // unsaved or absent attachment leaves everything as is.
                    if (CurrentAttachment != null && CurrentAttachment.Id > 0)
                    {
                        if (CurrentAttachment != null)
                        {
                            await CDB.DeleteModelAsync(CurrentAttachment);
                        }

                        Value = null;
                    }

                    return;
                }

                // On iOS 13 or later, the stream comes from the result's rotation method;
                // elsewhere, the file at result.Path is opened directly.
                var iOSVersionWithFixedRotation = DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version >= new Version(13, 0);

                var fi = new FileInfo(result.Path);
                // The stored copy keeps the captured file's name inside the attachment folder.
                var filePath = CrossFileStorage.Current.GetAttachmentFilePath(fi.Name);
                
                FileInfo temp;
                using (var ms = new MemoryStream())
                {
                    using (var s = iOSVersionWithFixedRotation ? result.GetStreamWithImageRotatedForExternalStorage() : fi.Open(FileMode.Open, FileAccess.ReadWrite))
                    {
                        await s.CopyToAsync(ms);
                        // The whole image is buffered in memory before saving. If the save returns
                        // null, UpdateAttachment receives a null name and the resize gets a null
                        // path.
                        temp = await CrossFileStorage.Current.SaveAsAttachmentAsync(ms.ToArray(), filePath, CrossGraphicTransformer.Current);
                        await UpdateAttachment(temp?.Name);
                    }
                }

                // Quality comes from the base class, and the longest side is capped by the app
                // setting.
                var settings = new TransformSettings
                {
                    IsJpeg = true,
                    Quality = Quality,
                    MaxDimension = SettingsAbstraction.Instance.MobileMaxImageHeightOrWidth
                };

                await CrossGraphicTransformer.Current.ResizeImageAsync(temp?.FullName, settings);

                // The captured source file is deleted once its copy is stored and resized.
                if (File.Exists(result.Path))
                {
                    File.Delete(result.Path);
                }
            }

            // Notifies bindings that ShowRequired may have changed now that the attachment is set.
            OnPropertyChanged(nameof(ShowRequired));
        }
    }
}
