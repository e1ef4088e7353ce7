/*
 * Backs a form cell whose integer value is the id of a Signature row, and manages that signature's
 * captured image file, signer name and email. The signature is loaded by id or passed in already
 * loaded. Its AttachmentId leads to an Attachment, whose FileName drives the displayed image and
 * the deletion of the previous file. Name and email edits wait out a short delay, then are written
 * with SQL updates and recorded as LocalChange rows, and a signature row is created first if none
 * exists. Commands capture, view and delete the signature, and the reset helpers clear fields
 * without firing their change handlers.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    /// <summary>
    /// The inherited int? Value holds the signature id; PerformValidation treats a null id as
    /// invalid, and OnIsEnabledChanged maps enabled state onto ViewState.
    /// </summary>
    public class EntitySignatureCellViewModel : EntityIntegerCellViewModel, IViewStateHandler
    {
        /// <summary>
        /// Copied onto every Signature created by CreateNewSignatureAsync; CreateNew passes 0, and
        /// the Signature-wrapping constructor leaves it at its default of 0.
        /// </summary>
        private readonly int _userDefinedFieldId;

        /// <summary>
        /// While false, OnSignatureChanged copies AttachmentId, which starts an attachment load,
        /// and the name and email handlers stop before writing anything. Once true, AttachmentId
        /// changes no longer load anything.
        /// </summary>
        public bool Initialized { get; set; }

        private Signature _signature;
        private int? _attachmentId;
        private Attachment _attachment;
        /// <summary>
        /// Set only in the FileName setter, just before the new name is stored, so
        /// OnFileNameChangedAsync can delete the file that is being replaced.
        /// </summary>
        private string _previousFileName;
        private string _fileName;
        private string _fullName;
        private string _email;
        /// <summary>
        /// Debounce window for FullName and Email writes; only a value still current after this
        /// many milliseconds is persisted.
        /// </summary>
        private int _filterInMs = 250;
        private ImageSource _thumbnailImageSource;
        private ImageSource _imageSource;
        private ICommand _ac;
        /// <summary>
        /// Reentry guard for ExecuteAttachmentAsync, so a second tap while capturing is ignored.
        /// </summary>
        private bool _executingSignatureCaputure;

        public EntitySignatureCellViewModel(int? signatureId, int userDefinedFieldId) :
            base(signatureId, CellProvider.Instance.CreateHandler<int?>(), DependencyManager.GetInfo<PropertyCellInfo<int?>>(x => x.CreateProperty<int?>()))
        {
            Info.AutoPatch = false;
            _userDefinedFieldId = userDefinedFieldId;
            // Fire-and-forget: the constructor returns before the row is read, so
            // CurrentSignature, FullName and Email stay empty and Initialized stays false until
            // InitializeSignatureAsync finishes.
            AsyncHelper.RunAsync(InitializeSignatureAsync, signatureId);
        }

        /// <summary>
        /// Wraps an already loaded signature; the signature row is not reloaded and Initialized is set to true.
        /// </summary>
        public EntitySignatureCellViewModel(Signature signature) :
            base(signature.Id, CellProvider.Instance.CreateHandler<int?>(), DependencyManager.GetInfo<PropertyCellInfo<int?>>(x => x.CreateProperty<int?>()))
        {
            // Fields are assigned directly, not through the properties, so the debounced handlers
            // that write FullName and Email back to the database do not run for values that came
            // from the database.
            _signature = signature;
            _attachment = signature.Attachment;
            _attachmentId = signature.AttachmentId;
            _fullName = signature.FullName;
            _email = signature.Email;
            // With no Attachment object but a known id, the attachment is loaded asynchronously.
            // Its setter then fills FileName through OnAttachmentChanged, because FileName is
            // still empty. Otherwise FileName is set now, which refreshes the image.
            if (_attachment == null && _attachmentId.HasValue)
                AsyncHelper.RunAsync(OnAttachmentIdChangedAsync, _attachmentId.Value);
            else
                FileName = _attachment?.FileName;
            // Set synchronously here, unlike the id constructor, so later AttachmentId changes
            // never start a load.
            Initialized = true;
        }

        /// <summary>
        /// Passed as the resize quality when a newly captured signature image is processed.
        /// </summary>
        public int Quality { get; set; }

        #region Constructor Functions

        private bool IsLoadingAttachment { get; set; }

        /// <summary>
        /// Example: "42" gives signature id 42, which is loaded asynchronously; "" or "abc" gives
        /// null, so no row is read and no attachment is loaded. The field id is always 0 here.
        /// </summary>
        public static EntitySignatureCellViewModel CreateNew(string value)
        {
            int result;
            int? signatureId = int.TryParse(value, out result) ? result : (int?) null;
            return new EntitySignatureCellViewModel(signatureId, 0);
        }

        #endregion

        public Signature CurrentSignature
        {
            get => _signature;
            set => SetProperty(ref _signature, value, OnSignatureChanged, null, nameof(CurrentSignature));
        }

        /// <summary>
        /// Clears the field and notifies without calling OnSignatureChanged, so Value is left
        /// alone; ImageCleanup sets Value to null itself.
        /// </summary>
        private void ResetCurrentSignatureValue()
        {
            _signature = null;
            OnPropertyChanged(nameof(CurrentSignature));
        }

        /// <summary>
        /// A null signature clears the cell value. Otherwise name and email are pushed through
        /// their setters, which queue the debounced handlers.
        /// </summary>
        private void OnSignatureChanged(Signature newValue)
        {
            if (newValue == null)
            {
                Value = null;
                return;
            }

            // AttachmentId is copied only before initialization, because OnAttachmentIdChanged
            // loads the attachment only while Initialized is false.
            if (!Initialized)
                AttachmentId = newValue.AttachmentId;

            Email = newValue.Email;
            FullName = newValue.FullName;
        }

        /// <summary>
        /// Name and email are written to the fields and then announced, bypassing the setters so
        /// they are not written back. A null id or a missing row leaves signature null, and that
        /// null is assigned to CurrentSignature.
        /// </summary>
        private async Task InitializeSignatureAsync(int? signatureId)
        {
            Signature signature = null;
            if (signatureId.HasValue)
            {
                signature = await DatabaseHelper.Instance.GetByIdAsync<Signature>(signatureId.Value);
                _fullName = signature?.FullName;
                _email = signature?.Email;
                OnPropertyChanged(nameof(FullName));
                OnPropertyChanged(nameof(Email));
            }

            // Assigned before Initialized becomes true, so OnSignatureChanged still copies
            // AttachmentId and the attachment load is triggered.
            CurrentSignature = signature;
            Initialized = true;
        }

        /// <summary>
        /// Creates and inserts a row tied to the current entity and field, carrying the name and
        /// email typed so far. The cell value then takes the Id the signature holds after the
        /// insert.
        /// </summary>
        private async Task CreateNewSignatureAsync()
        {
            Signature signature = DependencyManager.GetModel<Signature>(x => x.CreateNew<Signature>());
            signature.RecordId = EntityId;
            signature.UserDefinedFieldId = _userDefinedFieldId;
            signature.Email = Email;
            signature.FullName = FullName;
            await DM.CDB.InsertAsync(signature);
            Value = signature.Id;
            CurrentSignature = signature;
        }

        public int? AttachmentId
        {
            get => _attachmentId;
            set => SetProperty(ref _attachmentId, value, OnAttachmentIdChanged, null, nameof(AttachmentId));
        }

        /// <summary>
        /// Ignores null ids and any change made after initialization, so only the initial id set
        /// through OnSignatureChanged loads an attachment.
        /// </summary>
        private void OnAttachmentIdChanged(int? newValue)
        {
            if (Initialized || !newValue.HasValue)
                return;
            AsyncHelper.RunAsync(OnAttachmentIdChangedAsync, newValue.Value);
        }

        private async Task OnAttachmentIdChangedAsync(int attachmentId)
        {
            Attachment = await DatabaseHelper.Instance.GetByIdAsync<Attachment>(attachmentId);
        }

        public Attachment Attachment
        {
            get => _attachment;
            set => SetProperty(ref _attachment, value, OnAttachmentChanged, null, nameof(Attachment));
        }

        /// <summary>
        /// Awaitable counterpart of the Attachment setter: the file name update and image refresh
        /// finish before Attachment is announced. FileName is filled only when it is empty.
        /// </summary>
        private async Task SetAttachmentAsync(Attachment a)
        {
            _attachment = a;
            if (string.IsNullOrEmpty(FileName))
                await SetFileNameAsync(a?.FileName);
            OnPropertyChanged(nameof(Attachment));
        }

        /// <summary>
        /// Clears without running OnAttachmentChanged.
        /// </summary>
        private void ResetCurrentAttachmentValue()
        {
            _attachment = null;
            OnPropertyChanged(nameof(Attachment));
        }

        /// <summary>
        /// An existing FileName is kept; the attachment's name is used only when FileName is empty.
        /// </summary>
        private void OnAttachmentChanged(Attachment newValue)
        {
            if (string.IsNullOrEmpty(FileName))
                FileName = newValue?.FileName;
        }

        /// <summary>
        /// Links a captured file to the signature. With no file name and no signature, nothing is
        /// done. A signature is created first so an Id exists to link to.
        /// </summary>
        private async Task UpdateAttachment(string fileName)
        {
            if (fileName == null && CurrentSignature == null)
                return;

            if (CurrentSignature == null)
                await CreateNewSignatureAsync();

            // With no attachment yet, one is inserted and the Signature row's AttachmentId is set
            // by SQL, with a LocalChange tagged "SIGNATURE". An existing attachment is renamed and
            // updated in place instead.
            if (Attachment == null)
            {
                Attachment attachment = DependencyManager.GetModel<Attachment>(x => x.CreateNew<Attachment>());
                attachment.FileName = fileName;
                await DM.CDB.InsertAsync(attachment);
                LocalChange lc = new LocalChange(CurrentSignature, "AttachmentId")
                {
                    OldValue = CurrentSignature.AttachmentId?.ToString(),
                    NewValue = attachment.Id.ToString(),
                    ValueType = "SIGNATURE"
                };

                await DatabaseHelper.Instance.ExecuteAsync(
                    $"UPDATE {nameof(Signature)} SET {nameof(Signature.AttachmentId)} = {attachment.Id} WHERE {nameof(Signature.Id)} = {CurrentSignature.Id}");
                await DatabaseHelper.Instance.SaveLocalChange(lc);
                await SetAttachmentAsync(attachment);
            }
            else
            {
                Attachment.FileName = fileName;
                await DM.CDB.UpdateAsync(Attachment);
            }

            // Brings the in-memory signature in line with the row changed above; in the rename
            // branch the id stays the same.
            CurrentSignature.AttachmentId = Attachment.Id;
        }

        /// <summary>
        /// Records the outgoing name before storing the new one, so the change handler knows which
        /// file to delete.
        /// </summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                _previousFileName = _fileName;
                SetProperty(ref _fileName, value, OnFileNameChanged, null, nameof(FileName));
            }
        }

        /// <summary>
        /// Awaits the deletion and image refresh instead of scheduling them. _previousFileName is
        /// not updated here, so the file deleted is the one recorded by the last setter call.
        /// </summary>
        protected async Task SetFileNameAsync(string fileName)
        {
            _fileName = fileName;
            await OnFileNameChangedAsync(_fileName);
            OnPropertyChanged(nameof(FileName));
        }

        /// <summary>
        /// Clears without deleting any file or refreshing images; callers such as ImageCleanup
        /// refresh explicitly.
        /// </summary>
        private void ResetFileNameValue()
        {
            _fileName = null;
            OnPropertyChanged(nameof(FileName));
        }

        private void OnFileNameChanged(string newValue)
        {
            AsyncHelper.RunAsync(OnFileNameChangedAsync, newValue);
        }

        /// <summary>
        /// Example: FileName goes from "a.png" to "b.png": a.png is deleted from storage, then the
        /// image sources are rebuilt from b.png.
        /// </summary>
        private async Task OnFileNameChangedAsync(string newValue)
        {
            if (!string.IsNullOrWhiteSpace(_previousFileName))
                CrossFileStorage.Current.DeleteAttachmentOrThumbnail(_previousFileName);
            await UpdateImageSourceAsync();
        }

        /// <summary>
        /// Gives a new random name on each call, such as a GUID followed by ".png".
        /// </summary>
        public string GetDefaultFileName()
        {
            return $"{Guid.NewGuid()}.png";
        }

        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value, OnFullNameChanged, null, nameof(FullName));
        }

        private void ResetFullNameValue()
        {
            _fullName = null;
            OnPropertyChanged(nameof(FullName));
        }

        private void OnFullNameChanged(string newValue)
        {
            AsyncHelper.RunAsync(OnFullNameChangedAsync, newValue);
        }

        /// <summary>
        /// Debounce: typing "Jo" and then "Joe" within 250 ms starts two tasks. The "Jo" task
        /// wakes, finds _fullName is now "Joe", and returns, so only "Joe" is written.
        /// </summary>
        private async Task OnFullNameChangedAsync(string newValue)
        {
            await Task.Delay(_filterInMs);

            bool hasDelayChanged = false;
            lock (this)
            {
                hasDelayChanged = _fullName != newValue;
            }

            if (hasDelayChanged)
                return;

            // Clearing a name when no signature exists creates nothing. Any other value creates
            // the signature row on demand.
            if (newValue == null && CurrentSignature == null)
                return;

            if (CurrentSignature == null)
                await CreateNewSignatureAsync();

            // Before initialization the signature may have been created, but the name is not
            // written, which keeps values loaded from the database from being written back.
            if (!Initialized)
                return;

            // OldValue is read before the in-memory FullName is overwritten below; reversing that
            // order would log the new value as the old one.
            LocalChange lc = new LocalChange(CurrentSignature, "FullName")
            {
                OldValue = CurrentSignature.FullName,
                NewValue = newValue
            };
            // The name is passed as a query parameter, while the id is an integer placed into the
            // statement text.
            await DatabaseHelper.Instance.ExecuteAsync(
                $"UPDATE {nameof(Signature)} SET {nameof(Signature.FullName)} = ? WHERE {nameof(Signature.Id)} = {CurrentSignature.Id}", newValue);
            CurrentSignature.FullName = newValue;
            await DatabaseHelper.Instance.SaveLocalChange(lc);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value, OnEmailChanged, null, nameof(Email));
        }

        private void ResetEmailValue()
        {
            _email = null;
            OnPropertyChanged(nameof(Email));
        }

        private void OnEmailChanged(string newValue)
        {
            AsyncHelper.RunAsync(OnEmailChangedAsync, newValue);
        }

        /// <summary>
        /// Same debounce, on-demand creation and logging sequence as OnFullNameChangedAsync,
        /// applied to Email.
        /// </summary>
        private async Task OnEmailChangedAsync(string newValue)
        {
            await Task.Delay(_filterInMs);

            bool hasDelayChanged = false;
            lock (this)
            {
                hasDelayChanged = _email != newValue;
            }

            if (hasDelayChanged)
                return;

            if (newValue == null && CurrentSignature == null)
                return;

            if (CurrentSignature == null)
                await CreateNewSignatureAsync();

            if (!Initialized)
                return;

            // OldValue is captured before CurrentSignature.Email is replaced, for the same reason
            // as in the FullName handler.
            LocalChange lc = new LocalChange(CurrentSignature, "Email")
            {
                OldValue = CurrentSignature.Email,
                NewValue = newValue
            };
            await DatabaseHelper.Instance.ExecuteAsync(
                $"UPDATE {nameof(Signature)} SET {nameof(Signature.Email)} = ? WHERE {nameof(Signature.Id)} = {CurrentSignature.Id}", newValue);
            CurrentSignature.Email = newValue;
            await DatabaseHelper.Instance.SaveLocalChange(lc);
        }

        public ImageSource ThumbnailImageSource
        {
            get => _thumbnailImageSource;
            set => SetProperty(ref _thumbnailImageSource, value);
        }

        public ImageSource ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }

        /// <summary>
        /// Runs synchronously despite being async, because nothing inside is awaited. A name with
        /// no stored file shows the alert icon. UWP uses AltFileImageSource instead of
        /// ImageSource.FromFile.
        /// </summary>
        private async Task UpdateImageSourceAsync()
        {
            if (!string.IsNullOrWhiteSpace(FileName))
            {
                if (!CrossFileStorage.Current.AttachmentExists(FileName))
                {
                    ImageSource = ImagesHelper.Instance.AlertTabActive; //FileNotFoundIcon
                }
                else
                {
                    String attachmentPath = CrossFileStorage.Current.GetAttachmentFilePath(FileName);
                    ImageSource = Device.RuntimePlatform != Device.UWP
                        ? ImageSource.FromFile(attachmentPath)
                        : new AltFileImageSource { File = attachmentPath };
                }

                // The thumbnail falls back to the full image and is replaced only when a thumbnail
                // file exists for the same name.
                ThumbnailImageSource = ImageSource; //Default it to the attachment image

                if (CrossFileStorage.Current.ThumbnailExists(FileName))
                {
                    String thumbnailPath = CrossFileStorage.Current.GetThumbnailPath(FileName);
                    ThumbnailImageSource = Device.RuntimePlatform != Device.UWP
                        ? ImageSource.FromFile(thumbnailPath)
                        : new AltFileImageSource { File = thumbnailPath };
                }
            }
            else
            {
                // An empty or whitespace file name clears both images, which is how ImageCleanup
                // blanks the cell.
                ImageSource = null;
                ThumbnailImageSource = null;
            }
        }
        #region Attachment Command
        public ICommand AttachmentCommand => _ac ?? (_ac = new Command(ExecuteAttachment));

        public bool ExecutingSignatureCaputure
        {
            get => _executingSignatureCaputure;
            set => SetProperty(ref _executingSignatureCaputure, value);
        }

        /// <summary>
        /// Bridges the parameterless Command to the task method; exceptions are caught inside
        /// ExecuteAttachmentAsync.
        /// </summary>
        private async void ExecuteAttachment()
        {
            await ExecuteAttachmentAsync();
        }

        /// <summary>
        /// When a signature already exists, the user must confirm the overwrite, and the old file,
        /// link and attachment are cleared before a new capture. Every exception is swallowed, and
        /// the guard flag is always released in finally.
        /// </summary>
        protected async Task ExecuteAttachmentAsync()
        {
            if (ExecutingSignatureCaputure)
                return;
            ExecutingSignatureCaputure = true;

            try
            {
                bool shouldCapture = true;

                if (!string.IsNullOrWhiteSpace(FileName))
                {
                    shouldCapture = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileOverwrite,
                        LLR.Instance.MobileOverwriteSignature, LLR.Instance.Yes, LLR.Instance.No);

                    if (shouldCapture)
                        await ResetSignatureData();
                }

                if (shouldCapture)
                {
                    // "SignatureStarted" goes out before the capture UI opens; "SignatureActive"
                    // is sent from the completion callback.
                    MessagingCenter.Send(this, "SignatureStarted");
                    await CaptureSignature();
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                ExecutingSignatureCaputure = false;
            }
        }

        /// <summary>
        /// The callback receives the resulting file, or null when no signature was produced. A file
        /// is resized in place as PNG at Quality. Then a fire-and-forget log entry is made for the
        /// current tech and entity, and the file's short name is linked as the attachment.
        /// </summary>
        private async Task CaptureSignature()
        {
            await AttachmentHelper.CaptureSignature(
                async (finalFile) =>
                {
                    MessagingCenter.Send(this, "SignatureActive");

                    if (finalFile != null)
                    {
                        await  Pelravel.MobileServices.CrossGraphicTransformer.Current.ResizeImageAsync(finalFile.FullName,
                            new TransformSettings
                            {
                                IsJpeg = false,
                                Quality = Quality,
                                MaxDimension = 0
                            });

                        AsyncHelper.RunAsync(LocationHelper.Instance.LogCompletedSummarySignature, MobileApp.CurrentApp.CurrentTechId, EntityId);
                        await UpdateAttachment(finalFile.Name);
                    }
                    else
                    {
                        // With no file, the image is blanked and ImageCleanup clears the
                        // signature, attachment, name, email and cell value.
                        ImageSource = null;
                        await ImageCleanup();
                    }
                }, false);
        }
        /// <summary>
        /// Expects CurrentSignature to exist; it is called only when FileName is set. Outside UWP,
        /// the file at its full attachment path and the Attachment row are deleted. On every
        /// platform, the signature's AttachmentId is nulled in the database and in memory and the
        /// change is logged.
        /// </summary>
        private async Task ResetSignatureData()
        {
            if (Device.RuntimePlatform != Device.UWP)
            {
                string oldFilePath = Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(), FileName);
                CrossFileStorage.Current.DeleteAttachmentOrThumbnail(oldFilePath);
            }

            LocalChange lc = new LocalChange(CurrentSignature, "AttachmentId")
            {
                OldValue = CurrentSignature.AttachmentId?.ToString(),
                NewValue = null
            };
            await DatabaseHelper.Instance.ExecuteAsync(
                string.Format("UPDATE {0} SET {1} = NULL WHERE {2} = {3}", nameof(Signature),
                    nameof(Signature.AttachmentId), nameof(Signature.Id), CurrentSignature.Id));
            await DatabaseHelper.Instance.SaveLocalChange(lc);
            CurrentSignature.AttachmentId = null;

            if (Device.RuntimePlatform != Device.UWP)
                await DM.CDB.DeleteAsync(Attachment);

            // The reset helpers bypass the change handlers, so no second file deletion or image
            // refresh runs before the new capture sets the name.
            ResetCurrentAttachmentValue();
            ResetFileNameValue();
        }
        #endregion

        #region ViewAttachment Command
        private ICommand _vac;
        /// <summary>
        /// The command is created lazily once, like the other commands here.
        /// </summary>
        public ICommand ViewAttachmentCommand => _vac ?? (_vac = new Command(async () => await ViewAttachmentAsync()));

        /// <summary>
        /// Guards against pushing the page twice. It needs both an image and a file name; otherwise
        /// an alert is shown. SignaturePage is bound to this view model, and
        /// DismissAttachmentCommand pops it.
        /// </summary>
        private async Task ViewAttachmentAsync()
        {
            if (IsLoadingAttachment)
                return;

            IsLoadingAttachment = true;

            if (ImageSource == null || FileName == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoSignatureHeader,
                    LLR.Instance.MobileNoSignatureError, LLR.Instance.Ok);
                IsLoadingAttachment = false;
                return;
            }

            SignaturePage page = new SignaturePage {BindingContext = this};
            await FormsNavigator.Instance.PushModalAsync(page);
            IsLoadingAttachment = false;
        }
        #endregion

        #region DismissAttachment Command
        private ICommand _dac;
        public ICommand DismissAttachmentCommand => _dac ?? (_dac = new Command(async () => await DismissAttachmentAsync()));

        private async Task DismissAttachmentAsync()
        {
            await FormsNavigator.Instance.PopModalAsync();
        }
        #endregion

        #region Delete Command
        private ICommand _dc;
        public ICommand DeleteCommand => _dc ?? (_dc = new Command(async () => await ExecuteDeleteAsync()));

        /// <summary>
        /// Needs both a signature and a file name, then a confirmation. The image file is deleted
        /// on every platform, but the Attachment and Signature rows are deleted only outside UWP.
        /// ImageCleanup then nulls the cell value before "SignatureDeleted" is sent.
        /// </summary>
        protected async Task ExecuteDeleteAsync()
        {
            if (CurrentSignature == null || FileName == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoSignatureHeader,
                    LLR.Instance.MobileNoSignatureError, LLR.Instance.Ok);               
                return;
            }           

            bool shouldDelete = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Delete,
                LLR.Instance.MobileDeleteSignature, LLR.Instance.Yes, LLR.Instance.No);

            if (!shouldDelete)
                return;

            ImageSource = null;
            CrossFileStorage.Current.DeleteAttachmentOrThumbnail(FileName);
            if (Attachment != null && Device.RuntimePlatform != Device.UWP)
                await DM.CDB.DeleteModelAsync(Attachment);
            if (Device.RuntimePlatform != Device.UWP)
                await DM.CDB.DeleteModelAsync(CurrentSignature);

            await ImageCleanup();
            MessagingCenter.Send(this, "SignatureDeleted");
        }
        #endregion

        /// <summary>
        /// The reset helpers clear values without running handlers, so nothing is persisted or
        /// deleted here. The final refresh sees a null FileName and blanks both images.
        /// </summary>
        protected async Task ImageCleanup()
        {
            ResetCurrentSignatureValue();
            ResetCurrentAttachmentValue();
            ResetFileNameValue();
            ResetEmailValue();
            ResetFullNameValue();

            Value = null;
            await UpdateImageSourceAsync();
        }

        #region IViewStateHandler implementation
        /// <summary>
        /// Enabled maps to "Normal" and disabled to "Locked"; ViewState is assigned only when it
        /// actually changes.
        /// </summary>
        protected override void OnIsEnabledChanged(bool newValue)
        {
            base.OnIsEnabledChanged(newValue);
            var state = newValue ? this.PhoneNormalDefault : this.PhoneNormalAlt;
            if (state != this.ViewState)
                this.ViewState = state;
        }

        private string _viewState;
        public string ViewState
        {
            get => _viewState;
            set => SetProperty(ref _viewState, value);
        }

        /// <summary>
        /// State names that derived cells may override; only the two phone-normal names are used
        /// within this class.
        /// </summary>
        public virtual string PhoneNormalDefault => "Normal";
        public virtual string PhoneNormalAlt => "Locked";
        public virtual string SelectedState => "Selected";
        public virtual string PhoneWideDefault => "PhoneWideDefault";
        public virtual string PhoneWideAlt => "PhoneWideAlt";
        public virtual string PhoneTallDefault => "PhoneTallDefault";
        public virtual string PhoneTallAlt => "PhoneTallAlt";
        public virtual string PhoneLargeDefault => "PhoneLargeDefault";
        public virtual string PhoneLargeSecondary => "PhoneLargeSecondary";
        public virtual string TabletNormalDefault => "TabletNormalDefault";
        public virtual string TabletNormalAlt => "TabletNormalAlt";
        public virtual string TabletWideDefault => "TabletWideDefault";
        public virtual string TabletWideAlt => "TabletWideAlt";
        public virtual string TabletTallDefault => "TabletTallDefault";
        public virtual string TabletTallAlt => "TabletTallAlt";
        public virtual string TabletLargeDefault => "TabletLargeDefault";
        public virtual string TabletLargeSecondary => "TabletLargeSecondary";

        public virtual string LoadingState => "Loading";

        /// <summary>
        /// No transition logic: the next state is always the current ViewState.
        /// </summary>
        public string GetNextState()
        {
            return ViewState;
        }

        #endregion

        /// <summary>
        /// A change is valid only when the new signature id has a value; clearing the id fails
        /// validation.
        /// </summary>
        protected override bool PerformValidation(int? oldValue, int? newValue)
        {
            return newValue.HasValue;
        }
       }
}
