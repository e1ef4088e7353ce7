/*
 * Builds a list page of fields hidden on mobile. LoadData reads the stored FieldVisibilitySettings
 * rows that are not deleted and have ShowOnMobile false. It then adds each built-in default that
 * has no non-deleted stored row with the same entity type and field name, wraps every entry in a
 * cell, and hands the cells, sorted by GroupID then Title, to PerformGrouping to become one
 * section per GroupID. Selecting a cell flips its checked state.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class HiddenFieldsEditorViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        /// <summary>
        /// Built-in defaults that are listed only when the database has no non-deleted row for the
        /// same EntityType and FieldName. Each instance builds its own list, so the constructor's
        /// additions never pile up across pages. The base list has 21 entries.
        /// </summary>
        List<FieldVisibilitySettings> fvsHiddenByDefault = new List<FieldVisibilitySettings>()
        {
            EntityCreator.CreateNewFieldVisibilitySetting("ShipTo", "Attention", false, 57, false, false, LLR.Instance.AppointmentEntry),
            EntityCreator.CreateNewFieldVisibilitySetting("ShipTo", "Phone", false, 58, false, false, LLR.Instance.AppointmentEntry),
            EntityCreator.CreateNewFieldVisibilitySetting("ShipTo", "Ext", false, 59, false, false, LLR.Instance.AppointmentEntry),
            EntityCreator.CreateNewFieldVisibilitySetting("Site", "SiteNumber", false, 60, false, false, LLR.Instance.AppointmentEntry),
            EntityCreator.CreateNewFieldVisibilitySetting("Site", "SiteName", false, 61, false, false, LLR.Instance.AppointmentEntry),
            EntityCreator.CreateNewFieldVisibilitySetting("Site", "Notes", false, 62, false, true, LLR.Instance.AppointmentEntry),
            EntityCreator.CreateNewFieldVisibilitySetting("CallLine", "CallDateTime", false, 50, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("CallLine", "CommunicationTypeId", false, 60, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("EquipmentMeter", "ActionInterval", false, 60, false, true, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("InspectionResult", "CompletedTechId", false, 28, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Customer", "CustomerNumber", false, 5, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Customer", "CustomerName", false, 6, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Order", "ReasonId", false, 60, false, true, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Order", "PriorityId", false, 70, false, true, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Order", "ShipToAttention", false, 80, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Order", "SitePhone", false, 90, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Order", "SiteEmail", false, 100, false, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("Order", "Description", false, 130, false, true, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("OrderSegment", "JobId", false, 30, true, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("OrderSegment", "ComponentId", false, 40, true, false, ""),
            EntityCreator.CreateNewFieldVisibilitySetting("OrderSegment", "ModifierId", false, 41, false, false, "")
        };

        public HiddenFieldsEditorViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x =>
           x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
            SetTitle(LLR.Instance.MobileHiddenFieldsPage);
            DisplayOrderHeader = false;
            // When IsVista is set, five more OrderLine and OrderSegment defaults are appended,
            // giving 26. This must finish before LoadData reads the list.
            if (SettingsAbstraction.Instance.IsVista)
            {
                fvsHiddenByDefault.Add(EntityCreator.CreateNewFieldVisibilitySetting("OrderLine", "PayTypeId", false, 71, false, true, ""));
                fvsHiddenByDefault.Add(EntityCreator.CreateNewFieldVisibilitySetting("OrderLine", "SMCostTypeId", false, 72, false, true, ""));
                fvsHiddenByDefault.Add(EntityCreator.CreateNewFieldVisibilitySetting("OrderLine", "RevenueCodeId", false, 70, false, true, ""));
                fvsHiddenByDefault.Add(EntityCreator.CreateNewFieldVisibilitySetting("OrderSegment", "ServiceCenterDivisionId", false, 60, false, false, ""));
                fvsHiddenByDefault.Add(EntityCreator.CreateNewFieldVisibilitySetting("OrderSegment", "SegmentCallTypeId", false, 70, false, true, ""));
            }
        }

        /// <summary>
        /// ToLookup keeps keys in the order they first appear. Because LoadData passes cells
        /// already sorted by GroupID and Title, sections come out in GroupID order with cells
        /// sorted by Title inside each. Any sections returned by CreateSectionCollection stay in
        /// front of the new ones.
        /// </summary>
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            var sectionList = CreateSectionCollection().ToList();
            foreach (var grp in cells.ToLookup(x => x.GroupID))
            {
                sectionList.Add(CreateSection(grp.Key, grp));
            }
            // ResetAsync receives the whole section list in one call.
            return ResetAsync(sectionList);
        }

        public override async Task LoadData()
        {
            var cells = new List<ICellViewModel>();
            // Only rows with ShowOnMobile false are loaded here. Rows marked as shown on mobile
            // are left out of the page entirely.
            var fieldsData = await DM.CDB.Table<FieldVisibilitySettings>().Where(x => !x.IsDeleted && x.ShowOnMobile == false).ToListAsync();
            foreach (var item in fieldsData)
            {
                cells.Add(CellProvider.Instance.GetFieldVisibilitySettingsCellViewModel(item));
            }
            // This runs one count query per default, one after another.
            foreach (var defaultHiddenField in fvsHiddenByDefault)
            {
                // The count ignores ShowOnMobile. For example, if a stored ShipTo/Phone row has
                // ShowOnMobile true, the count is 1, so the default is skipped, and the row was
                // already filtered out above, so ShipTo/Phone does not appear. If that row has
                // ShowOnMobile false, it comes from fieldsData, and the default is skipped, so the
                // field is not listed twice.
                if (await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM FieldVisibilitySettings WHERE EntityType = ? AND FieldName = ? AND IsDeleted = 0", defaultHiddenField.EntityType, defaultHiddenField.FieldName) == 0)
                {
                    cells.Add(CellProvider.Instance.GetFieldVisibilitySettingsCellViewModel(defaultHiddenField));
                }
            }
            // Grouping must finish before the 100 ms wait and the text search that follow.
            await PerformGrouping(cells.OrderBy(x => x.GroupID).ThenBy(x => x.Title));
            await Task.Delay(100);
            await PerformTextSearch();
        }

        /// <summary>
        /// Only FieldVisibilitySettingsCellViewModel cells toggle IsChecked; any other cell type is
        /// ignored. The method writes nothing to the database and completes synchronously.
        /// </summary>
        protected override Task OnBaseViewModelSelected(ICellViewModel o)
        {
            if (o is FieldVisibilitySettingsCellViewModel cvm)
            {
                cvm.IsChecked = !cvm.IsChecked;
            }

            return Task.CompletedTask;
        }
    }
}
