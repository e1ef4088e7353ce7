/*
 * Builds the order detail screen for the order and appointment held in ViewModelCache.Instance.
 * LoadDataAction loads the open appointment status ids first, because LoadAppointmentData filters
 * and picks appointments by those ids. It then loads the related call and the site details, and
 * GenerateCellCollection turns everything into sections. The left and right arrows change
 * CurrentAppointmentIndex, which moves the cached appointment and rebuilds every section.
 * Pull-to-refresh sends the ids behind cells with missing data to the sync controller before it
 * reloads. The cancel action deletes the cached order together with its segments and appointments.
 */
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Providers;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Forms.Views;
using ViewModels;
using Xamarin.Forms;
using Forms.Extensions;

namespace Forms.ViewModels
{
    [ViewType(typeof(OrderPage))]
    public class OrderViewModel : MultiEntityListViewModel
    {
        private bool _showMultiDetail;

        /// <summary>
        /// Status picker cell found in the appointment section by GenerateCellCollection. It is
        /// kept so ReleaseManagedResources can hand it back to the cache.
        /// </summary>
        private IPickerCellViewModel _appointmentStatusViewModel;

        /// <summary>
        /// May be set to null by LoadAppointmentStatuses when the query yields null. The getter
        /// then puts an empty list in its place, so Contains calls never hit null.
        /// </summary>
        private List<int?> _openAppointmentStatusIds;

        /// <summary>
        /// Row count of the whole SiteDetails table, read only on the first load. When it is zero,
        /// LoadSiteDetails is never called.
        /// </summary>
        private int _siteDetailsCount;
        /// <summary>
        /// LoadSiteDetails writes this field directly, not through SiteDetailsList, so no change
        /// notice is raised. GenerateCellCollection reads the value when it rebuilds.
        /// </summary>
        private List<SiteDetailsData> _siteDetails;
        /// <summary>
        /// Extra entity types passed with the order's visibility settings, so Customer fields are
        /// included in the order section.
        /// </summary>
        private List<string> otherTypes = new List<string> { "Customer" };

