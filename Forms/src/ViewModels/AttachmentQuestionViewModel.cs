/*
 * Backs a question whose answer is a single attachment, usually an image, linking it to the
 * current question result (CurrentIQR) and keeping the local database, the local-change log and,
 * when online, the server in step. The capture, overwrite, delete, annotate and revert commands
 * each edit CurrentAttachment and the result's AttachmentId. They then call UpdateImageSource to
 * rebuild the full and thumbnail image sources and HasImage, which drive the button visibility
 * properties. Description edits are debounced through a shared CancellationTokenSource, then
 * written with SQL and logged as a LocalChange. Subclasses supply Entity, used in dialog text, and
 * CaptureAttachment, whose result is read from CurrentAttachment for the upload that follows.
 */
using Common;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Views;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public abstract class AttachmentQuestionViewModel : InspectionQuestionResultViewModel
	{
		private bool _isExecutingAttachmentAsync;
		private Attachment _attachment;
		private string _descriptionLabel;
		private string _description;
		private const string defaultDescriptionString = "default";
		private bool _hasImage;
		private bool _hasBaseImage;
		private ImageSource _thumbnailImageSource;
		private ImageSource _imageSource;
		/// <summary>
		/// Milliseconds a non-empty description must stay unchanged before it is saved; each new
		/// non-empty edit restarts the wait.
		/// </summary>
		protected int TextChangeDelay { get; set; } = 1000;
		/// <summary>
		/// Gets the language code unqiue identifier for the entity (e.g. 'Deficiency')
		/// </summary>
		protected abstract string Entity { get; }
		/// <summary>
		/// Called by ExecuteAttachmentAsync only after any existing attachment was cleared or when
		/// none existed; the upload that follows reads CurrentAttachment.
		/// </summary>
		protected abstract Task CaptureAttachment();
		public int Quality { get; set; }
        public float MobileMaxImageHeightOrWidth { get; set; }
        /// <summary>
        /// Guards ViewAttachmentAsync so repeated taps push only one attachment page while a push
        /// is in progress.
        /// </summary>
        bool IsLoadingAttachment {
            get; set; }

        protected AttachmentQuestionViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, Attachment attachment, IAppSettings appSettings)
			: base(question, questionResult, questionType, appSettings)
		{
            // Must exist before any description edit arrives, because OnDescriptionChanging
            // cancels and replaces this source on each non-empty change.
            TokenSource = new CancellationTokenSource();
            Quality = SettingsAbstraction.Instance.MobileImageQuality;
            MobileMaxImageHeightOrWidth = SettingsAbstraction.Instance.MobileMaxImageHeightOrWidth;
            CurrentAttachment = attachment;
			DescriptionLabel = LLR.Instance.MobileEnterDescription;
			// Set from the file name alone; UpdateImageSource later sets it to false if the file
			// is absent from local storage.
			HasImage = !string.IsNullOrWhiteSpace(CurrentAttachment?.FileName);
			// Image loading is not awaited, so ImageSource and ThumbnailImageSource may still be
			// null just after construction.
			AsyncHelper.RunAsync(UpdateImageSource);
		}
        //we need this to control for images that aren't "player-able", we don't want users starting them more than once
        public bool IsExecutingAttachmentAsync
        {
            get { return _isExecutingAttachmentAsync; }
            set { SetProperty(ref _isExecutingAttachmentAsync, value); }
        }
        public Attachment CurrentAttachment
        {
            get { return _attachment; }
            set { SetProperty(ref _attachment, value, OnAttachmentChanged); }
        }
        /// <summary>
        /// Keeps the result record pointing at the new attachment and reloads the description
        /// backing field directly, so swapping attachments triggers no debounced save. A null
        /// attachment clears AttachmentId and HasBaseImage.
        /// </summary>
        private void OnAttachmentChanged(Attachment newValue)
        {
            HasBaseImage = newValue?.BaseAttachmentId != null;
            _description = newValue?.Description;
            CurrentIQR.Attachment = newValue;
            CurrentIQR.AttachmentId = newValue?.Id;
        }
        /// <summary>
        /// Clears the field without running OnAttachmentChanged, so CurrentIQR keeps whatever
        /// AttachmentId it had; ResetAttachmentData clears that itself.
        /// </summary>
        protected void ResetCurrentAttachmentValue()
        {
            _attachment = null;
            OnPropertyChanged(nameof(CurrentAttachment));
        }
        public string DescriptionLabel
        {
            get { return _descriptionLabel; }
            set { SetProperty(ref _descriptionLabel, value); }
        }
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, OnDescriptionChanging, DescriptionShouldChange); }
        }
        /// <summary>
        /// Records the text being replaced so the saved LocalChange can carry it as OldValue; never
        /// vetoes the change.
        /// </summary>
        bool DescriptionShouldChange(string oldValue, string newValue)
        {
            _oldValue = oldValue;
	        return true;
        }

        protected CancellationTokenSource TokenSource { get; set; }

        /// <summary>
        /// Cancelling the old token stops a pending delayed save; the fresh source is what the next
        /// delay waits on.
        /// </summary>
        protected virtual void CancelAndResetToken()
        {
	        TokenSource.Cancel();
	        TokenSource = new CancellationTokenSource();
        }
        /// <summary>
        /// Debounce: typing "a" then "ab" within TextChangeDelay cancels the first delay, so only
        /// "ab" reaches the database. An empty or null value is saved immediately without any wait.
        /// </summary>
        private void OnDescriptionChanging(string newValue)
        {
	        //only wait to update if they actually entered a longer string
	        if (!string.IsNullOrEmpty(newValue))
	        {
                CancelAndResetToken();

                // OnlyOnRanToCompletion keeps a cancelled delay from running the save; the
                // returned task is not awaited.
                Task.Delay(TextChangeDelay, TokenSource.Token)
					.ContinueWith(t => OnDescriptionChangingAsync(newValue), TaskContinuationOptions.OnlyOnRanToCompletion)
					.ConfigureAwait(false);
			}
	        else
	        {
		        OnDescriptionChangingAsync(newValue).ConfigureAwait(false);
	        }
        }

        /// <summary>
        /// Does nothing when no attachment exists. Otherwise writes the description to the row,
        /// logs a LocalChange from _oldValue to the new text, and uploads that change right away
        /// only when requests can be sent and the attachment id is positive.
        /// </summary>
        private async Task OnDescriptionChangingAsync(string newValue)
        {
	        if (CurrentAttachment == null)
	        {
		        return;
	        }

	        // A null description becomes the "default" placeholder on the object and in the
	        // LocalChange, while the SQL parameter receives newValue itself.
	        CurrentAttachment.Description = newValue ?? defaultDescriptionString;

	        //to mimic newsync, we have to directly update the current attachment in the database
	        string sql = $"UPDATE {nameof(Attachment)} SET {nameof(Attachment.Description)} = ? WHERE {nameof(ModelEntity.Id)} = {CurrentAttachment.Id}";
	        await DM.CDB.QueryAsync<Attachment>(sql, newValue);

	        //save the change
	        var attachmentDescriptionLocalChange = new LocalChange(CurrentAttachment.Id, nameof(Attachment), nameof(Attachment.Description))
	                                               {
		                                               OldValue = _oldValue ?? String.Empty, NewValue = newValue ?? defaultDescriptionString
	                                               };
            await DM.CDB.SaveLocalChange(attachmentDescriptionLocalChange);
            
            //send to server if applicable
            if (ConnectivityHelper.Instance.CanSendAPIRequests && attachmentDescriptionLocalChange.EntityId > 0)
            {
	            // AppSettings.UseNewSync picks which sync controller receives the same change.
	            if (AppSettings.UseNewSync)
	            {
		            await Common.Sync.SyncDataController.Instance.UploadChange(attachmentDescriptionLocalChange);
	            }
	            else
	            {
		            await Common.Sync.MainSync.Instance.UploadChange(attachmentDescriptionLocalChange);
	            }
            }
        }

        protected void ResetDescriptiontValue()
        {
            _description = null;
            OnPropertyChanged(nameof(Description));
        }
        public bool HasImage
        {
            get { return _hasImage; }
            // Raises notifications even when the value is unchanged, and also refreshes
            // DisplayAnnotationButton, which reads this flag.
            set { _hasImage = value;
	            OnPropertyChanged(nameof(HasImage));
	            OnPropertyChanged(nameof(DisplayAnnotationButton));
            }
        }
        /// <summary>
        /// Whether the CurrentAttachment is an image that has been annotated before.
        /// </summary>
        public bool HasBaseImage
        {
            get { return _hasBaseImage; }
            set
            {
                _hasBaseImage = value;
                OnPropertyChanged(nameof(HasBaseImage));
                // Only DisplayRevertButton is re-raised here; DisplayAnnotationButton also reads
                // HasBaseImage but is not notified by this setter.
                OnPropertyChanged(nameof(DisplayRevertButton));
            }
        }
        public bool DisplayAnnotationButton
        {
            get
            {
                // Shown only for an image with no base attachment, that is, an original that has
                // not been annotated.
                return HasImage && !HasBaseImage && SupportsAnnotation && IsEnabled;
            }
        }
        public bool DisplayRevertButton
        {
            get
            {
                // With HasImage, SupportsAnnotation and IsEnabled all true this reduces to
                // HasBaseImage: an annotated copy shows Revert, an original shows Annotate, never
                // both.
                return HasImage && SupportsAnnotation && IsEnabled && !DisplayAnnotationButton;
            }
        }
        public string GetDefaultFileName()
        {
            // Each call builds a new GUID-based name ending in ".png".
            return Guid.NewGuid().ToString() + ".png";
        }
        /// <summary>
        /// With a file name but no stored file, shows the alert image and clears HasImage;
        /// otherwise loads the file, through AltFileImageSource on UWP. The thumbnail starts as the
        /// full image and is replaced by a stored thumbnail file when one exists. With no file
        /// name, all three image properties are cleared.
        /// </summary>
        private async Task UpdateImageSource()
		{
			if (!string.IsNullOrWhiteSpace(CurrentAttachment?.FileName))
			{
				string fileName = CurrentAttachment.FileName;

				if (!CrossFileStorage.Current.AttachmentExists(fileName))
				{
					ImageSource = ImagesHelper.Instance.AlertTabActive;
					HasImage = false;
				}
				else
				{
					string path = CrossFileStorage.Current.GetAttachmentFilePath(fileName);
					ImageSource = Device.RuntimePlatform == Device.UWP
						? new AltFileImageSource() { File = path }
						: ImageSource.FromFile(path);
					HasImage = true;
				}

				//whether new or original image, included full-res is fast and works the best, so we're always going to use it
				ImageSource thumbnail = ImageSource;

				//we still want an image that we know we can work with a bit better and that already exists so we're not generating it every time we load the image
				if (CrossFileStorage.Current.ThumbnailExists(fileName))
				{
					string path = CrossFileStorage.Current.GetThumbnailFilePath(fileName);

					thumbnail = Device.RuntimePlatform == Device.UWP
                        ? new AltFileImageSource() { File = path } : ImageSource.FromFile(path);
				}

				ThumbnailImageSource = thumbnail;
			}
			else
			{
				ImageSource = null;
				ThumbnailImageSource = null;
				HasImage = false;
			}
		}

		public ImageSource ThumbnailImageSource
		{
			get { return _thumbnailImageSource; }
			set { SetProperty(ref _thumbnailImageSource, value); }
		}

		public ImageSource ImageSource
		{
			get { return _imageSource; }
			set { SetProperty(ref _imageSource, value); }
		}

		ICommand _rc;
		public ICommand RevertCommand => _rc ??
            (_rc = new AsyncRelayCommand(RevertAnnotatedImage));
        
        /// <summary>
        /// Hands RevertQuestionAttachment to AttachmentHelper as the step to run; the command's
        /// token is not passed on.
        /// </summary>
        private async Task RevertAnnotatedImage(CancellationToken token = default)
        {
            await AttachmentHelper.RevertAnnotatedImage(RevertQuestionAttachment, default);
        }

        /// <summary>
        /// Treats the current attachment as an annotated copy: its BaseAttachmentId is translated
        /// to the stored id and that row is loaded. If found, the copy's file and row are deleted
        /// except on UWP, the result is relinked to the original, and the images reload. If not
        /// found, only the translated BaseAttachmentId changes.
        /// </summary>
        private async Task RevertQuestionAttachment()
        {
            CurrentAttachment.BaseAttachmentId = await DM.CDB.TranslateId(nameof(Attachment), CurrentAttachment.BaseAttachmentId.GetValueOrDefault());
            Attachment originalAttachment = await DM.CDB.FindAsync<Attachment>(CurrentAttachment.BaseAttachmentId.Value);
            if (originalAttachment != null)
            {
	            if (Device.RuntimePlatform != Device.UWP)
	            {
		            CrossFileStorage.Current.DeleteAttachmentOrThumbnail(CurrentAttachment.FileName);
		            await DM.CDB.DeleteAsync(CurrentAttachment);
	            }

	            // UpdateAttachment writes the original's id into the result row and logs the
	            // change before the view model switches to it.
	            await UpdateAttachment(originalAttachment);
                CurrentAttachment = originalAttachment;
                await UpdateImageSource();
            }
        }

        ICommand _ac;
		public ICommand AttachmentCommand => _ac ??
		    (_ac = new AsyncRelayCommand(ExecuteAttachmentAsync));
		/// <summary>
		/// IsExecutingAttachmentAsync blocks a second run while the first awaits dialogs or
		/// capture, and the finally block releases it even if capture throws. If a file already
		/// exists the user must confirm the overwrite; declining leaves everything unchanged. On
		/// confirmation the old file, link and row are cleared before capture, and the new
		/// attachment is then uploaded.
		/// </summary>
		protected async Task ExecuteAttachmentAsync(CancellationToken token = default)
		{
			if (IsExecutingAttachmentAsync)
				return;
			IsExecutingAttachmentAsync = true;
			bool shouldCapture = true;//if they're overwriting we need to ask first
			try
			{
				if (!string.IsNullOrWhiteSpace(CurrentAttachment?.FileName))
				{

                    shouldCapture = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileOverwrite, string.Format(LLR.Instance.MobileOverwriteDescription, Entity.ToLower()), LLR.Instance.Yes, LLR.Instance.No);
                    if (shouldCapture)
                    {
                        await ResetAttachmentData();
                        await ImageCleanup();
                        OnPropertyChanged(nameof(DisplayAnnotationButton));
                        OnPropertyChanged(nameof(DisplayRevertButton));
                    }
				}
				if (shouldCapture)
				{
					await CaptureAttachment();
                    // Task.Run moves the upload off the calling context; UploadAttachment acts
                    // only for image questions with a negative id while online.
                    await Task.Run(() => { return UploadAttachment(CurrentAttachment); });
				}
			}
			finally
			{
				IsExecutingAttachmentAsync = false;
			}
        }

        public ICommand DeleteCommand => _deleteCommand ??
            (_deleteCommand = new AsyncRelayCommand(ExecuteDeleteAsync));
        ICommand _deleteCommand;
        /// <summary>
        /// With no file name, only an informational alert is shown. Otherwise the user must
        /// confirm, and on Yes the file, link and row are cleared and the images reset. The
        /// trailing notifications run in both of these branches but are skipped when the user
        /// declines.
        /// </summary>
        protected async Task ExecuteDeleteAsync(CancellationToken token = default)
		{
			if (CurrentAttachment?.FileName == null)
			{
				await FormsDialoger.Instance.DisplayAlert(string.Format(LLR.Instance.MobileNoEntityTitle, Entity.ToLower()),
                                            string.Format(LLR.Instance.MobileNoEntityDescription, Entity.ToLower()), LLR.Instance.Ok);
			}
			else
			{
				if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Delete, string.Format(LLR.Instance.MobileDeleteTheEntity, Entity.ToLower()), LLR.Instance.Yes, LLR.Instance.No))
				{
					return;
				}
            
				await ResetAttachmentData();
				await ImageCleanup();
			}

            OnPropertyChanged(nameof(ShowRequired));
            OnPropertyChanged(nameof(HasImage));
            OnPropertyChanged(nameof(DisplayAnnotationButton));
            OnPropertyChanged(nameof(DisplayRevertButton));
        }

        protected async Task ImageCleanup()
		{
            // ImageSource is nulled first; UpdateImageSource then also clears the thumbnail and
            // HasImage when CurrentAttachment has no file name.
            ImageSource = null;
            ResetDescriptiontValue();

            await UpdateImageSource();
        }

		/// <summary>
		/// Optional questions count as finished; required ones need an attachment with a file name.
		/// </summary>
		public override bool IsFinished => !Required || CurrentAttachment?.FileName != null;

		public override Task<List<ModelEntity>> GetResults(IModelFactory factory)
		{
			// The result record is always returned; the attachment is added only when one is set.
			List<ModelEntity> entities = new List<ModelEntity> { CurrentIQR };

			if (CurrentAttachment != null)
			{
				entities.Add(CurrentAttachment);
			}

			return Task.FromResult(entities);
		}

        public virtual bool SupportsAnnotation => PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, RightState.Any);


        ICommand _vac;
        public ICommand ViewAttachmentCommand => _vac ??
            (_vac = new AsyncRelayCommand(ViewAttachmentAsync));
        /// <summary>
        /// Does nothing without a loaded image; the page binds to this view model, so it shows the
        /// same ImageSource.
        /// </summary>
        async Task ViewAttachmentAsync(CancellationToken token = default)
        {
            if (ImageSource != null)
            {
                if (!IsLoadingAttachment)
                {
                    IsLoadingAttachment = true;
					var attachmentPage = new AttachmentPage() { BindingContext = this };
                    await FormsNavigator.Instance.PushPageAsync(attachmentPage);
					IsLoadingAttachment = false;
                }
            }
        }

        ICommand _dismissAttachmentCommand;
        public ICommand DismissAttachmentCommand => _dismissAttachmentCommand ??
            (_dismissAttachmentCommand = new AsyncRelayCommand(DismissAttachmentAsync));
        async Task DismissAttachmentAsync(CancellationToken token = default)
        {
            await FormsNavigator.Instance.PopPageAsync();
        }

        ICommand _annotateCommand;
        public ICommand AnnotateCommand => _annotateCommand ??
            (_annotateCommand = new AsyncRelayCommand(ExecuteAnnotateAsync));
        /// <summary>
        /// Annotation runs only when an image is loaded, with UpdateQuestionAttachmentId called
        /// back with the annotated file's name; the upload step runs in either case.
        /// </summary>
        protected async Task ExecuteAnnotateAsync(CancellationToken token = default)
        {
            if (ImageSource != null)
            {
                await AttachmentHelper.ExecuteAnnotate(CurrentAttachment.FileName, Quality, UpdateQuestionAttachmentId, token);
            }
            await Task.Run(() => { return UploadAttachment(CurrentAttachment); });

        }

		/// <summary>
		/// First annotation of an original: the original's id is translated, and a new attachment
		/// is inserted with that id as BaseAttachmentId, the annotated file name, and the copied
		/// description and type, then linked and made current. Re-annotating a copy only overwrites
		/// its file name. Either way the images reload.
		/// </summary>
		private async Task UpdateQuestionAttachmentId(string fileName)
		{
			Attachment annotatedAttachment = CurrentAttachment;
			if (annotatedAttachment.BaseAttachmentId == null)
			{
				annotatedAttachment = DependencyManager.GetModel(x => x.CreateNew<Attachment>());
				//This "negates" the newly created entity's negative Id, essentially translating it into a real, positive Id.
				CurrentAttachment.Id = await DM.CDB.TranslateId(nameof(Attachment), CurrentAttachment.Id);
				annotatedAttachment.BaseAttachmentId = CurrentAttachment.Id;
				annotatedAttachment.FileName = fileName;
				annotatedAttachment.Description = CurrentAttachment.Description;
                annotatedAttachment.AttachmentType = CurrentAttachment.AttachmentType;

				await DM.CDB.InsertAsync(annotatedAttachment);
				
                await UpdateAttachment(annotatedAttachment);
                CurrentAttachment = annotatedAttachment;
            }
			else
			{
                await UpdateAttachmentFileName(fileName);
            }
            await UpdateImageSource();
        }

        /// <summary>
        /// Sends only when this is an ImageQuestionViewModel, the attachment has a negative id and
        /// the device is online; a null attachment compares false and is skipped.
        /// </summary>
        private async Task UploadAttachment(Attachment attachment)
        {
            if (this is ImageQuestionViewModel)
            {
                if (attachment?.Id < 0 && ConnectivityHelper.Instance.IsOnline)
                {
                    await Common.Sync.AttachmentNewEntitySendingComponent.SendInspectionAttachment(attachment, CurrentIQR);
                }
            }
		}

		/// <summary>
		/// Blank names are ignored. With no current attachment, a new row holding just the file
		/// name is inserted and becomes current; otherwise the existing row's file name is updated.
		/// </summary>
		private async Task UpdateAttachmentFileName(string fileName)
        {
			if (string.IsNullOrWhiteSpace(fileName))
				return;
            if (CurrentAttachment == null)
			{
				Attachment attachment = DependencyManager.GetModel(x => x.CreateNew<Attachment>());
				attachment.FileName = fileName;
				await DM.CDB.InsertAsync(attachment);
				CurrentAttachment = attachment;
            }
			else
			{
				CurrentAttachment.FileName = fileName;
                await DM.CDB.UpdateAsync(CurrentAttachment);
            }
		}

		/// <summary>
		/// No change is logged while the result itself has a negative id. OldValue reads
		/// CurrentIQR.AttachmentId at call time, so it reflects any assignment made before the
		/// call; a null attachment gives a null NewValue.
		/// </summary>
		private async Task SaveAttachmentIdLocalChange(Attachment attachment)
		{
			if (CurrentIQR.Id < 0)
				return;
			//create and save the attachmentId update
            var attachmentIdLocalChange = new LocalChange(CurrentIQR, nameof(InspectionQuestionResult.AttachmentId))
                                            {
				                                OldValue = CurrentIQR.AttachmentId?.ToString(), 
                                                NewValue = attachment?.Id.ToString()
			                                };
            await DM.CDB.SaveLocalChange(attachmentIdLocalChange);
		}

		/// <summary>
		/// Sets the id on the result object, writes it with SQL, then logs the change. The return
		/// value is CurrentAttachment.Id, not necessarily the argument's id.
		/// </summary>
		private async Task<int> UpdateAttachment(Attachment attachment)
		{
			CurrentIQR.AttachmentId = attachment.Id;
			string sql = $"UPDATE {nameof(InspectionQuestionResult)} SET {nameof(InspectionQuestionResult.AttachmentId)} = {attachment.Id} WHERE {nameof(ModelEntity.Id)} = {CurrentIQR.Id}";
			await DM.CDB.ExecuteAsync(sql);

			await SaveAttachmentIdLocalChange(attachment);
            return CurrentAttachment.Id;
		}

		/// <summary>
		/// The row must exist (UpdateAttachmentFileName may create it) before its id is linked, and
		/// the image is rebuilt last from the saved file name.
		/// </summary>
		protected async Task UpdateAttachment(string fileName)
		{
			await UpdateAttachmentFileName(fileName);
            await UpdateAttachment(CurrentAttachment);
			await UpdateImageSource();
		}

		/// <summary>
		/// Reads CurrentAttachment without a null check. Deletes the file, nulls the result's
		/// AttachmentId in memory and in the database, soft-deletes the row, clears
		/// CurrentAttachment without OnAttachmentChanged, then logs the AttachmentId change.
		/// </summary>
		protected async Task ResetAttachmentData()
		{
			CrossFileStorage.Current.DeleteAttachmentOrThumbnail(CurrentAttachment.FileName);
			string sql = $"UPDATE {nameof(InspectionQuestionResult)} SET {nameof(InspectionQuestionResult.AttachmentId)} = NULL WHERE {nameof(ModelEntity.Id)} = {CurrentIQR.Id}";
			CurrentIQR.AttachmentId = default(int?);
			await DM.CDB.ExecuteAsync(sql);
			//we soft delete the attachment, and create a local change for it, so we know if online to delete the Attachment
			await DM.CDB.SoftDeleteAsync(CurrentAttachment);
            ResetCurrentAttachmentValue();
            // CurrentAttachment is already null here, so the logged NewValue is null.
            await SaveAttachmentIdLocalChange(CurrentAttachment);
            CurrentAttachment = null;
		}
	}
}
