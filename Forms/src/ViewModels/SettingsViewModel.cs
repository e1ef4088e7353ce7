/*
 * Builds and drives the settings list page, turning app state into a sorted collection of setting
 * cells and routing taps on some cells to their editor pages. Initialize fills two private lists
 * from login state, the server new-sync flag and the debug or tester flags, then publishes a
 * sorted ItemsSource. Logged-in users see only the first list; logged-out users see both lists
 * merged. Setting SelectedItem runs SelectedItemFunction, which by default is Select, and Select
 * always clears the selection afterwards. OnViewAppearing builds the list on first show and on
 * later shows adds or removes the new-sync cell if the server flag changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Helpers;
using Common.Models.Generated;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(Forms.Views.SettingsPage))]
    public class SettingsViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Field initializers run before this body, so _isLoggedIn is already set here; the two
        /// flags are written to AppSettings before Initialize reads them, which adds the extra and
        /// tester cells.
        /// </summary>
        public SettingsViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x =>
	        x.CreateCollectionPage<ICellViewModel>()))
        {
            //Since testerMode and AdditionalSettingsOptions left outside of app for users, they should only be visible in debug mode
            if (!_isLoggedIn && EntityHelpers.IsDebug)
            {
                AppSettings.DisplayAdditionalSettingsOptions = true;
				AppSettings.TesterMode = true;
            }

            LocalizationKey = LLR.Instance.SettingsKey;
        }

        /// <summary>
        /// Read once per instance and never updated, so a login or logout after construction does
        /// not change which cells this page shows.
        /// </summary>
        private bool _isLoggedIn = MobileApp.CurrentApp.CurrentTechId > 0;

        /// <summary>
        /// Snapshot of the server flag; OnViewAppearing compares it with a fresh value to detect a
        /// change and then updates it.
        /// </summary>
        private bool _newSyncEnabled = SettingsAbstraction.Instance.MobileEnableNewSync;

        public bool IsLoggedIn { get { return _isLoggedIn; } }

        public ObservableCollection<SettingsCellViewModel> ItemsSource
        {
            get { return _itemsSource; }
            protected set { SetProperty(ref _itemsSource, value); }
        }

        /// <summary>
        /// Cells shown in both states; logged-out users also get the second list merged in.
        /// </summary>
        private List<SettingsCellViewModel> _visibleSettingsWhenLoggedIn = new List<SettingsCellViewModel>();
        private List<SettingsCellViewModel> _allOtherSettings = new List<SettingsCellViewModel>();

        private ObservableCollection<SettingsCellViewModel> _itemsSource = new ObservableCollection<SettingsCellViewModel>();

        private SettingsCellViewModel _selectedItem;
        public SettingsCellViewModel SelectedItem
        {
            get { return _selectedItem; }
            // Each change, including the reset to null after a tap, runs OnSelectedItemChanged.
            set { SetProperty(ref _selectedItem, value, OnSelectedItemChanged); }
        }

        private void OnSelectedItemChanged(SettingsCellViewModel newValue)
        {
            // Started through AsyncHelper so the property setter does not wait for navigation to
            // finish.
            AsyncHelper.RunAsync(SelectedItemFunction, newValue);
        }

        private Func<SettingsCellViewModel, Task> _selectedItemFunction;
        public Func<SettingsCellViewModel, Task> SelectedItemFunction
        {
            // Created on first read from Select; assigning a different function replaces the tap
            // behaviour.
            get { return _selectedItemFunction ?? (_selectedItemFunction = Select); }
            set { SetProperty(ref _selectedItemFunction, value); }
        }

        public async Task Select(SettingsCellViewModel e)
        {
            // The finally block sets SelectedItem to null, which calls this method again with
            // null; this early return ends that second pass.
            if (e == null)
                return;

            try
            {
                await OnSelected(e);
            }
            finally
            {
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Chooses the action by the cell's runtime type; any cell type not matched here does
        /// nothing when tapped.
        /// </summary>
        protected virtual async Task OnSelected(SettingsCellViewModel o)
        {
            if (o is NotificationsCellViewModel)
            {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<NotificationsViewModel>(new NotificationsViewModel()));
            }
            else if (o is LabelEditorCellViewModel)
            {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<LabelEditorViewModel>(new LabelEditorViewModel()));
            }
			else if (o is RolesRightsViewerCellViewModel)
			{
				await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<RolesRightsViewerViewModel>(new RolesRightsViewerViewModel()));
			}
			else if (o is OptionsSettingsEditorCellViewModel) {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<OptionsSettingsEditorViewModel>(new OptionsSettingsEditorViewModel()));
            }
            else if (o is AppointmentStatusEditorCellViewModel)
            {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<AppointmentStatusEditorViewModel>(new AppointmentStatusEditorViewModel()));
            }
            else if (o is HiddenFieldsEditorCellViewModel)
            {
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage<HiddenFieldsEditorViewModel>(new HiddenFieldsEditorViewModel()));
            }
            else if (o is InvalidInspectionSimulationCellViewModel)
            {
	            // Runs the simulation directly instead of opening a page.
	            await InvalidInspectionSimulationCellViewModel.PerformSimulation();
            }
        }

        public override Task LoadData()
        {
            // Reloads every cell at the same time; the returned task faults if any reload fails.
            return Task.WhenAll(ItemsSource.Select(x => x.Reload()));
        }

	    public override async Task Initialize()
	    {
			// The list is rebuilt on each call, and the order of Add calls sets the order among
			// cells with equal SortOrder.
			_visibleSettingsWhenLoggedIn = new List<SettingsCellViewModel>
			{
				new NotificationsCellViewModel(AppSettings),
				new AttachmentStorageCellViewModel(AppSettings)
			};


		    if (_isLoggedIn && _newSyncEnabled)
		    {
			    _visibleSettingsWhenLoggedIn.Add(new UseNewSyncCellViewModel(AppSettings));
		    }

		    _allOtherSettings = new List<SettingsCellViewModel>
		    {
			    new UrlCellViewModel(AppSettings),
			    new AnalyticsCellViewModel(AppSettings),
			    new LogCellViewModel(AppSettings),
			    new DataCellViewModel(AppSettings)
		    };
		    if (AppSettings.DisplayAdditionalSettingsOptions)
		    {
			    _allOtherSettings.Add(new AuthProcessCellViewModel(AppSettings));
		    }

		    // The interval picker is offered only while the new sync is off in AppSettings.
		    if (!AppSettings.UseNewSync)
		    {
			    _allOtherSettings.Add(new SyncIntervalCellViewModel(AppSettings));
		    }

		    if (AppSettings.DisplayAdditionalSettingsOptions)
		    {
			    _visibleSettingsWhenLoggedIn.Add(new LabelEditorCellViewModel(AppSettings));
			    _visibleSettingsWhenLoggedIn.Add(new DeveloperModeCellViewModel(AppSettings));
			    _visibleSettingsWhenLoggedIn.Add(new SalesModeCellViewModel(AppSettings));
			    if (_isLoggedIn)
			    {
				    _visibleSettingsWhenLoggedIn.Add(new OptionsSettingsCellViewModel(AppSettings));
				    // The viewer shows the roles and rights downloaded, which happens in that mode only.
				    if (!PermissionManager.Instance.ShouldUseOptions)
				    {
					    _visibleSettingsWhenLoggedIn.Add(new RolesRightsViewerCellViewModel(AppSettings));
				    }
				    _visibleSettingsWhenLoggedIn.Add(new OptionsSettingsEditorCellViewModel(AppSettings));
				    _visibleSettingsWhenLoggedIn.Add(new AppointmentStatusEditorCellViewModel(AppSettings));
				    _visibleSettingsWhenLoggedIn.Add(new HiddenFieldsEditorCellViewModel(AppSettings));
			    }
		    }
		    else if (MobileApp.CurrentApp.ShowDeveloperModeSetting)
		    {
				_visibleSettingsWhenLoggedIn.Add(new DeveloperModeCellViewModel(AppSettings));
		    }

		    // Tester mode adds the tester tools; otherwise only the toggle may appear so tester
		    // mode can be switched on.
		    if (AppSettings.TesterMode)
		    {
				if (_isLoggedIn)
				{
					_visibleSettingsWhenLoggedIn.Add(new AuthProcessCellViewModel(AppSettings));
				}

				_visibleSettingsWhenLoggedIn.Add(new TesterModeCellViewModel(AppSettings));
			    _visibleSettingsWhenLoggedIn.Add(new InvalidInspectionSimulationCellViewModel(AppSettings));
			    _visibleSettingsWhenLoggedIn.Add(new MessageSimulationCellViewModel(AppSettings));
		    }
		    else if (MobileApp.CurrentApp.ShowTesterModeSetting)
		    {
				 _visibleSettingsWhenLoggedIn.Add(new TesterModeCellViewModel(AppSettings));
		    }

		    _visibleSettingsWhenLoggedIn.Add(new GlobalizationCellViewModel(AppSettings));
            // OrderBy is stable, so cells with equal SortOrder keep the order they were added in,
            // with the first list ahead of the second when logged out.
            ItemsSource = _isLoggedIn ? new ObservableCollection<SettingsCellViewModel>(_visibleSettingsWhenLoggedIn.OrderBy(x => x.SortOrder)) : new ObservableCollection<SettingsCellViewModel>(_visibleSettingsWhenLoggedIn.Union(_allOtherSettings).OrderBy(x => x.SortOrder));

			await base.Initialize().ConfigureAwait(false);
		}

	    public override async Task OnViewAppearing()
	    {
		    // Returning from a picker screen only clears the flag and skips the base call and any
		    // reload.
		    if (MobileApp.CurrentApp.IsPickerScreenShowing)
		    {
			    MobileApp.CurrentApp.IsPickerScreenShowing = false;
			    return;
		    }

		    await base.OnViewAppearing();

		    if (!Initialized)
		    {
			    await Initialize();
		    }
		    else
		    {
			    if (_isLoggedIn)
			    {
				    //Only need to refresh if we will be regaining permission to view this checkbox
				    await SettingsAbstraction.ReloadSettings();

				    if (_newSyncEnabled != SettingsAbstraction.Instance.MobileEnableNewSync)
				    {
					    //They can only turn off the new sync feature from app settings if it was already turned on
					    //But we want to accommodate the user turning it back on if something has happened
					    if (_newSyncEnabled)
					    {
						    // Reached when the server turned the flag off: the local value is
						    // reset and the cell is dropped if present.
						    await MobileApp.CurrentApp.ResetUseNewSyncValue(AppSettings);

						    var useNewSyncCell = ItemsSource.Where(x => x.GetType() == typeof(UseNewSyncCellViewModel)).FirstOrDefault();
						    if (useNewSyncCell != null)
						    {
							    ItemsSource.Remove(useNewSyncCell);
						    }
					    }
					    else
					    {
						    // Reached when the server turned the flag on; the cell is put at
						    // position 1 without re-sorting by SortOrder.
						    ItemsSource.Insert(1, new UseNewSyncCellViewModel(AppSettings));
					    }

					    _newSyncEnabled = SettingsAbstraction.Instance.MobileEnableNewSync;
				    }
			    }

			    await Reload(false);
		    }
	    }

	    public override async Task OnBackPressed()
	    {
		    if (_isLoggedIn)
		    {
			    // Logged-in users are asked to confirm logout instead of the default back
			    // navigation.
			    await MobileApp.CurrentApp.ConfirmLogoutAsync();
		    }
		    else
		    {
			    await base.OnBackPressed();
		    }
	    }
    }
}
