/*
 * Abstract base for a note's detail list that manages the single attachment shown on the page:
 * loading it, deciding whether it is an image that can be annotated, building its image cell, and
 * running the annotate and revert workflows. A subclass calls LoadAttachment, which sets the image
 * and annotation flags, assigns CurrentAttachment (whose setter refreshes the button text and
 * records an OrderNote timestamp change) and then resolves AttachmentSource; GetImageCell reads
 * all of that state. Annotating hands UpdateNoteAttachment to AttachmentHelper as a callback,
 * which either creates a derived attachment linked to the original through BaseAttachmentId or
 * renames the existing derived one. Reverting deletes the derived attachment and points the note
 * back at the original through the subclass's SetAttachmentIdForNote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Common.Helpers.DependencyManager;
using Pelravel.MobileServices;

namespace Forms.ViewModels {
    public abstract class NoteViewModel : ListViewModel<ICellViewModel> {

        /// <summary>
        /// Used as the LocalChange EntityId, in the direct OrderNote update and to fetch the
        /// OrderNote before sending an attachment.
        /// </summary>
        protected int NoteId;

        /// <summary>
        /// The list is built from a collection page info with no ordering header, and search is
        /// turned off.
        /// </summary>
        public NoteViewModel(int id)
            : base(GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>(null)), null) {
            DisplayOrderHeader = false;
            NoteId = id;
            SearchEnabled = false;
        }

        public Employee CurrentEmployee { get; set; }

        #region Image & Annotation Properties

        private Attachment _attachment;
        public Attachment CurrentAttachment {
            get => _attachment;
            set => SetProperty(ref _attachment, value, newValue => OnAttachmentChanged(newValue));
        }

        /// <summary>
        /// Every assignment reaches here, including null, so LoadAttachment also records an
        /// order-note timestamp change.
        /// </summary>
        private void OnAttachmentChanged(Attachment newValue) {
            if (newValue != null) {
                HasAttachment = true;
                AttachmentButtonText = LLR.Instance.MobileAttachment
                    + ": " + newValue.FileName;
            } else {
                HasAttachment = false;
                AttachmentButtonText = string.Empty;
            }
            UpdateLastUpdatedDateTime();
        }

        private string SaveEntityQueryTemplate {
            get {
                // The doubled braces leave a literal {0} for string.Format, and the ? is bound to
                // DateTime.UtcNow; with NoteId 42 the query ends in "WHERE Id = 42".
                return $"UPDATE OrderNote SET MobileLastUpdatedDateTime = ? WHERE Id = {{0}}";
            }
        }

        /// <summary>
        /// Records the timestamp as a LocalChange for syncing and also writes it straight to the
        /// OrderNote row. A call note has no such field, so nothing is written for it.
        /// </summary>
        private void UpdateLastUpdatedDateTime() {
            if (this is CallNoteViewModel) {
                return;
            }
            var entityType = "OrderNote";
            var entityField = "MobileLastUpdatedDateTime";
            // The LocalChange holds the time as a formatted string for syncing, while the direct
            // row update binds it as a DateTime parameter.
            var change = new LocalChange {
                EntityId = NoteId,
                EntityType = entityType,
                EntityField = entityField,
                ValueType = EntityHelpers.GetValueType(entityType, entityField),
                NewValue = DateTime.UtcNow.GetRENTADEXUpdateFormatString()
            };
            DM.CDB.InsertAsync(change);

            string q = string.Format(SaveEntityQueryTemplate, NoteId);
            DM.CDB.ExecuteAsync(q, DateTime.UtcNow);
        }

        /// <summary>
        /// Starts as the bare label, becomes "label: filename" once an attachment is set, and
        /// becomes empty when it is cleared.
        /// </summary>
        private string _attachmentButtonText = LLR.Instance.MobileAttachment;
        public string AttachmentButtonText {
            get => _attachmentButtonText;
            set => SetProperty(ref _attachmentButtonText, value);
        }

        private string _fileExtension = string.Empty;
        private bool _isImageAttachment = true;

        /// <summary>
        /// Entries are lowercase because the extension is lowered before the lookup.
        /// </summary>
        private static readonly List<string> _imageExtensions =
            new List<string> { ".jpg", ".jpeg", ".jpe", ".bmp", ".gif", ".png" };

        public bool ShouldEnableAnnotationFunctionality { get; protected set; } = true;
        /// <summary>
        /// Passed to the annotation editor as the image quality.
        /// </summary>
        public int Quality { get; set; } = SettingsAbstraction.Instance?.MobileImageQuality ?? 80; // default to 80 if null

        private ICommand _attachmentCommand;
        public ICommand AttachmentCommand {
            // Created lazily on first access, and the same instance is returned afterwards.
            get => _attachmentCommand ??
                (_attachmentCommand = new AsyncRelayCommand(ExecuteAttachmentCommand));
        }

        /// <summary>
        /// Opens the attachment in the native viewer by file name, so CurrentAttachment must
        /// already be set.
        /// </summary>
        public async Task ExecuteAttachmentCommand(CancellationToken token = default) {
            await AttachmentHelper.DisplayNativeAttachment(CurrentAttachment.FileName);
        }

        private bool _hasAttachment;
        public bool HasAttachment {
            get => _hasAttachment;
            set => SetProperty(ref _hasAttachment, value);
        }

        private string _attachmentSource;
        public string AttachmentSource {
            get => _attachmentSource;
            set => SetProperty(ref _attachmentSource, value);
        }

        /// <summary>
        /// There are three outcomes: a blank name or non-image gives null so no image is shown, a
        /// file that is not stored gives the alert icon, and a stored file gives its local path.
        /// _isImageAttachment starts as true until LoadAttachment sets it.
        /// </summary>
        protected async Task UpdateImageSource(string filename) {
            if (!string.IsNullOrWhiteSpace(filename) && _isImageAttachment) {
                if (!CrossFileStorage.Current.AttachmentExists(filename)) {
                    AttachmentSource = ImagesHelper.Instance.AlertTabActive;
                } else {
                    AttachmentSource = CrossFileStorage.Current.GetAttachmentFilePath(filename);
                }
            } else {
                AttachmentSource = null;
            }
        }

        /// <summary>
        /// Renames the current attachment record in place and returns its id unchanged.
        /// </summary>
        private async Task<int> UpdateAttachment(string fileName) {
            CurrentAttachment.FileName = fileName;
            await DM.CDB.UpdateAsync(CurrentAttachment);
            return CurrentAttachment.Id;
        }

        protected async Task LoadAttachment(Attachment attachment) {
            if (attachment == null) {
                return;
            }
            // Only the extension decides whether the attachment counts as an image, and the list
            // match ignores case, so "photo.JPG" is treated as one.
            _fileExtension = Path.GetExtension(attachment.FileName)?.ToLowerInvariant();
            _isImageAttachment = _imageExtensions.Contains(_fileExtension);
            string type = string.Empty;

            // Picks the entity whose Add right is checked below; any other subclass checks with an
            // empty type string.
            if (this is OrderNoteViewModel) {
                type = "OrderNote";
            } else if (this is CallNoteViewModel) {
                type = "CallNote";
            }

            // Annotation needs an image extension, the Add right on the note type, and an
            // attachment type other than the sketch-note type.
            ShouldEnableAnnotationFunctionality = _isImageAttachment
                && PermissionManager.Instance.HasRight(
                        Common.Helpers.RightAction.Add, type,
                        Common.Helpers.RightState.Any | Common.Helpers.RightState.Any
                    )
                && attachment.AttachmentType != LLR.Instance.MobileSketchNote;
            // Both flags are set before CurrentAttachment and the image source, so GetImageCell
            // sees values that match the loaded attachment.
            HasBaseImage = attachment.BaseAttachmentId.HasValue;
            CurrentAttachment = attachment;
            await UpdateImageSource(CurrentAttachment.FileName);
        }

        /// <summary>
        /// Without annotation the cell only shows the image and opens it. Otherwise annotating is
        /// offered only for an original attachment (no base) and reverting only for a derived one.
        /// </summary>
        protected EntityImageCellViewModel GetImageCell() {
            if (!ShouldEnableAnnotationFunctionality) {
                return CellProvider.Instance.GetImage(null, AttachmentSource, AttachmentButtonText, AttachmentCommand);
            }

            return CellProvider.Instance.GetImage(
                null,
                AttachmentSource,
                AttachmentButtonText,
                AttachmentCommand,
                HasAttachment && !HasBaseImage,
                HasBaseImage,
                AnnotateCommand,
                RevertCommand);
        }

        private bool _hasBaseImage;
        public bool HasBaseImage {
            get => _hasBaseImage;
            set => SetProperty(ref _hasBaseImage, value);
        }

        /// <summary>
        /// A random GUID name with a .png extension, for example "3f2c….png".
        /// </summary>
        public string GetDefaultFileName() {
            return $"{Guid.NewGuid()}.png";
        }

        private ICommand _annotateCommand;
        public ICommand AnnotateCommand =>
            _annotateCommand ?? (_annotateCommand = new AsyncRelayCommand(
                ExecuteAnnotateAsync));

        /// <summary>
        /// The editor runs only when there is an image source. Afterwards, if the attachment has a
        /// negative id and the device is online, the attachment is sent with its OrderNote on a
        /// background task; a null attachment makes the comparison false.
        /// </summary>
        protected virtual async Task ExecuteAnnotateAsync(CancellationToken token = default) {
            if (AttachmentSource != null) {
                await AttachmentHelper.ExecuteAnnotate(CurrentAttachment.FileName, Quality, UpdateNoteAttachment, token);
            }
            if (CurrentAttachment?.Id < 0 && ConnectivityHelper.Instance.IsOnline) {
                var orderNote = await DM.CDB.GetByIdAsync<OrderNote>(NoteId);
                await Task.Run(() => { return AttachmentNewEntitySendingComponent.SendOrderNoteAttachment(CurrentAttachment, orderNote); });
            }
        }

        /// <summary>
        /// Callback from the editor with the annotated file name. For an original, a new attachment
        /// is created with the original's id (passed through TranslateId) as its base, inserted,
        /// set on the note and reloaded, which turns HasBaseImage on. An already derived attachment
        /// is simply renamed and its image source refreshed.
        /// </summary>
        private async Task UpdateNoteAttachment(string fileName) {
            var annotatedAttachment = CurrentAttachment;
            if (!annotatedAttachment.BaseAttachmentId.HasValue) {
                annotatedAttachment = GetModel<Attachment>(x => x.CreateNew<Attachment>());
                CurrentAttachment.Id = await DM.CDB.TranslateId("Attachment", CurrentAttachment.Id);
                annotatedAttachment.BaseAttachmentId = CurrentAttachment.Id;
                annotatedAttachment.FileName = fileName;
                annotatedAttachment.AttachmentType = CurrentAttachment.AttachmentType;
                await DM.CDB.InsertAsync(annotatedAttachment);
                await SetAttachmentIdForNote(annotatedAttachment.Id, false);
                await LoadAttachment(annotatedAttachment);
            } else {
                await UpdateAttachment(fileName);
                await UpdateImageSource(fileName);
            }
        }
        /// <summary>
        /// Subclasses point their note at the given attachment; isRevert is true only from the
        /// revert path.
        /// </summary>
        protected abstract Task SetAttachmentIdForNote(int attachmentId, bool isRevert);

        protected abstract Task CreateLocalChangeForAttachmentId(int newAttachmentId);

        private ICommand _rc = null;
        public ICommand RevertCommand => _rc ??
            (_rc = new AsyncRelayCommand(RevertAnnotatedImage));

        /// <summary>
        /// AttachmentHelper drives the revert and invokes RevertNoteAttachment as its callback.
        /// </summary>
        private async Task RevertAnnotatedImage(CancellationToken token = default) {
            await AttachmentHelper.RevertAnnotatedImage(RevertNoteAttachment);
        }

        /// <summary>
        /// Nothing happens if the original cannot be found. On platforms other than UWP the derived
        /// file and record are deleted, and on UWP they are left in place. The note is then pointed
        /// back at the original.
        /// </summary>
        private async Task RevertNoteAttachment() {
            CurrentAttachment.BaseAttachmentId = await DM.CDB
                .TranslateId("Attachment", CurrentAttachment.BaseAttachmentId.GetValueOrDefault());
            var originalAttachment = await DM.CDB.FindAsync<Attachment>(CurrentAttachment.BaseAttachmentId);
            if (originalAttachment != null) {
                if (Device.RuntimePlatform != Device.UWP) {
                    CrossFileStorage.Current.DeleteAttachmentOrThumbnail(CurrentAttachment.FileName);
                    await DM.CDB.DeleteAsync(CurrentAttachment);
                }
                await SetAttachmentIdForNote(originalAttachment.Id, true);
                if (CurrentAttachment.Id > 0) {
                    // Removes pending AttachmentId changes that name the derived attachment; with
                    // derived id 57 this deletes OrderNote or CallNote rows whose NewValue is
                    // '57'.
                    await DM.CDB.ExecuteAsync($"DELETE FROM {nameof(LocalChange)} WHERE {nameof(LocalChange.NewValue)} = '{CurrentAttachment.Id}' AND ({nameof(LocalChange.EntityType)} = '{nameof(OrderNote)}' OR {nameof(LocalChange.EntityType)} = '{nameof(CallNote)}') AND {nameof(LocalChange.EntityField)} = '{nameof(OrderNote.AttachmentId)}'");
                }
                // Reloading the original resets the annotation flags and the image source before
                // the list itself is reloaded.
                await LoadAttachment(originalAttachment);
                await Reload();
            }
        }

        #endregion
    }
}
