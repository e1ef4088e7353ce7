/*
 * Loads one FieldVisibilitySettings record by id and shows its settings as a fixed list of cells.
 * For OrderLine records it also adds screen-selection cells and ticks the ones already named in
 * the record's ScreenName. It writes ScreenName back by updating or inserting rows, and can copy
 * the record once per chosen screen. LoadData must run first, because the save, change-tracking
 * and copy methods all read the loaded record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Database;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using Microsoft.AppCenter.Crashes;
using Pelravel.Common.Models;
using Pelravel.CustomForms;
using SQLite;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using static Common.Database.DM;

namespace Forms.ViewModels
{
    [Common.Attributes.ViewType(typeof(Forms.Views.FieldVisibilitySettingPage))]
    public class FieldVisibilitySettingsDetailViewModel : ListViewModel<ICellViewModel>
    {

        #region Private Members
        /// <summary>
        /// The loaded record stays null until LoadData has run; SaveChanges checks for this, and
        /// the other methods read it directly.
        /// </summary>
        FieldVisibilitySettings _fvs;

        /// <summary>
        /// Set in LoadData when FieldName contains "Section". It decides which four screen cells
        /// are offered and whether the sort-order, required and editable cells are shown.
        /// </summary>
        private bool _isSectionFVS;
        private int _fvsId;

        ICommand _saveCommand;
        ICommand _dimissCommand;
        #endregion

        #region Properties
        public string FVS_Platform
        {
            // A record with no Platform is treated as "M", so the picker then preselects "Mobile".
            get { return this._fvs?.Platform ?? "M"; }
        }

        /// <summary>
        /// The three toggle flags come from the constructor and are passed as the fourth
        /// CellBuilder.Build argument of the matching cell.
        /// </summary>
        public bool FVS_AllowShowOnMobileToggle { get; private set; }
        public bool FVS_AllowRequiredToggle { get; private set; }
        public bool FVS_AllowEditableToggle { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public FieldVisibilitySettingsDetailViewModel(int fvsId, bool allowShownOnMobileToggle = true, bool allowRequiredToggle = true, bool allowEditableToggle = true)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>((IInfoFactory x) => x.CreateCollectionPage<ICellViewModel>(null)), null)
        {
            // The list holds only the fixed cells built in LoadData, so the order header and
            // search are turned off.
            DisplayOrderHeader = false;
            SearchEnabled = false;
            _fvsId = fvsId;
            this.FVS_AllowShowOnMobileToggle = allowShownOnMobileToggle;
            this.FVS_AllowRequiredToggle = allowRequiredToggle;
            this.FVS_AllowEditableToggle = allowEditableToggle;
        }
        #endregion

        #region Overrides
        public async override Task LoadData()
        {
            _fvs = await CDB.GetByIdAsync<FieldVisibilitySettings>(_fvsId);
            // FieldName is dereferenced without a null check, so a record that lacks a FieldName
            // fails here.
            this._isSectionFVS = this._fvs.FieldName.Contains("Section");
            // The two read-only display cells below are built under a session of id -1 and
            // "NOUPDATE". At the second InitalizeForPropertySession call, the session switches to
            // this record's id and type name.
            CellProvider.Instance.InitalizeForPropertySession(-1, "NOUPDATE");
            #region Display Settings
            var healthPlatformItems = new List<PlatformItem>
            {
                new PlatformItem { Value = "Mobile" }, new PlatformItem { Value = "Both (Web & Mobile)" }
            };
            List<ICellViewModel> pCells = new List<ICellViewModel>();
            // The first letter of each item's Value is matched against FVS_Platform: "Mobile"
            // gives "M" and "Both (Web & Mobile)" gives "B". Any other platform letter finds no
            // item, and IndexOf(null) then gives -1.
            var selectedPlatformItem = healthPlatformItems.FirstOrDefault(x => x.Value.Substring(0, 1) == this.FVS_Platform);
            var selectedPlatformIndex = healthPlatformItems.IndexOf(selectedPlatformItem);

            bool isOrderlineEntityType = this._fvs.EntityType == "OrderLine";

            pCells.Add(CellBuilder.Build(10, () => Forms.Providers.CellProvider.Instance.GetDisplayString(null, _fvs.EntityType, Common.Helpers.LLR.Instance.EntityTypeFVS), false, false, 50, true));
            pCells.Add(CellBuilder.Build(15, () => Forms.Providers.CellProvider.Instance.GetDisplayString(null, _fvs.FieldName, Common.Helpers.LLR.Instance.FieldNameFVS), false, false, 50, true));

            CellProvider.Instance.InitalizeForPropertySession(_fvs.Id, nameof(FieldVisibilitySettings));

            if (isOrderlineEntityType )
            {
                // ScreenName is a comma-separated list. Empty entries, such as the one after a
                // trailing comma, are dropped. The result stays null when ScreenName is null.
                var screenNames = _fvs?.ScreenName?.Split(',')?.Where(x => !string.IsNullOrEmpty(x));
                var selectionCells = new List<EntityCellViewModel>();

                var endTag = Common.Extensions.FieldVisibilitySettingsExtensions.GetEndTag(this._fvs);
                // The "{0}" placeholder takes each cell's title. With an end tag of "Entry", the
                // Labor cell would carry "LaborEntry" in its hidden third line.
                var hiddenLineTag = "{0}" + endTag;
                if (!this._isSectionFVS)
                {
                    selectionCells.Add(CreateSelectionCell(1, "Inspection", hiddenLineTag));
                    selectionCells.Add(CreateSelectionCell(2, "Inventory", hiddenLineTag));
                    selectionCells.Add(CreateSelectionCell(3, "Task", hiddenLineTag));
                    selectionCells.Add(CreateSelectionCell(4, "Labor", hiddenLineTag));
                }
                else
                {
                    selectionCells.Add(CreateSelectionCell(1, "OrderSegment", hiddenLineTag));
                    selectionCells.Add(CreateSelectionCell(2, "Equipment", hiddenLineTag));
                    selectionCells.Add(CreateSelectionCell(3, "RepairItem", hiddenLineTag));
                    selectionCells.Add(CreateSelectionCell(4, "Summary", hiddenLineTag));
                }
                // Each cell is marked added only when its Title plus the end tag matches a whole
                // entry. For example, "TaskEntry,LaborEntry" marks Task and Labor. When there are
                // no entries, IsAdded is left as the cell was created.
                if (screenNames != null && screenNames.Any())
                {
                    foreach (var cell in selectionCells)
                    {
                        cell.IsAdded = screenNames.Contains($"{cell.Title}{endTag}");
                    }
                }
                pCells.AddRange(selectionCells);
            }

            // The fourth argument is false for OrderLine records and true for all others.
            pCells.Add(CellBuilder.Build(25, () => Forms.Providers.CellProvider.Instance.GetPicker("Platform", selectedPlatformIndex, healthPlatformItems, false, false, false, LLR.Instance.PlatformFVS, null, null), false, !isOrderlineEntityType, 50, true));

            pCells.Add(CellBuilder.Build(35, () => Forms.Providers.CellProvider.Instance.GetBool(nameof(FieldVisibilitySettings.ShowOnMobile), _fvs.ShowOnMobile, title: LLR.Instance.ShowOnMobileFVS),
            false, this.FVS_AllowShowOnMobileToggle, 50, true));
            #endregion
            #region Mobile specific
            // Section records get no sort-order, required or editable cells.
            if (!this._isSectionFVS)
            {
                pCells.Add(CellBuilder.Build(30, () => Forms.Providers.CellProvider.Instance.GetInteger(nameof(FieldVisibilitySettings.MobileSortOrder), _fvs.MobileSortOrder, key: LLR.Instance.MobileSortOrderFVS), true, true, 50, true));
                pCells.Add(CellBuilder.Build(40, () => Forms.Providers.CellProvider.Instance.GetBool(nameof(FieldVisibilitySettings.Required), _fvs.Required, title: LLR.Instance.RequirvedFVS),
                    false, this.FVS_AllowRequiredToggle, 50, true));
                pCells.Add(CellBuilder.Build(45, () => Forms.Providers.CellProvider.Instance.GetBool(nameof(FieldVisibilitySettings.EditableOnMobile), _fvs.EditableOnMobile, title: LLR.Instance.EditableOnMobileFVS),
                    false, this.FVS_AllowEditableToggle, 50, true));
            }
            #endregion
            // Replaces the list contents with the cells built above, in the order they were added.
            Reset(pCells);
        }

        /// <summary>
        /// Builds one screen cell with the given id and title. The formatted screen tag goes into a
        /// hidden third line.
        /// </summary>
        private EntityCellViewModel CreateSelectionCell(int id, string title, string hiddenLine)
        {
            return Forms.Providers.CellProvider.Instance.GetEntityCellViewModel(id, title, null, null, ecvm =>
            {
                ecvm.LineThree = string.Format(hiddenLine, title);
                ecvm.LineThreeVisible = false;
            });
        }

        /// <summary>
        /// Returns the item's Value for a PlatformItem; for any other object, or null, it returns
        /// an empty string.
        /// </summary>
        private string PlatformDisplayFunction(object obj)
        {
            var item = obj as PlatformItem;
            if (item != null)
            {
                return item.Value;
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new AsyncRelayCommand(SaveChanges));

        /// <summary>
        /// Guards against saving before LoadData has set the record by showing a warning instead.
        /// Otherwise it updates only ScreenName on the loaded record and closes the modal page.
        /// </summary>
        public async Task SaveChanges(CancellationToken token)
        {
            if (_fvs == null)
            {
                await Forms.FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileCannotSaveProvidedValue, Common.Helpers.LLR.Instance.Ok);
                return;
            }

            await this.SaveChangesAsync(_fvs, false, true);
        }

        /// <summary>
        /// Writes one record, either as a full insert or as a ScreenName-only update, and can then
        /// pop the modal page. CreateFVSForAllProvided calls it with shouldPopPage false, so
        /// several records can be saved without leaving the page.
        /// </summary>
        public async Task SaveChangesAsync(FieldVisibilitySettings fvs, bool shouldInsert, bool shouldPopPage = true)
        {

            // An empty ScreenName is stored as NULL, so "no screens" is written the same way in
            // both branches; a null value stays null.
            if (fvs.ScreenName == string.Empty)
            {
                fvs.ScreenName = null;
            }

            // When shouldInsert is false, no row is inserted and only this record's ScreenName and
            // LastUpdatedDateTime are written; the screen's cells save its other fields.
            if (shouldInsert)
            {
                await CDB.InsertAsync(fvs);
            }
            else
            {
                await CDB.ExecuteAsync($"UPDATE {nameof(FieldVisibilitySettings)} SET {nameof(FieldVisibilitySettings.ScreenName)} = ?, LastUpdatedDateTime = ? WHERE Id = ?", fvs.ScreenName, DateTime.UtcNow, fvs.Id);
            }

            // The default is to close the modal page after the write.
            if (shouldPopPage)
            {
                await FormsNavigator.Instance.PopModalAsync();
            }
        }

        /// <summary>
        /// Created once on first access.
        /// </summary>
        public ICommand DismissCommand => _dimissCommand ?? (_dimissCommand = new Xamarin.Forms.Command(Dismiss));
        public void Dismiss()
        {
            FormsNavigator.Instance.PopModalAsync();
        }

        /// <summary>
        /// Records one field change of this record as a LocalChange row. A row that already exists
        /// for the same entity id, type and field is reused rather than duplicated.
        /// </summary>
        public async Task CreateLocalChange(string fieldName, string valueType, string oldValue, string newValue)
        {
            // Negative ids are skipped, so unsaved records produce no change rows.
            if (_fvs.Id < 0) //temp records
                return;

            var localchange = await ((MobileSQLiteAsyncConnection)CDB).FindWithQueryAsync<LocalChange>($"SELECT * FROM '{nameof(LocalChange)}' WHERE {nameof(LocalChange.EntityId)} = {_fvs.Id} AND {nameof(LocalChange.EntityType)} = '{nameof(FieldVisibilitySettings)}' AND {nameof(LocalChange.EntityField)} = ?", fieldName);
            if (localchange == null)
            {
                localchange = new LocalChange
                {
                    EntityId = _fvs.Id,
                    EntityType = nameof(FieldVisibilitySettings),
                    EntityField = fieldName,
                    ValueType = valueType,
                    OldValue = oldValue,
                    NewValue = newValue
                };
                await CDB.InsertAsync(localchange);
            }
            else
            {
                if (localchange.EntityId == 0)
                {
                    localchange.EntityId = _fvs.Id;
                }
                // When a row is reused, both values are replaced and its ValueType is left as it
                // was.
                localchange.OldValue = oldValue;
                localchange.NewValue = newValue;
                await CDB.UpdateAsync(localchange);
            }
        }

        /// <summary>
        /// Section records use the end tag "Page" and all others use "Entry".
        /// </summary>
        public async Task CreateFVSForAllProvided(IEnumerable<string> screenNames, bool isSectionFVS)
        {
            var endTag = isSectionFVS ? "Page" : "Entry";
            var screenNamesList = screenNames.ToList();
            // Finds the first non-deleted record with the same EntityType and FieldName whose
            // Platform is not 'W'. This may be the loaded record itself.
            var fvsOrderLine = await ((MobileSQLiteAsyncConnection)CDB).FindWithQueryAsync<FieldVisibilitySettings>("SELECT * FROM '" + nameof(FieldVisibilitySettings) + "' WHERE " + nameof(FieldVisibilitySettings.EntityType) +
                " = ? AND " + nameof(FieldVisibilitySettings.FieldName) + " = ? AND " + nameof(FieldVisibilitySettings.Platform) + " <> 'W' AND " +
                "IsDeleted = 0", _fvs.EntityType, _fvs.FieldName);

            // If a matching record exists, it takes the first screen name, and that name is
            // removed so no new record is made for it. For example, with ["Task","Labor"] and the
            // "Entry" tag, the existing record gets "TaskEntry", and a new record is inserted for
            // "LaborEntry". With no screen names, the found record's ScreenName becomes the end
            // tag alone.
            if (fvsOrderLine != null)
            {
                #region orderline fvs + child fvs of orderline specified fvs
                string currentFVSScreenName = screenNamesList.FirstOrDefault();
                fvsOrderLine.ScreenName = currentFVSScreenName + endTag;
                await SaveChangesAsync(fvsOrderLine, false, false);
                screenNamesList.Remove(currentFVSScreenName);
            }
                            
            #endregion

            #region create fvs's for other screens of the same view
            // Each remaining screen gets a new record that copies the loaded record's settings but
            // has its own ScreenName. If no matching record was found, every screen name gets a
            // new record.
            foreach (var sn in screenNamesList)
            {
                // The variable is reused for the new model, and the model factory is called with
                // -1.
                fvsOrderLine = DependencyManager.GetModel<FieldVisibilitySettings>((IModelFactory x) => x.CreateNew<FieldVisibilitySettings>(-1));
                fvsOrderLine.EntityType = _fvs.EntityType;
                fvsOrderLine.FieldName = _fvs.FieldName;
                fvsOrderLine.ShowOnMobile = _fvs.ShowOnMobile;
                fvsOrderLine.Platform = _fvs.Platform;
                fvsOrderLine.Required = _fvs.Required;
                fvsOrderLine.EditableOnMobile = _fvs.EditableOnMobile;
                fvsOrderLine.MobileSortOrder = _fvs.MobileSortOrder;
                fvsOrderLine.ShowOnDesktop = _fvs.ShowOnDesktop;
                fvsOrderLine.DesktopSortOrder = _fvs.DesktopSortOrder;

                fvsOrderLine.ScreenName = sn + endTag;
                // Inserted without popping the page, so the loop can save every screen.
                await SaveChangesAsync(fvsOrderLine, true, false);
            }
            #endregion 


        }

        /// <summary>
        /// Used as the platform picker's item type; only Value is set in this file.
        /// </summary>
        public class PlatformItem : ISQLiteModel, IIdentifiableObject
        {
            public int Id { get; set; }
            public DateTime CreatedDateTime { get; set; }
            public int CreatedUserId { get; set; }
            public DateTime LastUpdatedDateTime { get; set; }
            public int LastUpdatedUserId { get; set; }
            public DateTime? DeletedDateTime { get; set; }
            public bool IsDeleted { get; set; }

            public string Value { get; set; }

            /// <summary>
            /// The picker shows an item, as it shows any item it has no display for, by its text.
            /// </summary>
            public override string ToString() => Value;
        }
    }
}