        /// <summary>
        /// Cancel collects the Order row, its OrderSegment rows and its Appointment rows, all
        /// looked up by the cached OrderId. It removes them in one DeleteAllAsync call, then
        /// replaces the detail page with a fresh order list.
        /// </summary>
        public OrderViewModel(int orderId, bool showCancel = false, bool showOrderHeaderAndAppointmentPicker = true)
        {
            ShouldBypassTimedDialog = true;
            LocalizationKey = LLR.Instance.OrderInfo;
            Icon = ImagesHelper.Instance.InfoMenu;
            ShowCancel = showCancel;
            SearchEnabled = false;

            CancelActionWithToken = async (token) => {
                var deleteItems = new List<ModelEntity>();

                var orderItems = await DM.CDB.Table<Order>().Where(x => x.Id == ViewModelCache.Instance.OrderId).ToListAsync();
                deleteItems.AddRange(orderItems);

                var currentOrderSegment = await DM.CDB.QueryAsync<OrderSegment>("SELECT * FROM OrderSegment WHERE OrderId = ?", ViewModelCache.Instance.OrderId);
                deleteItems.AddRange(currentOrderSegment);

                var currentAppointment = await DM.CDB.QueryAsync<Appointment>("SELECT * FROM Appointment WHERE OrderId = ?", ViewModelCache.Instance.OrderId);
                deleteItems.AddRange(currentAppointment);

                await DM.CDB.DeleteAllAsync(deleteItems);

                MobileApp.CurrentApp.ReplaceDetailPage(ViewFactory.CreatePage<OrderListViewModel>(new OrderListViewModel()), true);
            };

            this._showMultiDetail = showOrderHeaderAndAppointmentPicker;
            // Pull-to-refresh is offered only when the new sync is on.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        protected override void ReleaseManagedResources()
        {
            // Both must exist; the picker is only set when GenerateCellCollection found a status
            // cell.
            if (ViewModelCache.Instance != null && _appointmentStatusViewModel != null)
            {
                ViewModelCache.Instance.UninitalizeAppointmentPickerFunctionality(_appointmentStatusViewModel);
            }

            base.ReleaseManagedResources();
        }

        public List<int?> OpenAppointmentStatusIds
        {
            get
            {
                if (_openAppointmentStatusIds == null)
                {
                    _openAppointmentStatusIds = new List<int?>();
                }

                return _openAppointmentStatusIds;
            }

            set => SetProperty(ref _openAppointmentStatusIds, value);
        }

        public List<SiteDetailsData> SiteDetailsList
        {
            get { return _siteDetails; }
            set => SetProperty(ref _siteDetails, value);
        }

        /// <summary>
        /// -1 means no appointment is selected. LoadAppointmentData writes this field directly,
        /// which skips the change handler.
        /// </summary>
        private int _currentAppointmentIndex = -1;
        public int CurrentAppointmentIndex
        {
            get => _currentAppointmentIndex;
            set => SetProperty(ref _currentAppointmentIndex, value, onChanged: OnCurrentAppointmentIndexChanged);
        }

        /// <summary>
        /// AsyncHelper runs the handler, so the setter returns before the cache update and the
        /// rebuild finish.
        /// </summary>
        private void OnCurrentAppointmentIndexChanged(int newValue) => AsyncHelper.RunAsync(OnCurrentAppointmentIndexChangedAsync, newValue);

        /// <summary>
        /// -1 is treated as the first entry. Nothing happens when the chosen appointment is already
        /// the cached one. Otherwise the cache moves to the chosen appointment, and after
        /// initialization the arrow and picker states are recomputed and the cells rebuilt.
        /// </summary>
        private async Task OnCurrentAppointmentIndexChangedAsync(int newValue)
        {
            int testInd = newValue < 0 ? 0 : newValue;
            int newId = Appointments.ElementAtOrDefault(testInd).Id;

            if (newId != ViewModelCache.Instance.AppointmentId)
            {
                await ViewModelCache.Instance.UpdateAppointment(newId);

                if (Initialized)
                {
                    // Example with three appointments at index 2: left is shown (2 > 0), right is
                    // hidden (2 < 2 is false).
                    AppointmentLeftVisible = CurrentAppointmentIndex != -1 && CurrentAppointmentIndex > 0;
                    AppointmentRightVisible = CurrentAppointmentIndex != -1 && CurrentAppointmentIndex < Appointments.Count - 1;
                    // The picker is enabled only with at least two appointments.
                    AppointmentPickerEnabled = Appointments != null && !(Appointments.Count < 2);

                    await GenerateCellCollection();
                }

            }
        }

        /// <summary>
        /// Starts empty, so Count and ElementAtOrDefault work before the first load.
        /// </summary>
        private List<AppointmentDisplayValue> _appointments = new List<AppointmentDisplayValue>();
        public List<AppointmentDisplayValue> Appointments
        {
            get => _appointments;
            set => SetProperty(ref _appointments, value);
        }

        public bool _appointmentPickerEnabled;
        public bool AppointmentPickerEnabled
        {
            get => _appointmentPickerEnabled;
            set => SetProperty(ref _appointmentPickerEnabled, value, onChanged: OnAppointmentPickerEnabledChanged);
        }

        private void OnAppointmentPickerEnabledChanged(bool newValue)
        {
            // Enabled uses the ServiceProBlue resource and disabled uses ServiceProLabelGray; the
            // same pattern drives the arrow colors below.
            AppointmentPickerTextColor = newValue ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        }

        /// <summary>
        /// Starts gray to match the initial false value of AppointmentPickerEnabled.
        /// </summary>
        private Color _appointmentPickerTextColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        public Color AppointmentPickerTextColor
        {
            get => _appointmentPickerTextColor;
            set => SetProperty(ref _appointmentPickerTextColor, value);
        }

        private ICommand _appointmentLeftCommand;
        /// <summary>
        /// Created on first use, then reused.
        /// </summary>
        public ICommand AppointmentLeftCommand => _appointmentLeftCommand ?? (_appointmentLeftCommand = new Xamarin.Forms.Command(ExecuteAppointmentLeft));

        private void ExecuteAppointmentLeft()
        {
            // Stops at the first entry. The decrement goes through the setter, so the change
            // handler runs.
            if (CurrentAppointmentIndex > 0)
            {
                CurrentAppointmentIndex -= 1;
            }
        }

        private bool _appointmentLeftVisible;
        public bool AppointmentLeftVisible
        {
            get => _appointmentLeftVisible;
            set => SetProperty(ref _appointmentLeftVisible, value, onChanged: OnAppointmentLeftVisibleChanged);
        }

        private void OnAppointmentLeftVisibleChanged(bool newValue)
        {
            AppointmentLeftColor = newValue ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        }

        private Color _appointmentLeftColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        public Color AppointmentLeftColor
        {
            get => _appointmentLeftColor;
            set => SetProperty(ref _appointmentLeftColor, value);
        }

        private ICommand _appointmentRightCommand;
        public ICommand AppointmentRightCommand => _appointmentRightCommand ?? (_appointmentRightCommand = new Xamarin.Forms.Command(ExecuteAppointmentRight));

        private void ExecuteAppointmentRight()
        {
            // Stops at the last entry, so the index never passes Appointments.Count - 1.
            if (CurrentAppointmentIndex < Appointments.Count - 1)
            {
                CurrentAppointmentIndex += 1;
            }
        }

        private bool _appointmentRightVisible;
        public bool AppointmentRightVisible
        {
            get => _appointmentRightVisible;
            set => SetProperty(ref _appointmentRightVisible, value, onChanged: OnAppointmentRightVisibleChanged);
        }

        private void OnAppointmentRightVisibleChanged(bool newValue)
        {
            AppointmentRightColor = newValue ? (Color)MobileApp.CurrentApp.Resources["ServiceProBlue"] : (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        }

        private Color _appointmentRightColor = (Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"];
        public Color AppointmentRightColor
        {
            get => _appointmentRightColor;
            set => SetProperty(ref _appointmentRightColor, value);
        }

        private Call _call;
        public Call CallObj
        {
            get => _call;
            set => SetProperty(ref _call, value);
        }

        private async Task LoadAppointmentStatuses()
        {
            // Reads only statuses with Closed = 0 and ShowOnMobile = 1.
            List<AppointmentStatus> openStatus = await DM.CDB.QueryAsync<AppointmentStatus>(
                $"SELECT {nameof(AppointmentStatus.Id)}, {nameof(AppointmentStatus.Closed)}, {nameof(AppointmentStatus.ShowOnMobile)} FROM {nameof(AppointmentStatus)} " +
                $"WHERE {nameof(AppointmentStatus.Closed)} = 0 AND {nameof(AppointmentStatus.ShowOnMobile)} = 1");

            // Ids are cast to int? so they can be compared with Appointment.AppointmentStatusId in
            // the Contains checks.
            OpenAppointmentStatusIds = openStatus?.Select(x => (int?)x.Id).ToList();
        }

        private async Task LoadSiteDetails()
        {
            // Without the SiteDetails right, _siteDetails keeps its earlier value.
            if (!PermissionManager.Instance.HasRight<SiteDetails>())
            {
                return;
            }

            Site site = null;

            // Uses the current appointment's order, and falls back to the cached OrderId when
            // there is no current appointment.
            int orderId = ViewModelCache.Instance.CurrentAppointment?.OrderId ?? ViewModelCache.Instance.OrderId;
            // Order is quoted with backticks because ORDER is an SQL keyword. Only the first site
            // of the order is used.
            List<Site> sites = await DM.CDB.QueryAsync<Site>(
                $"SELECT {nameof(Site.Id)}, {nameof(Site.Notes)} FROM {nameof(Site)} " +
                $"WHERE {nameof(Site.Id)} IN (SELECT SiteId FROM `{nameof(Order)}` WHERE {nameof(Order.Id)} = {orderId})");
            site = sites?.FirstOrDefault();

            if (site != null)
            {
                int siteId = site.Id;

                // The LEFT JOIN keeps detail rows that have no matching Details row; their
                // CodeValue is null. Deleted rows are left out and the rest are sorted by
                // CodeValue.
                this._siteDetails = await DM.CDB.QueryAsync<SiteDetailsData>(
                    $"SELECT sd.{nameof(SiteDetails.Comments)} as Comments, d.{nameof(Details.Value)} as CodeValue " +
                        $"FROM {nameof(SiteDetails)} as sd LEFT JOIN {nameof(Details)} as d ON d.Id = sd.{nameof(SiteDetails.DetailsId)} " +
                        $"WHERE sd.{nameof(SiteDetails.SiteId)} = {siteId} AND sd.{nameof(SiteDetails.IsDeleted)} = 0 " +
                        $"ORDER BY CodeValue");
            }
        }

        private async Task LoadAppointmentData()
        {
            int techId = MobileApp.CurrentApp.CurrentTechId;
            // Takes the cached order's non-deleted appointments that are assigned to the current
            // tech, or that are unassigned and were created on mobile.
            var appointments = await DM.CDB.QueryAsync<Appointment>(
                $"SELECT {nameof(Appointment.Id)}, {nameof(Appointment.AppointmentName)}, {nameof(Appointment.AppointmentNumber)}, {nameof(Appointment.ScheduledDateTime)}, {nameof(Appointment.AppointmentStatusId)} FROM '{nameof(Appointment)}' " +
                    $"WHERE {nameof(Appointment.OrderId)} = {ViewModelCache.Instance.OrderId} " +
                    $"AND {nameof(Appointment.IsDeleted)} = 0 " +
                    $"AND ({nameof(Appointment.AssignedTechId)} = {techId} " +
                    $"OR ({nameof(Appointment.AssignedTechId)} IS NULL AND {nameof(Appointment.IsCreatedOnMobile)} = 1))"
            );

            // Filters to open statuses only when at least one appointment is open. Example: with
            // open ids {1,2}, statuses 1 and 3 leave just the first; statuses 3 and 4 keep both.
            if (appointments != null && appointments.Any(x => OpenAppointmentStatusIds.Contains(x.AppointmentStatusId)))
            {
                appointments.RemoveAll(x => !OpenAppointmentStatusIds.Contains(x.AppointmentStatusId));
            }

            int index = 0;
            // A cached appointment id takes that appointment's position, or -1 when the filter or
            // the query dropped it.
            if (ViewModelCache.Instance.AppointmentId != 0)
            {
                Appointment appointment = appointments?.FirstOrDefault(a => a.Id == ViewModelCache.Instance.AppointmentId);
                index = _currentAppointmentIndex = (appointment != null && appointments != null) ? appointments.IndexOf(appointment) : -1;
            }
            else
            {
                // With no cached appointment, the open appointment scheduled earliest is chosen,
                // falling back to the first open one. This happens only when no index was picked
                // before; otherwise the field keeps its value and the local index stays 0.
                var openAppointments = appointments?.Where(x => OpenAppointmentStatusIds.Contains(x.AppointmentStatusId)).ToList();
                var nextAppointment = openAppointments?.Where(x => x.ScheduledDateTime.HasValue)
                        .OrderBy(x => x.ScheduledDateTime)
                        .FirstOrDefault();
                if (_currentAppointmentIndex == -1)
                {
                    Appointment indexAppointment = nextAppointment ?? openAppointments?.FirstOrDefault();
                    index = _currentAppointmentIndex = (indexAppointment != null && appointments != null) ? appointments.IndexOf(indexAppointment) : -1;
                }
            }

            // Each display value carries the appointment's position in the filtered list.
            Appointments = appointments != null && appointments.Any()
                ? appointments.Select(x => new AppointmentDisplayValue(x, appointments.IndexOf(x))).ToList()
                : new List<AppointmentDisplayValue>();

            // The index field was written without SetProperty, so the view is told here instead.
            OnPropertyChanged(nameof(CurrentAppointmentIndex));

            // With one appointment or none, the arrow and picker states keep their earlier values.
            if (appointments != null && appointments.Count > 1)
            {
                AppointmentLeftVisible = index != -1 && index > 0;
                AppointmentRightVisible = index != -1 && index < Appointments.Count - 1;
                AppointmentPickerEnabled = Appointments != null && !(Appointments.Count < 2);
            }
        }

        private async Task LoadCall()
        {
            // Skipped when there is no order or the user lacks the Call right.
            if (ViewModelCache.Instance.OrderId == 0 || !PermissionManager.Instance.HasRight<Call>())
            {
                return;
            }

            // The newest non-deleted call linked to the order, or null when there is none.
            CallObj = await DM.CDB.FindWithQueryAsync<Call>(
                $"SELECT * FROM {nameof(Call)} " +
                $"WHERE {nameof(Call.RelatedOrderId)} = {ViewModelCache.Instance.OrderId} " +
                $"AND {nameof(Call.IsDeleted)} = 0 ORDER BY CreatedDateTime DESC"
            );
        }

        protected override async Task LoadDataAction()
        {
            // The whole load is timed under the cached order and appointment ids.
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderInfo", new Dictionary<string, string> { { "OrderId", ViewModelCache.Instance.OrderId.ToString() }, { "AppointmentId", ViewModelCache.Instance.AppointmentId.ToString() } }))
            {
                // The first load reads statuses, appointments and the site detail count. Later
                // loads re-sync the cache instead.
                if (!Initialized)
                {
                    await LoadAppointmentStatuses();
                    await LoadAppointmentData();
                    _siteDetailsCount = await DM.CDB.CountRowsAsync<SiteDetails>();
                }
                else
                {
                    // Negative ids are local ones. TranslateId swaps them for their mapped ids
                    // before the cache is reinitialized.
                    if (ViewModelCache.Instance.OrderId < 0 || ViewModelCache.Instance.AppointmentId < 0)
                    {
                        // revert to previous order id from offline create
                        int orderId = ViewModelCache.Instance.OrderId < 0 ? await DM.CDB.TranslateId(nameof(Order), ViewModelCache.Instance.OrderId) : ViewModelCache.Instance.OrderId;

                        // revert to previous appointment id from offline create
                        int apptId = ViewModelCache.Instance.AppointmentId < 0 ? await DM.CDB.TranslateId(nameof(Appointment), ViewModelCache.Instance.AppointmentId) : ViewModelCache.Instance.AppointmentId;

                        await ViewModelCache.Instance.Initialize(orderId, apptId);
                        
                        // Appointments are reloaded when the translated appointment id is positive
                        // or differs from the one the cache now holds.
                        if (apptId != ViewModelCache.Instance.AppointmentId || apptId > 0)
                        {
                            //load the current appointment
                            //this is needed if the appointment was created offline and we don't have an original, non 0 appointmentId
                            await LoadAppointmentData();
                        } 
                    }

                    // The same clamp as in OnCurrentAppointmentIndexChangedAsync: -1 means no
                    // current appointment, so the first entry is used. ElementAtOrDefault returns
                    // null on an empty list, and then the cached appointment id is kept.
                    int index = CurrentAppointmentIndex < 0 ? 0 : CurrentAppointmentIndex;
                    int newAppointmentId = Appointments.ElementAtOrDefault(index)?.Id ?? ViewModelCache.Instance.AppointmentId;
                    await ViewModelCache.Instance.Initialize(ViewModelCache.Instance.OrderId, newAppointmentId);
                }

                // The call is loaded once; later loads keep the first one found.
                if (CallObj == null)
                {
                    await LoadCall();
                }

                // Site details are queried only when the table had rows at the first load.
                if (_siteDetailsCount > 0)
                {
                    await LoadSiteDetails();
                }

                await GenerateCellCollection();
            }
        }

        private async Task GenerateCellCollection()
        {
            // Read once and used to hide both the order section and the segment section.
            bool isEldetia = SettingsAbstraction.Instance.MobileIsEldetia;

            // Starts from the base sections. Sections are added in a fixed order: appointment,
            // order, call, site details, segments.
            var tmpList = CreateSectionCollection().ToList();

            var appointmentVisibilitySettings = await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(ViewModelCache.Instance.CurrentAppointment, "");
            var site = new Site();
            var shipTo = new ShipTo();
            // Site and ship-to settings under the AppointmentEntry key are merged into the
            // appointment settings. Both helpers are given empty entities.
            appointmentVisibilitySettings?.AddRange(await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(site, LLR.Instance.AppointmentEntry, true));
            appointmentVisibilitySettings?.AddRange(await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(shipTo, LLR.Instance.AppointmentEntry, true));
            var cellViewModelsOnAppointment = await Forms.Extensions.ModelExtensions.CellViewModelsWithOrder(ViewModelCache.Instance.CurrentAppointment, appointmentVisibilitySettings);
            // The status cell is found by property name; it is null when the field is hidden or
            // absent.
            _appointmentStatusViewModel = cellViewModelsOnAppointment.FirstOrDefault(x => x?.PropertyName == nameof(Appointment.AppointmentStatusId)) as IPickerCellViewModel;
            
            if (_appointmentStatusViewModel != null)
            {
                // The appointment count is passed along with the picker.
                ViewModelCache.Instance.SetupAppointmentStatus(_appointmentStatusViewModel, Appointments.Count, false);
                // Stores a task in the cache that is created but not started here. When it runs on
                // UWP, it reloads the page if the appointment info section holds an
                // AppointmentStatus picker.
                ViewModelCache.Instance.FinalHandleAppointmentStatusChangeAsyncActions = new Task(async () => {
                    if (Device.RuntimePlatform == Device.UWP)
                    {
                        var appointmentStatusPicker = Contents?.FirstOrDefault(x => x.LocalizationKey == LLR.Instance.AppointmentInfo)?.FindAsync(x => x.GetType() == typeof(EntityFilteredPickerViewModel<AppointmentStatus>));
                        if (appointmentStatusPicker != null && await appointmentStatusPicker != null)
                        {
                            await Reload(false);
                        }
                    }
                });
            }

            // Union joins the built-in appointment cells with the user-defined ones, using only
            // settings whose EntityType is Appointment. Duplicates are dropped by default
            // equality.
            tmpList.Add(CreateSection(LLR.Instance.AppointmentInfo, cellViewModelsOnAppointment.Union(await ModelEntityExtensions.UserDefinedCellViewModels(ViewModelCache.Instance.CurrentAppointment, "", "", false, appointmentVisibilitySettings?.Where(x => x.EntityType == "Appointment")?.ToList(), null))));
            
            // The order section needs three things: the appointment-level OrderSection setting
            // with ShowOnMobile set, the ORDER_INFO view right on Order, and a setup that is not
            // Eldetia.
            if (appointmentVisibilitySettings?.FirstOrDefault(x => x.EntityType == "Appointment" && x.FieldName == LLR.Instance.OrderSection).GetShowOnMobile() == true && PermissionManager.Instance.HasRight<Order>(RightAction.View, "ORDER_INFO") && !isEldetia)
            {
                var orderVisibilitySettings = await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(ViewModelCache.Instance.CurrentOrder, "", false, otherTypes);
                var cellViewModelsOnOrder = new List<ICellViewModel>(await Forms.FieldProviders.OrderCellViewModels.CellViewModels(ViewModelCache.Instance.CurrentOrder, orderVisibilitySettings));
                if (cellViewModelsOnOrder != null)
                {
                    tmpList.Add(CreateSection(LLR.Instance.OrderInfo, cellViewModelsOnOrder.Union(await ModelEntityExtensions.UserDefinedCellViewModels(ViewModelCache.Instance.CurrentOrder, "", "", false, orderVisibilitySettings, null))));
                }
            }

            // The call section uses the call's visibility settings plus those of a blank CallLine.
            if (CallObj != null)
            {
                var visibilitySettings = await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(CallObj);
                visibilitySettings?.AddRange(await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(new CallLine()));

                tmpList.Add(CreateSection(LLR.Instance.MobileCallHeaderKey, await Forms.FieldProviders.CallCellViewModels.CellViewModels(CallObj, visibilitySettings)));
            }

            // One cell is made for each site detail row.
            if (SiteDetailsList != null && SiteDetailsList.Count > 0)
            {
                tmpList.Add(CreateSection(LLR.Instance.SiteDetails, SiteDetailsList.Select(x => CellProvider.Instance.GetSiteDetailsViewModel(x))));
            }
            
            // The same three checks as the order section, but with OrderSegmentSection and the
            // OrderSegment right.
            if (appointmentVisibilitySettings?.Where(x => x.EntityType == "Appointment" && x.FieldName == LLR.Instance.OrderSegmentSection).FirstOrDefault().GetShowOnMobile() == true && PermissionManager.Instance.HasRight<OrderSegment>(RightAction.View, "ORDER_INFO") && !isEldetia)
            {
                List<OrderSegment> orderSegments =
                    await DM.CDB.GetOrderSegmentsForListView(ViewModelCache.Instance.OrderId, !SettingsAbstraction.Instance.OrderSegmentStatusEnabled);

                var orderSegmentCard = CreateSection(LLR.Instance.OrderSegmentsKey, await CellProvider.Instance.GetOrderSegmentCellViewModels(orderSegments));

                // The add button is shown only with the Add right, and on a Vista setup only when
                // the current order is not a work-order job type.
                if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.Add, "ORDER_INFO")
                    && (!SettingsAbstraction.Instance.IsVista || ViewModelCache.Instance.CurrentOrder.IsJobTypeWorkOrder == false))
                {
                    orderSegmentCard.Icon = Forms.Helpers.FontIconHelper.Instance.Add;
                    orderSegmentCard.PrimaryCommand = new global::ViewModels.AsyncRelayCommand(AddOrderSegment);
                }

                tmpList.Add(orderSegmentCard);
            }

            // Reset replaces the whole collection with the sections built here.
            Reset(tmpList);
        }

        private async Task AddOrderSegment(CancellationToken token = default)
        {
            // Stops with an alert when data needed for a new segment is missing.
            if (await MissingDataHelper.IsOrderSegmentMissingDataForAdd())
            {
                await FormsDialoger.Instance.AlertMissingDataOnAdd();
                return;
            }

            var segment = await EntityCreator.CreateNewOrderSegment(ViewModelCache.Instance.CurrentOrder, LLR.Instance.NewSegment, null, false);

            // The new segment takes the order's CustomerId before it is saved.
            segment.CustomerId = ViewModelCache.Instance.CurrentOrder.CustomerId;

            await DM.CDB.InsertOrUpdateAsync(segment);

            // With the segment right, the new segment's page is opened; otherwise the list reloads
            // to show it.
            if (PermissionManager.Instance.HasRight<OrderSegment>())
            {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<OrderSegmentViewModel>(new OrderSegmentViewModel(ViewModelCache.Instance.OrderId, segment.Id)));
            }
            else
            {
                await Reload(false);
            }

        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel e)
        {
            // Cells that are not entity cells, and site detail cells, do nothing when tapped.
            if (!(e is EntityCellViewModel entityCellViewModel) || entityCellViewModel.ItemTypeString == "sitedetails")
            {
                return;
            }
            else if (entityCellViewModel.IsDataMissing)
            {
                // A cell with missing data shows an alert instead of opening.
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
                return;
            }

            // Opens the tapped segment only when CheckHasTapRight allows it.
            if (await this.CheckHasTapRight<OrderSegment>())
            {
                var orderSegmentViewModel = new OrderSegmentViewModel(ViewModelCache.Instance.OrderId, entityCellViewModel.EntityId);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<OrderSegmentViewModel>(orderSegmentViewModel));
            }
        }

