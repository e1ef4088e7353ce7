/*
 * Loads every undeleted meter type in sort order and attaches each one's default unit of measure.
 * The units come from a single query of undeleted units, kept as a dictionary. Each meter type
 * then becomes a pick cell. Picking works as in the inventory picker: at most one pick, read by
 * EntityId. The placeholder and the results label come from the loaded count.
 */
using System.Linq;
using System.Threading.Tasks;

using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Providers;
using Forms.Views;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks the meter type of a new equipment meter; CollectData gives the picked type's id (0
    /// when the page is left without one).
    /// </summary>
    [ViewType(typeof(NewMeterTypeSelectPage))]
    public class NewEquipmentMeterSelectViewModel : PickListViewModel<int, ICellViewModel>
    {
        private string _placeHolderText = LLR.Instance.Search;
        private string _resultsLabel;
        private bool _resultsLabelVisible;

        public NewEquipmentMeterSelectViewModel() : base(x => x?.IsAdded ?? false, x => x.EntityId, 1)
        {
            LocalizationKey = LLR.Instance.MeterType;
            SearchEnabled = true;
        }

        public string PlaceHolderText
        {
            get => _placeHolderText;
            set => SetProperty(ref _placeHolderText, value);
        }

        public string ResultsLabel
        {
            get => _resultsLabel;
            set => SetProperty(ref _resultsLabel, value);
        }

        public bool ResultsLabelVisible
        {
            get => _resultsLabelVisible;
            set => SetProperty(ref _resultsLabelVisible, value);
        }

        public override async Task LoadData()
        {
            var meterTypes = await DM.CDB.QueryAsync<MeterType>("SELECT * FROM MeterType WHERE IsDeleted = 0 ORDER BY SortOrder");
            // Units are read once and keyed by Id, so each meter type's lookup is a dictionary hit
            // rather than a query.
            var unitsOfMeasure = (await DM.CDB.QueryAsync<UnitOfMeasure>("SELECT * FROM UnitOfMeasure WHERE IsDeleted = 0")).ToDictionary(x => x.Id);
            foreach (var meterType in meterTypes)
            {
                // A NULL Location becomes false before the cells are built.
                meterType.Location = meterType.Location ?? false;
                // No default unit id, or an id that matches no undeleted unit, leaves
                // DefaultUnitOfMeasure null.
                meterType.DefaultUnitOfMeasure = meterType.DefaultUnitOfMeasureId.HasValue && unitsOfMeasure.TryGetValue(meterType.DefaultUnitOfMeasureId.Value, out var unit) ? unit : null;
            }

            PlaceHolderText = $"{LLR.Instance.Search} {meterTypes.Count} {LLR.Instance.MobileItems}";
            ResultsLabel = string.Format(LLR.Instance.MobileResults, meterTypes.Count);
            // Shown only when no meter type loaded.
            ResultsLabelVisible = meterTypes.Count == 0;
            await ResetAsync(meterTypes.Select(x => (ICellViewModel)CellProvider.Instance.GetMeterTypesCellViewModel(x)));
        }
    }
}
