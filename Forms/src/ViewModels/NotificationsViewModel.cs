/*
 * Builds a settings list of checkbox cells, each bound to one boolean in AppSettings, in three
 * sections: vibration and sound (plus an LED light cell on Android), general notifications and
 * sync notifications. LoadData fills the list only while it is empty, so the cells are created
 * once. Cells get sort orders from a shared counter that steps by 10 on each call. Each checkbox
 * writes its new value back through a setter delegate, and tapping a row flips its value before
 * the base selection handling runs. Grouping is a no-op, so the sections stay as LoadData builds
 * them.
 */
using Common.Attributes;
using Common.Factory;
using Common.Helpers;
using Forms.Providers;
using Forms.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    /// <summary>
    /// View model for the notification settings on a device
    /// </summary>
    [ViewType(typeof(EntityListPage), typeof(EntityPropertyCheckboxSettingCell))]
    public class NotificationsViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        /// <summary>
        /// Running counter behind the cell sort orders; it starts at 0 and only GetSortOrderNumber
        /// changes it.
        /// </summary>
        private int _sortOrderNumber;

        public NotificationsViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(
            (IInfoFactory x) => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(null)), null)
        {
            // Search and the order header are turned off; the list is a fixed set of toggles.
            LocalizationKey = LLR.Instance.NotificationOptions;
            SearchEnabled = false;
            DisplayOrderHeader = false;
        }

        /// <summary>
        /// Returns at once without regrouping, so the sections and their order come only from
        /// LoadData.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// A tap anywhere on a checkbox row inverts its value; other cell types pass straight to
        /// the base handler.
        /// </summary>
        protected override Task OnBaseViewModelSelected(ICellViewModel o)
        {
            if (o is EntityCheckBoxSettingCellViewModel viewModel)
            {
                viewModel.Value = !viewModel.Value;
            }
            return base.OnBaseViewModelSelected(o);
        }

        /// <summary>
        /// Sort orders follow creation order: vibrate 0, noise 10, then on Android the LED cell 20
        /// and new data 30, or new data 20 on other platforms.
        /// </summary>
        public override async Task LoadData()
        {
            // Only populate the list once
            if (this.Count() <= 0)
            {
                // This is the collection of sections
                var sections = Enumerable.ToList(CreateSectionCollection());

                sections.Add(CreateSection(LLR.Instance.NotificationSettings, new List<ICellViewModel>
                    {
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.NotificationsShouldVibrateStrongly, (s, newValue) => AppSettings.NotificationsShouldVibrateStrongly = newValue, LLR.Instance.StrongVibrateKey)),
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.NotificationsShouldMakeNoise, (s, newValue) => AppSettings.NotificationsShouldMakeNoise = newValue, LLR.Instance.MakeNoiseKey)),
                    }
                ));

                // sections[0] is the first entry of the list, which is the vibrate and noise
                // section only when CreateSectionCollection yields nothing; the cast requires that
                // entry to be a CollectionViewModel. Its sort number is taken after the first
                // section's two cells, so it follows them.
                if (Device.RuntimePlatform == Device.Android)
                {
                    ((CollectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>)sections[0]).Add(
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.NotificationsShouldLightUp,
                            (s, newValue) => AppSettings.NotificationsShouldLightUp = newValue, LLR.Instance.LightUpLEDIndicatorKey)));
                }
                
                // Numbering continues from the counter, so these cells sort after every cell in
                // the first section.
                sections.Add(CreateSection(LLR.Instance.GeneralNotificationsKey, new List<ICellViewModel>
                    {
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayOnNewData, (s, newValue) => AppSettings.DisplayOnNewData = newValue, LLR.Instance.NewDataAvailableKey)),
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayOnDatabaseDeleted, (s, newValue) => AppSettings.DisplayOnDatabaseDeleted = newValue, LLR.Instance.DeleteDatabaseKey)),
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayPunchClockNotifications, (s, newValue) => AppSettings.DisplayPunchClockNotifications = newValue, LLR.Instance.PunchClockStartStopKey)),

                    }
                ));

                sections.Add(CreateSection(LLR.Instance.SyncNotificationsKey, new List<ICellViewModel>
                    {
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayOnCompletedSync, (s, newValue) => AppSettings.DisplayOnCompletedSync = newValue, LLR.Instance.CompletedSyncKey)),
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayOnFailedSync, (s, newValue) => AppSettings.DisplayOnFailedSync = newValue, LLR.Instance.FailedSyncKey)),
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayOnSyncReminder, (s, newValue) => AppSettings.DisplayOnSyncReminder = newValue, LLR.Instance.SyncReminderKey)),
                        CellBuilder.Build(GetSortOrderNumber(), () => GetCheckBoxCell(AppSettings.DisplayOnSyncSkipped, (s, newValue) => AppSettings.DisplayOnSyncSkipped = newValue, LLR.Instance.SyncSkippedKey)),

                    }
                ));

                // All sections are added in one call, after every cell has been built.
                await AddAsync(sections);
            }
        }

        /// <summary>
        /// Returns the counter and then advances it; with the default step the first call gives 0
        /// and leaves 10, the next gives 10 and leaves 20.
        /// </summary>
        private int GetSortOrderNumber(int increment = 10)
        {
            var result = _sortOrderNumber;

            _sortOrderNumber += increment;

            return result;
        }

        /// <summary>
        /// value is read from AppSettings when the cell is built, so the box shows the setting as
        /// it was then; the delegate gets the sender and the new checked state.
        /// </summary>
        private EntityCheckBoxSettingCellViewModel GetCheckBoxCell(bool value, Action<object, bool> onCheckChangedAction, string key)
        {
            // Only the value, a true flag and the localization key are passed; the other arguments
            // are null.
            var vm = CellProvider.Instance.GetCheckBox(null, value, null, null, true, key, null);

            // This type will allow CellProperty.Value to be set without throwing an exception
            vm.EntityType = "NOUPDATE";

            // This allows the value to be stored properly
            vm.ShouldFirePropertyChangedOnUpdate = true;

            vm.OnCheckChangedAction = onCheckChangedAction;

            return vm;
        }

    }
}
