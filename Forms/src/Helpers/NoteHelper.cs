/*
 * Adds and opens order notes for the current order, and joins lookup data from a shared repository
 * onto loaded notes. AddOrderNoteAsync runs two checks, asks the user for a text, photo or sketch
 * note, builds an OrderNote through NewOrderNote, stores it with DM.CDB and pushes its view model.
 * Photo and sketch notes first get a file name from CaptureImage or SketchImage and an Attachment
 * row. The repository is one static instance, created the first time Instance is read, and it is
 * handed to every OrderNoteViewModel this class opens. LoadNotes and LoadCallNotes read its
 * collections after Initialize has filled them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.Database;
using Common.Database.Repositories;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.ViewModels;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;

namespace Forms.Helpers
{
    public class NoteHelper
    {
        /// <summary>
        /// Stays null until the private constructor runs, so Repository returns null until Instance
        /// has been read once.
        /// </summary>
        private static IOrderNoteListRepository _repository = null;

        /// <summary>
        /// These localized labels are read once, when the type loads. They serve as the action
        /// sheet choices, as the values the chosen label is compared with, and as the stored
        /// AttachmentType.
        /// </summary>
        private static string TextNote = LLR.Instance.MobileTextNote;
        private static string PhotoNote = LLR.Instance.MobilePhotoNote;
        private static string SketchNote = LLR.Instance.MobileSketchNote;

        private static NoteHelper _instance;
        private NoteHelper()
        {
            _repository = _repository ?? new OrderNoteListRepository();
        }

        public static NoteHelper Instance => _instance ?? (_instance = new NoteHelper());

        public static IOrderNoteListRepository Repository => _repository;

        /// <summary>
        /// Call this before LoadNotes or LoadCallNotes so the repository collections hold data for
        /// orderId.
        /// </summary>
        public Task InitializeRepository(int orderId)
        {
            return _repository.Initialize(orderId);
        }

        public async Task AddOrderNoteAsync(CancellationToken token = default)
        {
            // Counts non-deleted note types whose IsRichText is 0 or null. If there are none, the
            // user is warned and nothing is added.
            if (await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM NoteType WHERE IsDeleted = 0 AND IFNULL(IsRichText, 0) = 0").ConfigureAwait(true) < 1)
            {
                await FormsDialoger.Instance.DisplayAlert(Common.Helpers.LLR.Instance.Warning, Common.Helpers.LLR.Instance.MobileNoNoteTypeToAddOrderNote, LLR.Instance.Dismiss).ConfigureAwait(true);
                return;
            }

            // The current tech must map to an Employee whose UserId equals the tech's EmployeeId;
            // otherwise the add is refused with a warning.
            var techId = MobileApp.CurrentApp.CurrentTechId;
            var tech = await DM.CDB.FindAsync<ServiceTech>(techId).ConfigureAwait(true);
            if (await DM.CDB.FindAsync<Employee>(x => tech.EmployeeId == x.UserId).ConfigureAwait(true) == null)
            {
                await FormsDialoger.Instance.DisplayAlert(Common.Helpers.LLR.Instance.Warning, Common.Helpers.LLR.Instance.MobileUnableToAddOrderNote, LLR.Instance.Dismiss).ConfigureAwait(true);
                return;
            }

            var noteTypes = new List<string> { TextNote, PhotoNote, SketchNote };
            // Cancelling gives a null or empty result, which skips every branch but still reloads
            // the repository below.
            var noteType = await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.MobileAddNote, LLR.Instance.Cancel, null, noteTypes.ToArray()).ConfigureAwait(true);
            if (!string.IsNullOrEmpty(noteType))
            {
                if (noteType.Equals(TextNote))
                {
                    await AddNonAttachmentNoteAsync().ConfigureAwait(true);
                }
                else if (noteType.Equals(PhotoNote))
                {
                    await AddAttachmentNoteAsync(PhotoNote).ConfigureAwait(true);
                }
                else if (noteType.Equals(SketchNote))
                {
                    await AddAttachmentNoteAsync(SketchNote).ConfigureAwait(true);
                }
            }

            // Reloads the repository for the cached order so that lists built from it include the
            // note just added.
            await InitializeRepository(ViewModelCache.Instance.OrderId);
        }

        private static async Task AddNonAttachmentNoteAsync()
        {
            // NewOrderNote has already alerted the user when it returns null, so this method just
            // stops.
            var model = await NewOrderNote().ConfigureAwait(true);
            if (model == null) { return; }

            await DM.CDB.InsertAsync(model).ConfigureAwait(true);
            await Instance.OpenOrderNoteViewModelAsync(model.Id);
        }

        /// <summary>
        /// Any type other than PhotoNote takes the sketch path.
        /// </summary>
        private static async Task AddAttachmentNoteAsync(string type)
        {
            string capturedImageName;
            if (type == PhotoNote)
            {
                capturedImageName = await CaptureImage();
            }
            else
            {
                capturedImageName = await SketchImage();
            }

            // Null means permission was refused, capture was cancelled or the sketch callback
            // never ran, and nothing is stored.
            if (capturedImageName == null) { return; }

            // The attachment is built before the note so its Id can go into
            // orderNote.AttachmentId. If NewOrderNote then returns null, the attachment is dropped
            // without being saved.
            var attachment = DependencyManager.GetModel<Attachment>(x => x.CreateNew<Attachment>());
            attachment.FileName = capturedImageName;
            attachment.AttachmentType = type;

            var orderNote = await NewOrderNote().ConfigureAwait(true);
            if (orderNote == null)
            {
                return;
            }
            orderNote.AttachmentId = attachment.Id;

            await DM.CDB.InsertAllAsync(new ModelEntity[] { attachment, orderNote }, true).ConfigureAwait(true);
            await Instance.OpenOrderNoteViewModelAsync(orderNote.Id);

            // Only photos are sent here, and only when online. The send runs on a thread-pool task
            // and is awaited, so this method finishes after the send does.
            if (ConnectivityHelper.Instance.IsOnline && type == PhotoNote)
            {
                await Task.Run(() => { return AttachmentNewEntitySendingComponent.SendOrderNoteAttachment(attachment, orderNote); });
            }
        }

        private static async Task<OrderNote> NewOrderNote()
        {
            // Returns null after alerting the user when data required for an add is missing.
            if (await MissingDataHelper.IsOrderNoteMissingDataForAdd())
            {
                await FormsDialoger.Instance.AlertMissingDataOnAdd();
                return null;
            }

            var model = DependencyManager.GetModel<OrderNote>(x => x.CreateNew<OrderNote>());
            // A new note takes the cached order id and a UTC creation time.
            model.OrderId = ViewModelCache.Instance.OrderId;
            model.MobileCreatedDateTime = DateTime.UtcNow;

            // The default note type from settings is applied only when it resolves to a type whose
            // IsRichText is false. Otherwise NoteTypeId is left as CreateNew set it.
            var defaultOrderNoteTypeId = SettingsAbstraction.Instance.MobileOrderNoteTypeDefault;
            if (!string.IsNullOrWhiteSpace(defaultOrderNoteTypeId))
            {
                var noteType = await MissingDataHelper.CheckDefaultOrderNoteIdMissingDataForAdd(defaultOrderNoteTypeId);
                if (noteType != null && noteType.IsRichText == false)
                {
                    model.NoteTypeId = noteType.Id;
                }
            }

            return model;
        }

        private static async Task<string> SketchImage()
        {
            string retval = null;
            // The callback records the final file's Name. If CaptureSketch finishes without
            // calling it, retval stays null.
            await AttachmentHelper.CaptureSketch(finalFile =>
            {
                retval = finalFile.Name;
                return Task.FromResult(true);
            }, true, false);

            return retval;
        }

        private static async Task<string> CaptureImage()
        {
            if (!await AttachmentHelper.CheckPermissions())
            {
                return null;
            }

            FileInfo newFile = null;

            using (var mediaFile = await CrossVisual.Current.GetMedia(true, true))
            {
                if (mediaFile == null)
                {
                    return null;
                }

                // On iOS 13 or later, the file is overwritten in place with the stream from
                // GetStreamWithImageRotatedForExternalStorage, so resizing works on that rewritten
                // image.
                if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version >= new Version(13, 0))
                {
                    var fileInfo = new FileInfo(mediaFile.Path);

                    using (var writeStream = fileInfo.OpenWrite())
                    {
                        using (var stream = mediaFile.GetStreamWithImageRotatedForExternalStorage())
                        {
                            stream.CopyTo(writeStream);
                            stream.Close();
                        }

                        writeStream.Close();
                    }
                }

                // The image is resized in place as JPEG, using the quality and largest-dimension
                // limits from settings.
                var transformSettings = new TransformSettings
                {
                    IsJpeg = true,
                    Quality = SettingsAbstraction.Instance.MobileImageQuality,
                    MaxDimension = SettingsAbstraction.Instance.MobileMaxImageHeightOrWidth
                };

                await CrossGraphicTransformer.Current.ResizeImageAsync(mediaFile.Path, transformSettings);

                // After SaveAttachment, the capture at mediaFile.Path is deleted if it still
                // exists. The result is the saved FileInfo's Name, or null when nothing came back.
                newFile = await CrossFileStorage.Current.SaveAttachment(mediaFile.Path, CrossGraphicTransformer.Current);

                if (File.Exists(mediaFile.Path))
                {
                    File.Delete(mediaFile.Path);
                }
            }

            return newFile?.Name;
        }

        public async Task OpenOrderNoteViewModelAsync(int id)
        {
            // Without View rights on OrderNote, a just-added note is still saved but no page
            // opens.
            if (PermissionManager.Instance.HasRight<OrderNote>(RightAction.View))
            {
                var ovm = new OrderNoteViewModel(id, _repository);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(ovm));
            }
        }

        public async Task OpenCallNoteViewModelAsync(int id)
        {
            // Call notes open without a rights check, and their view model must finish Initialize
            // before its page is created.
            var cnvm = new CallNoteViewModel(id);
            await cnvm.Initialize();
            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(cnvm));
        }

        /// <summary>
        /// Joins lookups onto each repository order note by id. NoteType and Attachment are set
        /// when their nullable ids are present and found in the dictionaries, and CreatedUser comes
        /// from employees. Any unmatched id gives null. The notes are changed in place and the same
        /// list is returned.
        /// </summary>
        public async Task<List<OrderNote>> LoadNotes()
        {
            var notes = _repository.OrderNotes;
            var types = _repository.NoteTypes;
            var employees = _repository.Employees;
            var attachments = _repository.Attachments;

            foreach (var n in notes)
            {
                n.NoteType = n.NoteTypeId != null && types.ContainsKey(n.NoteTypeId.Value) ? types[n.NoteTypeId.Value] : null;
                n.Attachment = n.AttachmentId != null && attachments.ContainsKey(n.AttachmentId.Value) ? attachments[n.AttachmentId.Value] : null;
                n.CreatedUser = employees.ContainsKey(n.CreatedUserId) ? employees[n.CreatedUserId] : null;
            }

            return notes;
        }

        /// <summary>
        /// Applies the same joins as LoadNotes to the repository's CallNotes, changing them in
        /// place.
        /// </summary>
        public async Task<List<CallNote>> LoadCallNotes()
        {
            var notes = _repository.CallNotes;
            var types = _repository.NoteTypes;
            var employees = _repository.Employees;
            var attachments = _repository.Attachments;

            foreach (var n in notes)
            {
                n.NoteType = n.NoteTypeId != null && types.ContainsKey(n.NoteTypeId.Value) ? types[n.NoteTypeId.Value] : null;
                n.Attachment = n.AttachmentId != null && attachments.ContainsKey(n.AttachmentId.Value) ? attachments[n.AttachmentId.Value] : null;
                n.CreatedUser = employees.ContainsKey(n.CreatedUserId) ? employees[n.CreatedUserId] : null;
            }

            return notes;
        }
    }
}
