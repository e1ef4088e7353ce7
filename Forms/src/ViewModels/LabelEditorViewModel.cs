/*
 * Lists localized label rows for one culture, narrowed by search words and capped at 150 rows when
 * there is no search text, and opens a modal detail page to edit or add a label.
 * ExecuteSearchCommand picks the culture from the selected index, or else the system language, or
 * else English. It queries the rows, fills the culture list from the table on the first search,
 * then syncs the index without starting another search. Changing CurrentCultureIndex through its
 * setter cancels pending work and reruns the search, and a new label goes through the same detail
 * page as existing ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using SQLite;
using ViewModels;

namespace Forms.ViewModels
{
    [ViewType(typeof(LabelEditorPage))]
    public class LabelEditorViewModel : EditorListViewModel
    {
        /// <summary>
        /// Last fallback when the system language cannot be read.
        /// </summary>
        private const string _englishCultureCode = "en-us";

        /// <summary>
        /// -1 means no culture is chosen yet, so the search falls back to the system language.
        /// </summary>
        private int _currentCultureIndex = -1;
        private IList<string> _cultureItemSource;
        private ICommand _addLabelCommand;
        
        public LabelEditorViewModel()
        {
            SetTitle(LLR.Instance.LabelEditor);
        }

        public int CurrentCultureIndex
        {
            get => _currentCultureIndex;
            set => SetProperty(ref _currentCultureIndex, value, CurrentCultureIndexChanged);
        }

        private void CurrentCultureIndexChanged(int newValue)
        {
            CancelAndResetToken();
            // The returned task is discarded, so the setter does not wait for the search to
            // finish.
            _ = ExecuteSearchCommand(default);
        }

        public IList<string> CultureItemSource
        {
            get => _cultureItemSource;
            set => SetProperty(ref _cultureItemSource, value);
        }

        public ICommand AddLabelCommand => _addLabelCommand ?? (_addLabelCommand = new AsyncRelayCommand(AddNewLabelAsync));

        public Task AddNewLabelAsync(CancellationToken token = default)
        {
            var localizedLanguage = DependencyManager.GetModel<LocalizedLanguage>(x => x.CreateNew<LocalizedLanguage>(-1));
            // A new label starts blank, in the lowercased system language, and can be deleted.
            localizedLanguage.SetValueAndDefault(string.Empty);
            localizedLanguage.Name = string.Empty;
            localizedLanguage.Culture = CrossGlobalization.Current.SystemLanguage.ToLower();
            localizedLanguage.CanDelete = true;

            localizedLanguage.CompanyId = RENTADEXService.Instance.CompanyId;

            // The cell takes its editability from the new model.
            var labelCellViewModel = new LabelCellViewModel(localizedLanguage, AppSettings) { IsEditable = localizedLanguage.isEditable };

            return DisplayDetailPage(labelCellViewModel);
        }

        protected override async Task ExecuteSearchCommand(CancellationToken token = default)
        {
            // With no search text at most 150 rows load; any search returns every match.
            var limitNumber = string.IsNullOrWhiteSpace(SearchText) ? $"LIMIT {150}" : string.Empty;

            // For example, index 2 picks CultureItemSource[2], while index -1 uses the lowercased
            // system language, or "en-us" if that is null.
            var culture = CurrentCultureIndex >= 0 ? CultureItemSource[CurrentCultureIndex] : CrossGlobalization.Current?.SystemLanguage?.ToLower() ?? _englishCultureCode;

            // The culture is passed as a query parameter; the search clauses and limit are
            // appended as SQL text.
            var labels = await DM.CDB.QueryAsync<LocalizedLanguage>($"SELECT * FROM {nameof(LocalizedLanguage)} WHERE Culture = ? {GetSearchQuerySection(SearchText)} {limitNumber}", culture);
            // The culture list is built only once, from every distinct culture in the table,
            // lowercased so it matches the lowercased culture used for lookups.
            if (CultureItemSource == null)
            {
                var allCultures = await DM.CDB.QueryAsync<LocalizedLanguage>($"SELECT DISTINCT {nameof(LocalizedLanguage.Culture)} FROM {nameof(LocalizedLanguage)}");
                CultureItemSource = allCultures.Select(x => x.Culture.ToLower()).ToList();
            }

            // Gives -1 when the culture has no rows, such as a system language with no labels.
            var newCurrentCultureIndex = CultureItemSource.IndexOf(CultureItemSource.FirstOrDefault(x => x == culture));
            if (newCurrentCultureIndex != CurrentCultureIndex)
            {
                // Writing the field directly and raising the notification by hand skips the setter
                // callback, which would start another search.
                _currentCultureIndex = newCurrentCultureIndex;
                OnPropertyChanged(nameof(CurrentCultureIndex));
            }

            // Rows are kept only on an exact culture match before being wrapped as cell view
            // models.
            Reset(labels.WhereSelect(x => x.Culture == culture, x => CellProvider.Instance.GetLabelCellViewModel(x)));
        }

        protected override Task DisplayDetailPage(EntityCellViewModel ecvm)
        {
            // Cells of any other type are ignored and the task completes at once.
            var entityCellViewModel = ecvm as LabelCellViewModel;
            if (entityCellViewModel == null)
            {
                return Task.CompletedTask;
            }

            // The detail page always opens editable, for new and existing labels alike.
            var page = new LabelDetailPage { BindingContext = entityCellViewModel, IsReadOnly = false};
            return FormsNavigator.Instance.PushModalAsync(page);
        }

        protected override string GetSearchQuerySection(string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return string.Empty;
            }

            // Each distinct word adds its own AND clause, so every word must appear in Name or
            // Value. For example, "Save  save'x" becomes two clauses, for save and save''x. Quotes
            // are doubled because the words are placed straight into the SQL text.
            return searchText.ToLower()
                              .Split(' ')
                              .Where(x => !string.IsNullOrWhiteSpace(x))
                              .Select(x => x.Replace("'", "''"))
                              .Distinct()
                              .Aggregate(string.Empty, (current, s) => current + $"AND (Name LIKE '%{s}%' OR Value LIKE '%{s}%')");
        }
    }
}
