/*
 * Base view model for one inspection question cell. It pairs a question definition with the result
 * row that stores the answer. Assigning InspectionQuestion copies the question's layout and
 * required settings into bindable properties, and assigning CurrentIQR pushes the stored answer
 * into Value. Edits flow from ValueAsString to Value to CurrentIQR. Once Initialized is true and
 * the result is not a preview, each change is written to the InspectionQuestionResult table and
 * logged as a LocalChange with old and new values, and comments follow the same path. Subclasses
 * supply validation and can override the completion and result-gathering methods used when an
 * inspection is reviewed.
 */
namespace Forms.ViewModels
{
    using Common;
    using Common.Attributes;
    using Common.Database;
    using Common.Factory;
    using Common.Helpers;
    using Common.Models;
    using Common.Models.Generated;
    using global::ViewModels;
    using global::ViewModels.Infos;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Task = System.Threading.Tasks.Task;
    using System.Windows.Input;
    using Xamarin.Forms;

    public abstract class InspectionQuestionResultViewModel : EntityCellViewModel, IPageViewModel
    {
        /// <summary>
        /// Holds the previous Value as text, captured in ShouldValueChange just before each change;
        /// it becomes OldValue in the LocalChange recorded by OnValueChangedAsync.
        /// </summary>
        protected string _oldValue = null;

        private string _value;

        /// <summary>
        /// Gates every database write and LocalChange below; while false, value and comment changes
        /// only update memory. A subclass sets it after the base constructor, so the stored answer
        /// loaded through CurrentIQR is not written back.
        /// </summary>
        public bool Initialized { get; set; } = false;

        private RelayCommand _labelCommand;

        public string _dataMember = string.Empty;
        private bool _wordWrap = true;
        private string _labelAlignment = string.Empty;
        private string _labelLocation = string.Empty;
        private int _labelWidth = 200;
        private int _labelHeight = 20;
        private int _itemHeight = 40;
        private bool _isValid = true;

        private string _valueAsString = string.Empty;

        /// <summary>
        /// Starts gray, the same color OnIsEnabledChanged uses for a disabled cell.
        /// </summary>
        private string _valueTextColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();

        /// <summary>
        /// This overload leaves CurrentIQR null, so it must be assigned before Value or
        /// CommentValue is used, since both read or write through it.
        /// </summary>
        protected InspectionQuestionResultViewModel(InspectionQuestion question, QuestionType questionType, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), appSettings)
        {
            InspectionQuestion = question;
            QuestionType = questionType;
        }

