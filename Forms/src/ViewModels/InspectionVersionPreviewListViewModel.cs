/*
 * Lists every non-deleted version of one inspection number, newest version first, as preview
 * cells. LoadData fills the list from the local database. Selecting a cell opens that version in a
 * new InspectionResultViewModel with the complete button hidden. A flag stops a second open from
 * starting while one is still in progress.
 */
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Providers;
using Forms.Views;

using SQLite;

using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using ViewModels;
using ViewModels.Infos;
using Common.Attributes;
using Common.Factory;

using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class InspectionVersionPreviewListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// The inspection number whose versions are listed. It is bound as the query parameter in
        /// LoadData.
        /// </summary>
        private readonly string _currentInspectionNumber;

        private bool _isOpeningInspection;
        public InspectionVersionPreviewListViewModel(string inspectionNumber)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _currentInspectionNumber = inspectionNumber;
            LocalizationKey = LLR.Instance.InspectionsKey;
            Icon = ImagesHelper.Instance.InspectionMenu;
            DisplayOrderHeader = false;
            SetTitle(LLR.Instance.MobileSelectInspectionVersion);
        }

        public async override Task LoadData()
        {
            // Only these columns are selected, so any other Inspection property on the loaded rows
            // keeps its default value.
            var includeProperties = new List<string> {
                    nameof(Inspection.Id),
                    nameof(Inspection.InspectionName),
                    nameof(Inspection.InspectionNumber),
                    nameof(Inspection.VersionNumber),
                    nameof(Inspection.Active),
                    nameof(Inspection.Published),
                    nameof(Inspection.IsMain),
                    nameof(Inspection.IsCustomerSurvey)
            };
            // The inspection number is bound through the ? placeholder. Ordering by VersionNumber
            // DESC puts the highest version at the top.
            var results = await DM.CDB.QueryAsync<Inspection>($"SELECT {string.Join(",", includeProperties)} " +
                $" FROM {nameof(Inspection)} WHERE {nameof(Inspection.IsDeleted)} = 0 " +
                $"AND {nameof(Inspection.InspectionNumber)} = ? " +
                $"ORDER BY {nameof(Inspection.VersionNumber)} DESC", _currentInspectionNumber);

            // Reset replaces the whole list with one preview cell per loaded version.
            Reset(results.Select(x => CellProvider.Instance.GetInspectionVersionPreviewCellViewModel(x)));
        }

        protected async override Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Cells that are not entity cells carry no EntityId and are ignored.
            if (!(o is EntityCellViewModel entityCell) || !(entityCell is EntityCellViewModel cell))
            {
                return;
            }
            
            // Ignores taps while a page is still being opened, so fast double taps do not push two
            // pages.
            if(_isOpeningInspection)
            {
                return;
            }
            _isOpeningInspection = true;
            var entityId = cell.EntityId;

            var inspectViewModel = new InspectionResultViewModel(0, entityId, 0, false, true);
            await inspectViewModel.Initialize();

            // Set after Initialize, so the completion button stays hidden for this preview.
            inspectViewModel.CanDisplayCompleteButton = false;

            var view = ViewFactory.CreatePage(inspectViewModel);
            // Because of ConfigureAwait(false), the flag reset that follows may run on a thread
            // other than the UI thread.
            await FormsNavigator.Instance.PushPageAsync(view, false).ConfigureAwait(false);
            _isOpeningInspection = false;
        }
    }
}
