/*
 * Lets developers edit a field's label text or its field visibility setting straight from a form
 * cell, but only while developer mode is on. A cell registers through the public entry points. A
 * CustomCellBase gets "Edit Label" or "Edit FVS" context-menu items. Any other editable cell gets
 * a tap handler on its DisplayName, and where a dirty image exists, on that image. Taps go through
 * OnCellTapped. It finds the owning cell and counts repeated label taps, then picks the edit with
 * an action sheet when both kinds are registered. The edit then opens a modal page. One shared
 * instance and static tap state serve every cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ViewModels;

using Common;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;

using Forms.ViewModels;
using Forms.Controls;
using Forms.Views;

using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;

using Xamarin.Forms;

namespace Forms.Helpers
{
    public class EditHelper
    {
        /// <summary>
        /// StyleId tags put on the menu items this class adds, so that a later lookup can find,
        /// skip or remove exactly that item.
        /// </summary>
        private const string fvsStyleId = "FVS_Menu";
        private const string labelStyleId = "Label_Menu";

        /// <summary>
        /// Static state shared by every cell: a busy flag that drops taps while an edit is being
        /// handled, a tap counter, and the tick time of the last counted tap.
        /// </summary>
        private static bool _isProcessingOnCellTapped;
        private static int _numberOfTaps;
        private static long _tappedTime;
        private static EditHelper _instance;

        public IAppSettings AppSettings { get; private set; }

        public static EditHelper Instance
        {
            get
            {
                // Created lazily on first access. AppSettings is resolved only at that point and
                // is later handed to each label edit view model.
                if (_instance == null)
                {
                    _instance = new EditHelper();
                    _instance.AppSettings = DependencyManager.GetService<IAppSettings>();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Reads as false when no SettingsAbstraction instance exists, which turns every entry
        /// point into a no-op.
        /// </summary>
        private bool DeveloperMode => global::Common.Helpers.SettingsAbstraction.Instance?.DeveloperModeEnabled ?? false;

        #region EntryPoints

        public void RegisterEditing(IEditableCell cell, bool allowLabelEditing, bool allowFieldVisibilitySettingsEditing)
        {
            if (!DeveloperMode || cell == null)
            {
                return;
            }

            // CustomCellBase is tested first, so such a cell gets a context-menu item, even if it
            // also implements ILabelEditableCell. Other label-editable cells get tap gestures
            // instead.
            if (allowLabelEditing)
            {
                if (cell is CustomCellBase)
                {
                    RegisterLabelEditing(cell as Cell);
                }
                else if (cell is ILabelEditableCell)
                {
                    RegisterLabelEditing(cell as ILabelEditableCell);
                }
            }

            // For visibility settings, only a CustomCellBase or a ViewCell is handled. Any other
            // cell type is ignored without notice.
            if (allowFieldVisibilitySettingsEditing)
            {
                if (cell is CustomCellBase)
                {
                    RegisterFieldVisibilityEditing(cell as CustomCellBase);
                }
                else if (cell is ViewCell)
                {
                    RegisterFieldVisibilityEditingHeaderCell(cell);
                }
            }
        }

        public void UnregisterEditing(IEditableCell cell, bool disableLabelEditing = false, bool disableFieldVisibilitySettingsEditing = false)
        {
            if (!DeveloperMode || cell == null)
            {
                return;
            }

            // When both flags are set, the full unregister runs and then the per-flag branches run
            // too. Running them again has no further effect: detaching a handler that is not
            // attached does nothing, and a removed menu item is no longer found.
            if (disableLabelEditing & disableFieldVisibilitySettingsEditing)
            {
                UnregisterEditing(cell);
            }

            if (disableLabelEditing)
            {

                if (cell is CustomCellBase)
                {
                    UnregisterLabelEditing(cell as Cell);
                }
                else if (cell is ILabelEditableCell)
                {
                    UnregisterLabelEditing(cell as ILabelEditableCell);
                }
            }

            if (disableFieldVisibilitySettingsEditing)
            {
                if (cell is CustomCellBase)
                {
                    UnregisterFieldVisibilityEditing(cell as CustomCellBase);
                }
                else if (cell is ViewCell)
                {
                    UnregisterFieldVisibilityEditingHeaderCell(cell);
                }
            }
        }

        /// <summary>
        /// Removes whatever this class may have attached, judged only by the cell's type. It does
        /// not reset the IsLabelEditRegistered or IsFieldVisibilitySettingEditRegistered flags.
        /// </summary>
        public void UnregisterEditing(IEditableCell cell)
        {
            if (!DeveloperMode || cell == null)
            {
                return;
            }

            if (cell is ILabelEditableCell)
            {
                UnregisterLabelEditing(cell as ILabelEditableCell);
            }

            if (cell is CustomCellBase)
            {
                UnregisterLabelEditing(cell as Cell);
                UnregisterFieldVisibilityEditing(cell as CustomCellBase);
            }
            else if (cell is ViewCell)
            {
                UnregisterFieldVisibilityEditingHeaderCell(cell);
            }
        }

        #endregion EntryPoints

        #region OnCellTappedRouter

        /// <summary>
        /// Starts at the element's parent rather than the element itself and walks up the Parent
        /// chain. It returns the first IEditableCell it meets, or null once the chain runs out.
        /// </summary>
        private IEditableCell GetCell(Element element)
        {
            if (element?.Parent is IEditableCell)
            {
                return element.Parent as IEditableCell;
            }

            if (element?.Parent != null)
            {
                return GetCell(element.Parent);
            }

            return null;
        }

        /// <summary>
        /// A label that already has a tap recognizer reuses it, and the handler is detached before
        /// being attached, so it is never attached twice even when label and FVS editing both
        /// register the same label.
        /// </summary>
        private void SetupDisplayNameTapGesture(Label displayName)
        {
            // A label that already has a tap recognizer reuses it, and the handler is detached
            // before being attached, so it is never attached twice even when label and FVS
            // editing both register the same label.
            var existingRecognizer = displayName.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (existingRecognizer != null)
            {
                existingRecognizer.Tapped -= OnCellTapped;
                existingRecognizer.Tapped += OnCellTapped;
                return;
            }

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnCellTapped;
            displayName.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private async void OnCellTapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the tapped Label or dirty image, so the cell is found through its
                // ancestors.
                var cell = GetCell(sender as Element);

                // A tap that arrives while another is still being processed is dropped before it
                // is counted.
                if (cell == null || _isProcessingOnCellTapped)
                {
                    return;
                }

                // The counter grows by one per tap, and it is reset to 0 when at least one second
                // has passed since the previous tap. Example: taps at 0 s, 0.4 s and 0.8 s give 1,
                // 2, 3, and the third passes the check below. If the third tap came at 1.9 s
                // instead, it would reset the count to 0.
                _numberOfTaps = _numberOfTaps != 0 && (DateTime.Now.Ticks - _tappedTime) >= TimeSpan.TicksPerSecond ? 0 : _numberOfTaps + 1;

                _tappedTime = DateTime.Now.Ticks;

                // Label taps need three quick taps before anything opens. A tap on any other
                // sender, such as the dirty image, acts at once.
                if (sender is Label && _numberOfTaps < 3)
                {
                    return;
                }

                _isProcessingOnCellTapped = true;
                _numberOfTaps = 0;

                if (cell.IsLabelEditRegistered && cell.IsFieldVisibilitySettingEditRegistered)
                {
                    // A null result ends the handler. Any other result matching neither option,
                    // such as the cancel text, does nothing, and the busy flag is still cleared in
                    // finally.
                    string result = await FormsDialoger.Instance.DisplayActionSheet("What to edit?", LLR.Instance.Cancel, null, new string[2] { "Edit Label", "Edit FVS" });

                    if (result == null)
                    {
                        return;
                    }

                    else if (result == "Edit Label")
                    {
                        EditLabel(cell as ILabelEditableCell);
                    }
                    else if (result == "Edit FVS")
                    {
                        await EditFieldVisibility((cell as Cell)?.BindingContext);
                    }

                }
                else if (cell.IsLabelEditRegistered)
                {
                    EditLabel(cell as ILabelEditableCell);
                }
                else if (cell.IsFieldVisibilitySettingEditRegistered)
                {
                    await EditFieldVisibility((cell as Cell)?.BindingContext);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                _isProcessingOnCellTapped = false;
            }
        }

        #endregion OnCellTappedRouter

        #region EditImplementation

        #region EditLabel

        /// <summary>
        /// Sets the flag that OnCellTapped uses to offer "Edit Label". The label shares its
        /// recognizer through SetupDisplayNameTapGesture, while the dirty image, when present, gets
        /// a new recognizer of its own.
        /// </summary>
        private void RegisterLabelEditing(ILabelEditableCell cell)
        {
            cell.IsLabelEditRegistered = true;

            SetupDisplayNameTapGesture(cell.DisplayName);

            var tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += OnCellTapped;

            if (cell.DirtyImage != null)
            {
                cell.DirtyImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        private void UnregisterLabelEditing(ILabelEditableCell cell)
        {
            // Gathers the tap recognizers of the label, treating a missing label as empty, and of
            // the dirty image. Union drops duplicates before the handler is detached. The
            // recognizers stay on the views; only this class's handler is removed.
            var tappedGestureRecognizer = ((IEnumerable<IGestureRecognizer>)cell.DisplayName?.GestureRecognizers ?? Enumerable.Empty<TapGestureRecognizer>())
                                               .Where(x => x is TapGestureRecognizer);

            if (cell.DirtyImage != null)
            {
                tappedGestureRecognizer = tappedGestureRecognizer.Union(cell.DirtyImage.GestureRecognizers.Where(x => x is TapGestureRecognizer));
            }

            foreach (TapGestureRecognizer gestureRecognizer in tappedGestureRecognizer)
            {
                gestureRecognizer.Tapped -= OnCellTapped;
            }
        }

        private void RegisterLabelEditing(Cell cell)
        {
            // Checks the StyleId lookup first, so repeated registration adds at most one "Edit
            // Label" item per cell.
            if (TryToGetMenuItem(cell, labelStyleId) == null)
            {
                MenuItem item = new MenuItem
                {
                    Text = "Edit Label",
                    Command = new Command(() => EditLabel(cell as ILabelEditableCell)),
                    StyleId = labelStyleId
                };

                TryToModifyMenuItem(cell, item, true);
            }
        }
        private void UnregisterLabelEditing(Cell cell)
        {
            var menuItem = TryToGetMenuItem(cell, labelStyleId);
            if (menuItem != null)
            {
                TryToModifyMenuItem(cell, menuItem, false);
            }
        }


        private void EditLabel(ILabelEditableCell cell)
        {
            // The alert is not awaited, so the method returns while it is still showing.
            if (cell == null)
            {
                FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "Unable to modify the label for the current field/section.", LLR.Instance.Ok);
                return;
            }

            var key = cell.GetKey();

            // With an empty key, a null DM.CDB or no logged-in user, nothing happens and no
            // message is shown.
            if (!string.IsNullOrEmpty(key) && DM.CDB != null)
            {
                if (DependencyManager.GetSetting(x => x.IsLoggedIn()))
                {
                    var page = new LabelDetailPage();

                    // The new entry gets a negative id. Its Value and DefaultValue both start as
                    // the label's current text, and its Culture is the lower-cased system
                    // language.
                    var model = DependencyManager.GetModel(x => x.CreateNew<LocalizedLanguage>(shouldUseNegativeId: true));

                    model.Name = key;

                    model.Culture = Pelravel.MobileServices.CrossGlobalization.Current.SystemLanguage.ToLower();

                    model.Value = LLR.Instance.GetLabel(model.Name);

                    model.DefaultValue = model.Value;

                    model.CompanyId = RENTADEXService.Instance.CompanyId;

                    page.BindingContext = new LabelCellViewModel(model, cell, AppSettings) { IsEditable = true };

                    // The modal push is not awaited, so EditLabel returns before the page appears.
                    FormsNavigator.Instance.PushModalAsync(page);
                }
            }
        }

        #endregion EditLabel

        #region EditFieldVisbilitySetting

        private void RegisterFieldVisibilityEditingHeaderCell(IEditableCell cell)
        {
            // Header cells have only the label tap path. This flag alone makes OnCellTapped offer
            // the visibility edit.
            cell.IsFieldVisibilitySettingEditRegistered = true;
            SetupDisplayNameTapGesture(cell.DisplayName);
        }

        private void UnregisterFieldVisibilityEditingHeaderCell(IEditableCell cell)
        {
            foreach (TapGestureRecognizer gestureRecognizer in ((IEnumerable<IGestureRecognizer>)cell.DisplayName?.GestureRecognizers ?? Enumerable.Empty<TapGestureRecognizer>()).Where(x => x is TapGestureRecognizer))
            {
                gestureRecognizer.Tapped -= OnCellTapped;
            }
        }

        private void RegisterFieldVisibilityEditing(Cell cell)
        {
            if (TryToGetMenuItem(cell, fvsStyleId) == null)
            {
                MenuItem item = new MenuItem
                {
                    Text = "Edit FVS",
                    Command = new Command(() => EditFieldVisibility(cell.BindingContext)),
                    StyleId = fvsStyleId
                };

                TryToModifyMenuItem(cell, item, true);
            }
        }
        private void UnregisterFieldVisibilityEditing(Cell cell)
        {

            var menuItem = TryToGetMenuItem(cell, fvsStyleId);
            if (menuItem != null)
            {
                TryToModifyMenuItem(cell, menuItem, false);
            }
        }

        private async Task<FieldVisibilitySettings> GetFVS(IPropertyCellViewModel cvm)
        {
            // Looks up the setting by the view model's entity type and property name. The query
            // leaves out rows with Platform 'W' and rows marked deleted, and the ? placeholders
            // take the two arguments in order.
            var fvs = await DM.CDB.FindWithQueryAsync<FieldVisibilitySettings>("SELECT * FROM 'FieldVisibilitySettings' WHERE EntityType = ? AND FieldName = ? AND Platform <> 'W' AND IsDeleted = 0", cvm.EntityType, cvm.PropertyName);

            if (fvs == null)
            {
                // When no row is found, a new visible setting is built from the cell view model's
                // sort order, required and editable values.
                fvs = EntityCreator.CreateNewFieldVisibilitySetting(cvm.EntityType, cvm.PropertyName, true, cvm.SortOrder, cvm.Required, cvm.IsEditable);
            }

            // A null ScreenName is normalised to an empty string, so the returned setting never
            // carries null there.
            if (fvs.ScreenName == null)
            {
                fvs.ScreenName = string.Empty;
            }

            return fvs;
        }

        private async Task EditFieldVisibility(object cellBindingContext)
        {
            bool allowShowOnMobileToChange = true;
            bool allowRequiredToChange = true;
            bool allowEditableToChange = true;

            FieldVisibilitySettings fvs = null;

            bool isReq = false;

            // Only an IPropertyCellViewModel binding context can yield a setting. Any other
            // context, including null, leaves fvs null and ends in the warning below.
            if (cellBindingContext is IPropertyCellViewModel)
            {
                var cvm = cellBindingContext as IPropertyCellViewModel;

                fvs = await GetFVS(cvm);

                // When the entity type marks the property as required, the Required and
                // ShowOnMobile toggles are locked. Example: AllowRequiredToChange true with isReq
                // true gives allowRequiredToChange false.
                isReq = cvm.EntityType.IsPropertyRequired(cvm.PropertyName);

                allowRequiredToChange = cvm.AllowRequiredToChange && !isReq;

                allowEditableToChange = cvm.AllowEditableToChange;

                allowShowOnMobileToChange = cvm.AllowShowOnMobileToChange && !isReq;

            }

            if (fvs == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "Unable to modify the field visibility setting for the current field/section.", LLR.Instance.Ok);

                return;
            }

            if (isReq)
            {
                fvs.Required = true;
            }

            // The detail view model receives only fvs.Id, so the setting is written first,
            // including a newly created one, together with any forced Required value.
            await DM.CDB.InsertOrUpdateAsync(fvs);

            var page = ViewFactory.CreatePage<FieldVisibilitySettingsDetailViewModel>(new FieldVisibilitySettingsDetailViewModel(fvs.Id, allowShowOnMobileToChange, allowRequiredToChange, allowEditableToChange));

            await FormsNavigator.Instance.PushModalAsync(page);
        }

        #endregion EditFieldVisbilitySetting

        #region Core
        private MenuItem TryToGetMenuItem(Cell cell, string styleId)
        {
            try
            {
                // Gives null for a null cell, null ContextActions or no item with the StyleId. A
                // NullReferenceException raised during the search is caught and also gives null.
                return cell?.ContextActions?.FirstOrDefault(x => x.StyleId == styleId);
            }
            catch(NullReferenceException ex)
            {}

            return null;
        }

        
        /// <summary>
        /// Adds the item when shouldAdd is true and removes it otherwise. A null cell or a null
        /// ContextActions makes the call a no-op, and a NullReferenceException is caught.
        /// </summary>
        private void TryToModifyMenuItem(Cell cell, MenuItem menuItem, bool shouldAdd)
        {
            try
            {
                if (shouldAdd)
                {
                    cell?.ContextActions?.Add(menuItem);
                }
                else
                {
                    cell?.ContextActions?.Remove(menuItem);
                }
            }
            catch(NullReferenceException ex)
            { }
        }

        #endregion Core
        #endregion EditImplementation
    }
}