        /// <summary>
        /// InspectionQuestion is assigned before CurrentIQR, so Required is already set when the
        /// stored answer arrives through Value and ShouldValueChange.
        /// </summary>
        protected InspectionQuestionResultViewModel(InspectionQuestion question, InspectionQuestionResult questionResult, QuestionType questionType, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), appSettings)
        {
            InspectionQuestion = question;
            CurrentIQR = questionResult;
            QuestionType = questionType;
        }

        //  InspectionQuestion properties

        public int? DecimalPrecision => _inspectionQuestion?.DecimalPrecision;

        public double? Maximum => _inspectionQuestion?.Maximum;

        public double? Minimum => _inspectionQuestion?.Minimum;

        public int? MaxStringLength => _inspectionQuestion?.MaxStringLength;

        /// <summary>
        /// Falls back to "A" when the question or its case sensitivity is missing, the same default
        /// the subclass constructor passes on.
        /// </summary>
        public string CaseSensitivity => _inspectionQuestion?.CaseSensitivity?.CodeNumber ?? "A";

        private InspectionQuestion _inspectionQuestion;
        public InspectionQuestion InspectionQuestion
        {
            get { return _inspectionQuestion; }
            set { SetProperty(ref _inspectionQuestion, value, OnInspectionQuestionChanged); }
        }

        /// <summary>
        /// With a null question the flags become false, SortOrder becomes 0, the texts become empty
        /// and the sizes fall back to 200, 20 and 40, matching the field initializers. HasComment
        /// is true only when CommentLabel has non-whitespace text.
        /// </summary>
        public void OnInspectionQuestionChanged(InspectionQuestion newValue)
        {
            Required = newValue?.Required == true;
            SortOrder = newValue?.SortOrder ?? 0;
            DataMember = newValue?.DataMember ?? string.Empty;

            HasComment = !String.IsNullOrWhiteSpace(newValue?.CommentLabel);

            SetTitle(newValue?.QuestionLabel ?? string.Empty);
            Subtitle = newValue?.Notes ?? string.Empty;
            LabelAlignment = newValue?.LabelAlignment ?? string.Empty;
            LabelLocation = newValue?.LabelLocation ?? string.Empty;
            LabelWidth = newValue?.LabelWidth ?? 200;
            LabelHeight = newValue?.LabelHeight ?? 20;
            ItemHeight = newValue?.ItemHeight ?? 40;
        }

        //  Note button in the cell

        private AsyncRelayCommand _noteCommand;
        public ICommand NoteCommand => _noteCommand ?? (_noteCommand = new AsyncRelayCommand(ExecuteNoteCommandAsync));

        /// <summary>
        /// Pushes a page that ViewFactory builds for this same view model, so edits made there act
        /// on this cell's Value and CommentValue.
        /// </summary>
        async Task ExecuteNoteCommandAsync(CancellationToken token = default(CancellationToken))
        {
            await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage<InspectionQuestionResultViewModel>(this), false);
        }

        //  ShowRequired should be in sync with Required
        //  but if the questions is not editable
        //  then don't display the Required ShowRequired
        public virtual bool ShowRequired => (IsFinished == false) && IsEnabled == true;

        private bool _required;
        /// <summary>
        /// ShowRequired is computed and has no setter, so it is raised here to keep the indicator
        /// in step with Required.
        /// </summary>
        public bool Required
        {
            get { return _required; }
            set
            {
                SetProperty(ref _required, value,
                    newValue => OnPropertyChanged(nameof(ShowRequired)));
            }
        }

        private bool _hasComment;
        public virtual bool HasComment
        {
            get { return _hasComment; }
            set
            {
                SetProperty(ref _hasComment, value);
            }
        }

        //  Comment value property

        private string _commentValue;
        /// <summary>
        /// Until a comment is set, the getter reads the stored CurrentIQR.Comment; after that it
        /// returns the local copy, which OnCommentValueChangedAsync keeps non-null.
        /// </summary>
        public virtual string CommentValue
        {
            get { return _commentValue ?? CurrentIQR.Comment; }
            set
            {
                SetProperty(ref _commentValue, value,
                    OnCommentValueChanged);
            }
        }

        /// <summary>
        /// Starts the async handler without awaiting it, so the setter returns before the database
        /// write and LocalChange finish.
        /// </summary>
        private void OnCommentValueChanged(string commentValue)
        {
            OnCommentValueChangedAsync(commentValue).ConfigureAwait(false);
        }

        private string _oldCommentValue;
        /// <summary>
        /// _oldCommentValue is taken from the stored comment on CurrentIQR, because _commentValue
        /// already holds the new value when this runs from the setter. Null is stored as an empty string.
        /// </summary>
        public virtual async Task OnCommentValueChangedAsync(string newCommentValue)
        {
            _oldCommentValue = CurrentIQR?.Comment;
            _commentValue = newCommentValue ?? string.Empty;
            OnPropertyChanged(nameof(CommentValue));

            // Preview results and cells that are not yet initialized keep the comment in memory
            // only. Otherwise the row is updated, the Id is translated before it goes into the
            // LocalChange, and the change is logged with the old and new text.
            if (Initialized && !CurrentIQR.IsPreview)
            {
                await SaveCommentValue(_commentValue);
                CurrentIQR.Id = 
                await DM.CDB.TranslateId(nameof(InspectionQuestionResult), CurrentIQR.Id);
                await DM.CDB.SaveLocalChange(new LocalChange
                {
                    EntityId = CurrentIQR.Id,
                    EntityType = nameof(InspectionQuestionResult),
                    EntityField = nameof(InspectionQuestionResult.Comment),
                    ValueType = EntityHelpers.GetValueType(nameof(InspectionQuestionResult), nameof(InspectionQuestionResult.Comment)),
                    OldValue = _oldCommentValue,
                    NewValue = _commentValue
                });
            }
        }

        /// <summary>
        /// A null comment is never written; a blank or whitespace comment replaces the old text in
        /// the database row.
        /// </summary>
        public async Task SaveCommentValue(string value)
        {
            if (value != null)
            {
                // The parameters bind in placeholder order: first the comment text, then the
                // result Id.
                var query = $@"UPDATE {nameof(InspectionQuestionResult)}
                    SET Comment = ?
                    WHERE Id = ?";

                CurrentIQR.Comment = value;

                // We need to translate the Id because it might be a NewId
                await CurrentIQR.TranslateIdAsync();

                await DM.CDB.ExecuteAsync(query, value, CurrentIQR.Id);
            }
        }

        private void InitializeComment()
        {
        }

        //  SortOrder property

        private int _sortOrder;
        public int SortOrder
        {
            get { return _sortOrder; }
            set { SetProperty(ref _sortOrder, value); }
        }

        //  DataMember property

        public string DataMember
        {
            get { return _dataMember; }
            set { SetProperty(ref _dataMember, value); }
        }

        /// <summary>
        /// Raised each time WordWrap changes, after the new value is stored; LabelCommand is the
        /// path that toggles it.
        /// </summary>
        public event EventHandler LineBreakModeChanged;

        public void UpdateWordWrap()
        {
            WordWrap = !WordWrap;
        }

        public bool WordWrap
        {
            get { return _wordWrap; }
            set { SetProperty(ref _wordWrap, value, OnWordWrapChanged); }
        }

        private void OnWordWrapChanged(bool newValue)
        {
            LineBreakModeChanged?.Invoke(this, new EventArgs());
        }

        public string LabelAlignment
        {
            get { return _labelAlignment; }
            set { SetProperty(ref _labelAlignment, value); }
        }

        public string LabelLocation
        {
            get { return _labelLocation; }
            set { SetProperty(ref _labelLocation, value); }
        }

        public int LabelWidth
        {
            get { return _labelWidth; }
            set { SetProperty(ref _labelWidth, value); }
        }

        public int LabelHeight
        {
            get { return _labelHeight; }
            set { SetProperty(ref _labelHeight, value); }
        }

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { SetProperty(ref _itemHeight, value); }
        }

        private QuestionType _questionType;
        public QuestionType QuestionType
        {
            get { return _questionType; }
            set { SetProperty(ref _questionType, value, OnQuestionTypeChanged); }
        }

        /// <summary>
        /// A null type gives an empty code, so QuestionTypeCode does not become null on this path.
        /// </summary>
        public void OnQuestionTypeChanged(QuestionType newValue)
        {
            QuestionTypeCode = newValue != null ? newValue.CodeNumber : string.Empty;
        }

        // QuestionTypeCode used for binding
        private string _questionTypeCode;
        public string QuestionTypeCode
        {
            get { return _questionTypeCode; }
            set { SetProperty(ref _questionTypeCode, value); }
        }

        /// <summary>
        /// A question is finished when it is optional or has any non-null Value. Example: with
        /// Required true and Value null this gives false, so GetUnfinishedQuestions returns this
        /// cell and ShowRequired is true while the cell is enabled. ValueAsString turns blank input
        /// into null, so whitespace alone does not finish a required question.
        /// </summary>
        public virtual bool IsFinished => !Required || Value != null;

        private ICommand _cancelCommand;
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new AsyncRelayCommand(ExecuteCancelCommand));

        protected virtual Task ExecuteCancelCommand(CancellationToken token = default(CancellationToken))
        {
            return FormsNavigator.Instance.PopPageAsync(false);
        }

        /// <summary>
        /// Returns a one-item list holding this cell when it is unfinished, otherwise an empty
        /// list.
        /// </summary>
        public virtual Task<List<InspectionQuestionResultViewModel>> GetUnfinishedQuestions(IModelFactory factory)
        {
            if (!IsFinished)
            {
                return Task.FromResult(new List<InspectionQuestionResultViewModel>(new[] { this }));
            }
            else
            {
                return Task.FromResult(new List<InspectionQuestionResultViewModel>());
            }
        }

        /// <summary>
        /// The base cell has no sub-inspections, so this returns an empty list.
        /// </summary>
        public virtual Task<List<InspectionResultViewModel>> GetSubInspectionResults(IModelFactory factory)
        {
            return Task.FromResult(new List<InspectionResultViewModel>());
        }

        /// <summary>
        /// Builds one review row for this question. Depth is 3 for a sub-inspection and 2
        /// otherwise. When the result has an attachment, the answer is LLR.Instance.Captured
        /// instead of Value. The comment comes from CommentValue, so unsaved local edits are
        /// included.
        /// </summary>
        public virtual async Task<List<InspectionResultReview>> GetAllQuestionsAndAnswers(bool isSubInspection)
        {
            var depth = isSubInspection ? 3 : 2;

            var iqrAnswers = new List<InspectionResultReview>();
            var answer = _inspectionQuestionResult.AttachmentId != null
                ? LLR.Instance.Captured
                : _inspectionQuestionResult.Value;

            iqrAnswers.Add(new InspectionResultReview()
            {
                Id = _inspectionQuestionResult.Id,
                Depth = depth,
                QuestionOrLabel = _inspectionQuestion.QuestionLabel + " : ",
                Answer = answer,
                Comment = CommentValue
            });

            return iqrAnswers;
        }

        /// <summary>
        /// Returns only CurrentIQR as the entity for this cell.
        /// </summary>
        public virtual Task<List<ModelEntity>> GetResults(IModelFactory factory)
        {
            return Task
                .FromResult(
                    new List<ModelEntity>(new[]
                        {CurrentIQR}));
        }

        //  CurrentIQR property for binding

        private InspectionQuestionResult _inspectionQuestionResult;
        public InspectionQuestionResult CurrentIQR
        {
            get { return _inspectionQuestionResult; }
            set { SetProperty(ref _inspectionQuestionResult, value, OnInspectionQuestionResultChanged); }
        }
        /// <summary>
        /// Pushes the result's stored answer through the Value setter, which copies it back to
        /// CurrentIQR.Value and, once Initialized, saves it.
        /// </summary>
        private void OnInspectionQuestionResultChanged(InspectionQuestionResult newValue)
        {
            Value = newValue?.Value;
        }

        public bool ShowInvalid { get; set; }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value, OnIsValidChanged); }
        }
        /// <summary>
        /// ShowInvalid is a plain auto property, so its change is announced by hand.
        /// </summary>
        private void OnIsValidChanged(bool newValue)
        {
            ShowInvalid = !newValue;
            OnPropertyChanged(nameof(ShowInvalid));
        }

        //  Validation that can be overriden
        protected virtual bool PerformValidation(object newValue)
        {
            return true;
        }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, OnValueChanged, ShouldValueChange); }
        }

        /// <summary>
        /// Runs before each Value change and always allows it. It records the previous value as
        /// text for the LocalChange and refreshes ShowRequired for required questions.
        /// </summary>
        private bool ShouldValueChange(object oldValue, object newValue)
        {
            if (Required)
            {
                OnPropertyChanged(nameof(ShowRequired));
            }

            _oldValue = oldValue?.ToString();
            return true;
        }

        /// <summary>
        /// Fire-and-forget, like the comment handler: the Value setter returns before the save and
        /// the LocalChange complete.
        /// </summary>
        private void OnValueChanged(string newValue)
        {
            OnValueChangedAsync(newValue).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the ValueAsString backing field directly, which keeps the text in step without
        /// re-entering OnValueAsStringChanged and setting Value again. Example: typing "12" into an
        /// initialized cell stores "12" on CurrentIQR, runs the UPDATE and logs a LocalChange from
        /// the previous value (null for a first answer) to "12".
        /// </summary>
        public virtual async Task OnValueChangedAsync(string newValue)
        {
            _valueAsString = newValue ?? string.Empty;
            OnPropertyChanged(nameof(ValueAsString));
            OnPropertyChanged(nameof(ShowRequired));

            CurrentIQR.Value = newValue;
            OnPropertyChanged(nameof(ShowRequired));

            if (Initialized && !CurrentIQR.IsPreview)
            {
                await SaveValue(newValue);
                CurrentIQR.Id =
                await DM.CDB.TranslateId(nameof(InspectionQuestionResult), CurrentIQR.Id);
                await DM.CDB.SaveLocalChange(new LocalChange
                {
                    EntityId = CurrentIQR.Id,
                    EntityType = nameof(InspectionQuestionResult),
                    EntityField = nameof(InspectionQuestionResult.Value),
                    ValueType = EntityHelpers.GetValueType(nameof(InspectionQuestionResult), nameof(InspectionQuestionResult.Value)),
                    OldValue = _oldValue,
                    NewValue = newValue
                });
            }
        }

        private void OnValueChanging(string oldValue, string newValue)
        {
            AsyncHelper.RunAsync(OnValueChangingAsync, oldValue, newValue);
        }

        /// <summary>
        /// Translates the result Id even before initialization. Only once Initialized does it log a
        /// LocalChange with the caller's old and new values; it runs no SQL update.
        /// </summary>
        public virtual async Task OnValueChangingAsync(string oldValue, string newValue)
        {
            CurrentIQR.Id =
                await DM.CDB.TranslateId(nameof(InspectionQuestionResult), CurrentIQR.Id);

            if (!Initialized)
            {
                return;
            }

            await DM.CDB.SaveLocalChange(new LocalChange
            {
                EntityId = CurrentIQR.Id,
                EntityType = nameof(InspectionQuestionResult),
                EntityField = nameof(InspectionQuestionResult.Value),
                ValueType = EntityHelpers.GetValueType(nameof(InspectionQuestionResult), nameof(InspectionQuestionResult.Value)),
                OldValue = oldValue,
                NewValue = newValue
            });
        }

        /// <summary>
        /// A null or empty value is stored as NULL; any other text, including whitespace, is stored
        /// as given. Example: "" becomes NULL, while " x" stays " x".
        /// </summary>
        public async Task SaveValue(string value)
        {
            string valueString = null;
            if (!string.IsNullOrEmpty(value))
            {
                valueString = value;
            }

            var query = $@"UPDATE {nameof(InspectionQuestionResult)}
            SET Value = ?
            WHERE Id = ?";

            // We need to translate the Id because it might be a NewId
            await CurrentIQR.TranslateIdAsync();

            await DM.CDB.ExecuteAsync(query, valueString, CurrentIQR.Id);
        }

        public string ValueAsString
        {
            get { return _valueAsString; }
            set { SetProperty(ref _valueAsString, value, OnValueAsStringChanged); }
        }

        /// <summary>
        /// Blank or whitespace input clears Value to null and other text passes through unchanged;
        /// OnValueChangedAsync then writes the same text back into the ValueAsString field.
        /// </summary>
        private void OnValueAsStringChanged(string newValue)
        {
            Value = string.IsNullOrWhiteSpace(newValue) ? null : newValue;
        }

        /// <summary>
        /// Shows the value text in blue when the cell is enabled and in gray when it is disabled.
        /// </summary>
        protected override void OnIsEnabledChanged(bool newValue)
        {
            ValueTextColor = newValue
                ? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex()
                : ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
        }

        public string ValueTextColor
        {
            get { return _valueTextColor; }
            set { SetProperty(ref _valueTextColor, value); }
        }

        public ICommand LabelCommand => _labelCommand ?? (_labelCommand = new RelayCommand(ExecuteLabelCommand));
        private void ExecuteLabelCommand()
        {
            UpdateWordWrap();
        }

        #region IPageViewModel

        /// <summary>
        /// These IPageViewModel flags are never assigned, so they stay false, and the lifecycle
        /// handlers below do nothing.
        /// </summary>
        public bool IsViewAppearing { get; }
        public bool IsViewDisappearing { get; }
        public bool IsBackPressed { get; }
        public bool IsLoading { get; }
        public void OnViewAppearing(object sender, EventArgs eventArgs) { }
        public void OnViewDisappearing(object sender, EventArgs eventArgs) { }
        public void OnBackButtonPressed(object sender, EventArgs eventArgs) { }

        public object GetPageInfo() { return this.Info; }
        /// <summary>
        /// Fails at runtime unless Info is or converts to TResultInfo.
        /// </summary>
        public TResultInfo GetPageInfo<TResultInfo>() where TResultInfo : IPageInfo => GetPageInfo() is TResultInfo ? (TResultInfo)GetPageInfo() : (TResultInfo)Convert.ChangeType(GetPageInfo(), typeof(TResultInfo));

        #endregion
    }
}