        public async override Task OnBackPressed()
        {
            await base.OnBackPressed();

            //If a new appointment was added and the order detail removed due to no services added
            //Pop the new current page since we are navigating back to the order page
            await FormsNavigator.Instance.PopAsync(true);
        }
        /// <summary>
        /// A new command is built each time this property is read.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new global::ViewModels.AsyncRelayCommand(this.PullToRefresh);

        private async Task PullToRefresh(CancellationToken token = default)
        {
            // Runs only if InitiatePullToRefresh returns true, but the reset and reload below
            // happen either way.
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Collects the order section's property cells that lack data and the segment
                // section's entity cells that lack data.
                var oViewModel = Source.Where(x => x.LocalizationKey == LLR.Instance.OrderInfo)?.FirstOrDefault();
                var oVMs = oViewModel?.SelectWhere(x => x as IPropertyCellViewModel, x => x.IsDataMissing);

                var osViewModel = Source.Where(x => x.LocalizationKey == LLR.Instance.OrderSegmentsKey)?.FirstOrDefault();
                var osVMs = osViewModel?.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);

                if ((oVMs?.Any() ?? false) || (osVMs?.Any() ?? false))
                {
                    // FirstOrDefault on int? yields null when no reason cell is missing data; the
                    // same holds for priority.
                    int? reasonId = oVMs?.WhereSelect(x => x.PropertyName == nameof(Order.ReasonId), x => x.MissingDataId).FirstOrDefault();
                    int? priorityId = oVMs?.WhereSelect(x => x.PropertyName == nameof(Order.PriorityId), x => x.MissingDataId).FirstOrDefault();
                    // The missing reason and priority ids and the segment ids go to the sync
                    // controller. Without any missing data, the refresh is simply finished.
                    await SyncDataController.Instance.OrderDetailScreenPullToRefresh(reasonId, priorityId, osVMs?.Select(x => x.EntityId).ToList());
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            SyncHelper.ResetPullToRefresh(this);
            // The screen is reloaded after each pull.
            await LoadData();
        }
    }
}
