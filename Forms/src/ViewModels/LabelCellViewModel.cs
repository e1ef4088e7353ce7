/*
 * Wraps one LocalizedLanguage row as a list cell, with commands that are built lazily on first
 * access and then reused. Save writes the new text into the row and marks it dirty. It then stores
 * the row through DM.CDB, refreshes LLR's labels, updates this cell and any attached editable
 * cell, and closes the top modal. EditCommand pushes LabelDetailPage bound to this same instance,
 * so that page's save and reset both run Save.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Common;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

using Forms.Helpers;
using Forms.Views;

using ViewModels;
using ViewModels.Infos;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// A localized label: its key as title, its text as subtitle. Save stores new text for the
    /// label (and shows it on the cell it was edited from), reset brings back the default text,
    /// and edit opens the label's detail page.
    /// </summary>
    public class LabelCellViewModel : EntityCellViewModel
    {
        private readonly LocalizedLanguage _label;
        /// <summary>
        /// Null when built with the first constructor; Save then skips the cell update and may fill
        /// an empty Name from Title.
        /// </summary>
        private readonly ILabelEditableCell _cell;
        private bool _isEditable;
        private ICommand _saveCommand;
        private ICommand _resetCommand;
        private ICommand _editCommand;

        public LabelCellViewModel(LocalizedLanguage label, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), label.Id, appSettings)
        {
            _label = label;
            SetTitle(label.Name);
            Subtitle = label.Value;
        }

        public LabelCellViewModel(LocalizedLanguage label, ILabelEditableCell cell, IAppSettings appSettings)
            : this(label, appSettings)
        {
            _cell = cell;
        }

        public string Culture => _label.Culture;

        public bool IsEditable
        {
            get => _isEditable;
            set => SetProperty(ref _isEditable, value);
        }

        /// <summary>
        /// False when there is no default, or when the text already equals it.
        /// </summary>
        public bool IsResetAvailable => _label.DefaultValue != null && _label.Value != _label.DefaultValue;

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new Command<string>(async value => await Save(value)));

        public ICommand ResetCommand => _resetCommand ?? (_resetCommand = new Command(async () => await Save(_label.DefaultValue)));

        public ICommand EditCommand => _editCommand ?? (_editCommand = new Command(async () =>
            await FormsNavigator.Instance.PushModalAsync(new LabelDetailPage { BindingContext = this })));

        private async Task Save(string value)
        {
            // Taken before the overwrite so the LocalChange can record the previous text.
            var oldValue = _label.Value;
            _label.Value = value;
            _label.IsDirty = true;
            // A new label (a negative id) is sent up by the sync as a row created on the device.
            if (_label.Id < 0 && _label.MobileCreatedDateTime == null)
            {
                _label.MobileCreatedDateTime = DateTime.UtcNow;
            }
            if (string.IsNullOrEmpty(_label.Name) && _cell == null)
            {
                _label.Name = Title;
            }

            // With no database the change is not stored, but LLR and the shown text still update.
            if (DM.CDB != null)
            {
                await DM.CDB.InsertOrUpdateAsync(_label);
                // Rows with a positive id get a LocalChange for Value; negative-id rows are synced
                // as new rows instead.
                if (_label.Id > 0)
                {
                    await DM.CDB.SaveLocalChangeAsync(new LocalChange(_label, nameof(LocalizedLanguage.Value), oldValue, value));
                }
            }

            LLR.Instance.ReplaceOrAddLabel(_label);
            Subtitle = value;
            // IsResetAvailable is computed, so bindings must be told it may have changed.
            OnPropertyChanged(nameof(IsResetAvailable));

            if (_cell != null)
            {
                _cell.DisplayName.Text = value;
                if (_cell.DirtyImage != null)
                {
                    _cell.DirtyImage.IsVisible = true;
                }
            }

            // Closes the detail page that EditCommand pushed.
            await FormsNavigator.Instance.PopModalAsync(true);
        }
    }
}
