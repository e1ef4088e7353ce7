/*
 * Base view model for list cells that show a serviceable item, either Equipment or a RepairItem,
 * tied to the order cached in ViewModelCache. The constructor builds a comma-joined coordinate
 * string from the equipment's latitude and longitude and picks the action-item button text for the
 * platform. Subclasses set ServicableItem and ServicableItemType before calling Init, because the
 * incomplete-work lookup returns early while ServicableItem is null. When the setting allows, Init
 * queries the local database for incomplete inspections or segment tasks and reveals the
 * action-item button. LocationCommand opens a map app on the stored coordinate,
 * ActionItemButtonCommand pushes the incomplete-action-item list, and PromoteCommand makes a
 * repair item from this entity.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public abstract class BaseServiceableItemCellViewModel : EntityCellViewModel
    {
        private string _currentLocation;
        private bool _hasLocation;
        private string _buttonText;
        private string _servicableItemType;
        private ModelEntity _servicableItem;
        private bool _actionItemVisibility;
        private ICommand _locationCommand;
        private Command _actionItemButtonCommand;
        private ICommand _promoteCommand;

        protected BaseServiceableItemCellViewModel(int id, Equipment equipment, IAppSettings appSettings) :
            base(DependencyManager.GetInfo<global::ViewModels.Infos.CellInfo>(x => x.CreateCell(null)), id, appSettings)
        {
            // A null equipment yields no location, and CurrentLocation becomes an empty string.
            var hasLocation = equipment != null && CheckLocation(equipment.Latitude, equipment.Longitude);
            HasLocation = hasLocation;
            // Invariant culture keeps '.' as the decimal mark so the comma stays the only
            // separator; for example, 51.5 and -0.12 give "51.5,-0.12".
            CurrentLocation = hasLocation ? string.Join(",", equipment.Latitude.Value.ToString(CultureInfo.InvariantCulture), equipment.Longitude.Value.ToString(CultureInfo.InvariantCulture)) : string.Empty;

            ButtonText = LLR.Instance.ActionItemButton;
            // iOS gets the single-line variant of the button label in place of the default set
            // just above.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ButtonText = LLR.Instance.ActionItemButtonSingleLine;
            }

            // The button stays hidden until the lookup started by Init finds incomplete work.
            ActionItemVisibility = false;
        }

        /// <summary>
        /// The lookup runs only when MobileShowIncompleteActionItemsOnServiceItem is on. Because
        /// the method is async void, the caller does not wait, so ActionItemVisibility may change
        /// after construction finishes.
        /// </summary>
        public async void Init()
        {
            if (SettingsAbstraction.Instance.MobileShowIncompleteActionItemsOnServiceItem)
            {
                await FindSegemntTasksAndInspections();
            }
        }

        public string CurrentLocation
        {
            get => _currentLocation;
            set => SetProperty(ref _currentLocation, value);
        }

        public bool HasLocation
        {
            get => _hasLocation;
            set => SetProperty(ref _hasLocation, value);
        }

        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        public string ServicableItemType
        {
            get => _servicableItemType;
            set => SetProperty(ref _servicableItemType, value);
        }

        public ModelEntity ServicableItem
        {
            get => _servicableItem;
            set => SetProperty(ref _servicableItem, value);
        }

        public bool ActionItemVisibility
        {
            get => _actionItemVisibility;
            set => SetProperty(ref _actionItemVisibility, value);
        }

        /// <summary>
        /// The command is built on first access and reused afterwards, and its handler runs
        /// ExecuteLocationCommand through AsyncHelper.RunAsync.
        /// </summary>
        public ICommand LocationCommand => _locationCommand ??
            (_locationCommand = new Command(() => AsyncHelper.RunAsync(ExecuteLocationCommand)));

        private async Task ExecuteLocationCommand()
        {
            if (HasLocation)
            {
                await GetLocationAction(CurrentLocation);
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning,
                    LLR.Instance.MobileNoAssociatedLocationError,
                    LLR.Instance.Cancel);
            }
        }

        /// <summary>
        /// The coordinate is URL-encoded, so the comma becomes %2C, and put into one of three map
        /// URL schemes chosen by DeviceHelper.OnPlatform. Any exception from building or opening
        /// the URI is reported to analytics and shown as an alert instead of propagating.
        /// </summary>
        private async Task GetLocationAction(string location)
        {
            var encodedLocation = WebUtility.UrlEncode(location);
            try
            {
                Device.OpenUri(new Uri(DeviceHelper.OnPlatform(
                    "http://maps.apple.com/?q=" + encodedLocation,
                    "geo:0,0?q=" + encodedLocation,
                    "bingmaps:?where=" + encodedLocation)));
            }
            catch (Exception e)
            {
                CrossAnalytics.Current.Report(e, default(ExceptionLevel));
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileFailedToOpenMapUrlTitle,
                    LLR.Instance.MobileFailedToOpenMapUrl,
                    LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// Coordinates count only when both exist and neither is exactly zero, so a latitude of 0
        /// with a longitude of 12.5 means no location.
        /// </summary>
        private bool CheckLocation(double? latitude, double? longitude)
        {
            return latitude.HasValue && longitude.HasValue && latitude.Value != 0d && longitude.Value != 0d;
        }

        /// <summary>
        /// The command is created once, and its async void handler means the command does not wait
        /// for the navigation.
        /// </summary>
        public Command ActionItemButtonCommand => _actionItemButtonCommand ??
            (_actionItemButtonCommand = new Command(ActionItemButtonExecuteCommand));

        /// <summary>
        /// The list page receives the same item and type that this cell holds.
        /// </summary>
        public async void ActionItemButtonExecuteCommand()
        {
            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(
                new IncompleteActionItemListViewModel(ServicableItem, ServicableItemType)));
        }

        /// <summary>
        /// Repair-item cells get null, so a bound control has no command. Other cells get a cached
        /// command that makes a repair item from this entity's id without awaiting the result.
        /// </summary>
        public ICommand PromoteCommand
        {
            get
            {
                if (this is RepairItemCellViewModel)
                {
                    return null;
                }

                return _promoteCommand ?? (_promoteCommand = new Command(() =>
                    EquipmentRepairItemHelper.Instance.MakeRepairItemFromEquipment(EntityId, null, true).ConfigureAwait(false)));
            }
        }

        protected override string GetDefaultComparisonString()
        {
            return GetAggregatedPropertiesForComparison();
        }

        /// <summary>
        /// This only ever sets ActionItemVisibility to true and never back to false. Any type other
        /// than the two cases falls through the switch and does nothing.
        /// </summary>
        private async Task FindSegemntTasksAndInspections()
        {
            if (ServicableItem == null)
            {
                return;
            }

            switch (ServicableItemType)
            {
                case nameof(Equipment):
                {
                    var equipment = await DM.CDB.GetByIdAsync<Equipment>(ServicableItem.Id);
                    // The equipment's inspection order lines on the cached order get their
                    // InspectionResult attached, so IsIncompleteInspection can read
                    // CompletedDateTime.
                    var inspectionOrderLines = await DM.CDB.GetInspectionOrderLinesForEquipment(equipment, ViewModelCache.Instance.OrderId, Array.Empty<int>());

                    foreach (var orderLine in inspectionOrderLines.Where(x => x.InspectionResultId.HasValue))
                    {
                        orderLine.InspectionResult = await DM.CDB.GetByIdAsync<InspectionResult>(orderLine?.InspectionResultId);
                    }

                    if (inspectionOrderLines.Any(IsIncompleteInspection))
                    {
                        ActionItemVisibility = true;
                    }
                    break;
                }
                case nameof(RepairItem):
                {
                    var repairItem = await DM.CDB.GetByIdAsync<RepairItem>(ServicableItem.Id);
                    // Repair items count both inspection order lines and segment tasks on the
                    // order. Results that are already loaded are not fetched again.
                    var orderLines = await DM.CDB.GetAllOrderLines(ViewModelCache.Instance.OrderId, "REPAIR_ITEM", ServicableItem.Id, null);
                    var segmentTasks = await DM.CDB.GetOrderSegmentTasks(ViewModelCache.Instance.OrderId, null, repairItem);

                    foreach (var orderLine in orderLines.Where(x => x.InspectionResultId.HasValue && x.InspectionResult == null))
                    {
                        orderLine.InspectionResult = await DM.CDB.GetByIdAsync<InspectionResult>(orderLine.InspectionResultId);
                    }

                    var incompleteInspections = orderLines.Where(IsIncompleteInspection);
                    // Comparing with != true treats a null IsCompleted as incomplete.
                    var incompleteTasks = segmentTasks.Where(x => x.IsCompleted != true);

                    if (incompleteInspections.Any() || incompleteTasks.Any())
                    {
                        ActionItemVisibility = true;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// A line counts only if it has an InspectionId, so lines without one are never incomplete.
        /// It is incomplete when no result is linked or the linked result has no CompletedDateTime.
        /// </summary>
        private static bool IsIncompleteInspection(OrderLine orderLine)
        {
            return orderLine.InspectionId.HasValue &&
                (!orderLine.InspectionResultId.HasValue || orderLine.InspectionResult?.CompletedDateTime == null);
        }
    }
}
