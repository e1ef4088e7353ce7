/*
 * Builds an editable, searchable list of settings and option definitions, split into a Settings
 * section and an Options section. Initialize loads both definition lists, LoadData turns each
 * definition into a typed property cell, and PerformGrouping places the cells into sections. Only
 * option cells are wired to OnValueChanged, which commits an unused option or clears an existing
 * one and then alerts the user. Periodic app services are stopped while the page is shown and
 * restarted, after a settings reload, when it is left, with picker screens exempt from both steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using ViewModels;
using ViewModels.Infos;
using Common.Attributes;
using Forms.Views;
using Xamarin.Forms;
using Common.Factory;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, null, 0, true, null, true, false, false, false, false, true, false)]
    public class OptionsSettingsEditorViewModel : GroupedListViewModel<SectionViewModel<IPropertyCellViewModel, SectionInfo<IPropertyCellViewModel>>, SectionInfo<IPropertyCellViewModel>, IPropertyCellViewModel, CollectionPageInfo<SectionViewModel<IPropertyCellViewModel, SectionInfo<IPropertyCellViewModel>>>>
    {
        /// <summary>
        /// Filled by Initialize and read by LoadData, so Initialize must finish first or LoadData
        /// will dereference null.
        /// </summary>
        List<SettingOptionDefinition> CurrentSettings;
        /// <summary>
        /// OnValueChanged searches this list and updates the matching entries in place.
        /// </summary>
        List<SettingOptionDefinition> CurrentOptions;

        /// <summary>
        /// Set only once the services have actually been stopped, so disappearing restarts them
        /// only after a matching stop.
        /// </summary>
        private bool _hasStoppedServices;

        public OptionsSettingsEditorViewModel()
            : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<IPropertyCellViewModel, SectionInfo<IPropertyCellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<IPropertyCellViewModel, SectionInfo<IPropertyCellViewModel>>>()))
        {
            SetTitle("Company Options and Settings");

            DisplayOrderHeader = false; //We dont need Order header
        }


        protected override void ReleaseManagedResources()
        {
            // Option cells are subscribed in SetupPropertyCellViewModel. Removing the handler from
            // settings cells, which were never subscribed, does nothing.
            foreach (var copyEntity in Contents)
            {
                if (copyEntity is null) continue;

                foreach (IPropertyCellViewModel property in copyEntity.Items)
                {
                    property.ValueChanged -= OnValueChanged;
                }
            }
            base.ReleaseManagedResources();
        }

        protected async override Task PerformGrouping(IEnumerable<IPropertyCellViewModel> cells)
        {
            // Cells whose GroupID is neither "Settings" nor "Options" fall into no section and are
            // not shown.
            var sections = CreateSectionCollection().ToList();

            string settingsTitle = "Settings";
            //Build category
            sections.Add(CreateSection(settingsTitle, 1, cells.Where(x => x.GroupID == settingsTitle)));

            string optionsTitle = "Options";

            sections.Add(CreateSection(optionsTitle, 2, cells.Where(x => x.GroupID == optionsTitle)));

            await ResetAsync(sections);

            // The text search is run again after the 100 ms wait, so any active filter applies to
            // the newly reset sections.
            await Task.Delay(100);

            await PerformTextSearch();
        }

        public override async Task LoadData()
        {
            // Union, unlike Concat, drops any cell that is equal to a cell already yielded.
            var combinedCells = CurrentSettings.Select(GetViewModel).Union(CurrentOptions.Select(GetViewModel));

            await PerformGrouping(combinedCells);
        }

        public override async Task Initialize()
        {
            CurrentSettings = await SettingsAbstraction.GetSettingDefinitions();
            CurrentOptions = SettingsAbstraction.GetOptionDefinitions();

            await base.Initialize();
        }

        private void SetupOSInfo<TResult>(IPropertyCellInfo<TResult> info, string group, int entityId,
            string entityType)
        {
            info.GroupID = group;
            info.AllowFVSEditing = false;
            info.IsLabelEditable = false;
            info.EntityId = entityId;
            info.EntityType = entityType;
        }

        private void SetupPropertyCellViewModel<TResult>(IPropertyCellViewModel property,
            IPropertyCellInfo<TResult> info, SettingOptionDefinition def, string entityType, bool isSettings,
            bool showDefaultInTitle)
        {
            // GroupID is taken from the definition's EntityType, which is how PerformGrouping's
            // title filter sorts the cells into sections.
            SetupOSInfo(info, def.EntityType, def.EntityId, entityType);

            property.IsEditable = def.EditableOnMobile;

            // An EntityId of 0 marks a definition with no stored entity. Its title is marked as
            // not in use.
            if (info.EntityId == 0)
            {
                SetupUnused(property, showDefaultInTitle ? def.DefaultValue : null);
            }

            // Only option cells react to edits. Settings cells are not committed from this page.
            if (!isSettings)
            {
                property.ValueChanged += OnValueChanged;
            }
        }

        private void SetupUnused(IPropertyCellViewModel property, object defaultValue)
        {
            // With Title "Timeout" and default 30 the result is: Timeout - Not currently in use  -
            // Default Value: "30". A null default leaves only a trailing space after "use".
            var defaultValueMaybe = defaultValue == null ? string.Empty : $@" - Default Value: ""{defaultValue}""";
            property.SetTitle($"{property.Title} - Not currently in use {defaultValueMaybe}");
        }

        private IPropertyCellViewModel GetViewModel(SettingOptionDefinition def)
        {
            // Settings always keep their own name. An option keeps its name only while unused
            // (EntityId 0) and is otherwise labelled "Value". OnValueChanged relies on this to
            // tell the two option states apart.
            var isSetting = def.EntityType == "Settings";
            var name = isSetting || def.EntityId == 0 ? def.Name : "Value";
            // Unused definitions get the "NOUPDATE" entity type; OnValueChanged replaces it with
            // the real type once a value is committed.
            var entityType = def.EntityId == 0 ? "NOUPDATE" : def.EntityType;

            // A missing or unrecognised ValueType falls through to the boolean cell.
            switch (def?.ValueType?.ToLower())
            {
                case "int32":
                    var intProp = CellProvider.Instance.GetInteger(name, def.ValueAsInt, def.Name,
                        new OptionsSettingsValueHandler<int?>());
                    SetupPropertyCellViewModel(intProp, intProp.Info, def, entityType, isSetting, true);
                    // The comparison string is set before the "[Obsolete]" prefix but after the
                    // not-in-use suffix, so search matches the suffix but not the prefix.
                    intProp.SetComparisonString(intProp.Title.ToLower());
                    intProp.IsEnabled = !def.IsObsolete;

                    if (def.IsObsolete)
                    {
                        intProp.SetTitle($"[Obsolete] {intProp.Title}");
                    }
                    return intProp;
                case "double":
                    var doubleProp = CellProvider.Instance.GetDecimal(name, def.ValueAsDecimal, def.Name,
                        new OptionsSettingsValueHandler<decimal?>());
                    SetupPropertyCellViewModel(doubleProp, doubleProp.Info, def, entityType, isSetting, true);
                    doubleProp.SetComparisonString(doubleProp.Title.ToLower());
                    doubleProp.IsEnabled = !def.IsObsolete;

                    if (def.IsObsolete)
                    {
                        doubleProp.SetTitle($"[Obsolete] {doubleProp.Title}");
                    }
                    return doubleProp;
                case "string":
                    var stringProp = CellProvider.Instance.GetString(name, def.ValueAsString, -1, def.Name,
                        new OptionsSettingsValueHandler<string>());
                    SetupPropertyCellViewModel(stringProp, stringProp.Info, def, entityType, isSetting, true);
                    stringProp.SetComparisonString(stringProp.Title.ToLower());
                    stringProp.IsEnabled = !def.IsObsolete;

                    if (def.IsObsolete)
                    {
                        stringProp.SetTitle($"[Obsolete] {stringProp.Title}");
                    }

                    return stringProp;
                case "boolean":
                default:
                    // An unused boolean shows its default in a subtitle, so its title is built
                    // with showDefaultInTitle false to avoid repeating it.
                    var booleanProp = def.EntityId == 0
                        ? CellProvider.Instance.GetBoolWithSubtitle(name, def.ValueAsBool, !isSetting, def.Name,
                            $"Default Value: {def.DefaultValue}", false, new OptionsSettingsValueHandler<bool?>())
                        : CellProvider.Instance.GetBool(name, def.ValueAsBool, !isSetting, def.Name,
                            new OptionsSettingsValueHandler<bool?>());
                    SetupPropertyCellViewModel(booleanProp, booleanProp.Info, def, entityType, isSetting, false);
                    booleanProp.SetComparisonString(booleanProp.Title.ToLower());
                    booleanProp.IsEnabled = !def.IsObsolete;

                    if (def.IsObsolete)
                    {
                        booleanProp.SetTitle($"[Obsolete] {booleanProp.Title}");
                    }
                    return booleanProp;
            }
        }

        async void OnValueChanged(object sender, EventArgs e)
        {
            if (!(sender is IPropertyCellViewModel property))
                return;

            // An unused option cell still carries the definition's name. An active one is named
            // "Value" and is matched by EntityId.
            var currentDef =
                CurrentOptions.FirstOrDefault(x => x.Name == property.PropertyName ||
                                                   (property.PropertyName == "Value" && x.EntityId == property.EntityId));

            if (currentDef is not null)
            {
                if (property.PropertyName == "Value")
                {
                    // An active option cleared to blank or whitespace is returned to the unused
                    // state locally: EntityId 0, "NOUPDATE", and its own name again. A non-blank
                    // edit to an active option changes nothing here.
                    if (string.IsNullOrWhiteSpace(property.GetPropertyValue()?.ToString()))
                    {
                        currentDef.EntityId = 0;
                        currentDef.Value = null;
                        property.EntityId = 0;
                        property.EntityType = "NOUPDATE";
                        property.PropertyName = currentDef.Name;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSuccess,
                                string.Format(LLR.Instance.MobileOptionDeleted, currentDef.Name), LLR.Instance.Ok);
                        });
                    }
                }
                else
                {
                    // Any edit to an unused option commits the value first; the cell then takes
                    // the definition's EntityId and type and is renamed "Value", so later edits
                    // take the branch above.
                    await currentDef.CommitValue(property.GetPropertyValue());
                    property.EntityId = currentDef.EntityId;
                    property.EntityType = currentDef.EntityType;
                    property.PropertyName = "Value";

                    // This handler is async void and may resume off the main thread, so the alert
                    // is marshalled back onto it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileSuccess,
                            String.Format(LLR.Instance.MobileOptionCreated, currentDef.Name), LLR.Instance.Ok);
                    });
                }
            }
        }

        public override async Task OnViewAppearing()
        {
            // Returning from a picker screen only clears the flag. Services stay stopped and base
            // appearing logic is skipped.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return;
            }
            await base.OnViewAppearing();
            if (!_hasStoppedServices)
            {
                // The services are stopped only on the first appearance after a restart, guarded
                // by the flag.
                await MobileApp.CurrentApp.StopPeriodicServices();
                _hasStoppedServices = true;
            }
        }

        public override async Task OnViewDisappearing()
        {
            // The flag is left set, so the next OnViewAppearing knows it is returning from the
            // picker and clears it.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return;
            }

            if (_hasStoppedServices)
            {
                // Settings are reloaded before services restart, so the services start with any
                // values changed on this page.
                await SettingsAbstraction.ReloadSettings();
                await MobileApp.CurrentApp.StartPeriodicServices();
                _hasStoppedServices = false;
            }
            await base.OnViewDisappearing();
        }
    }
}
