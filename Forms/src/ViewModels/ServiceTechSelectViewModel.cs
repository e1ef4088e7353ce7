/*
 * Lists service technicians who can be added to one punch clock. LoadData queries the technicians
 * and drops those already entered on this punch clock. It then flags as preselected those with an
 * entry on another punch clock whose timer is running, unless the punch clock id is -1. The
 * resulting cells are sorted by title, loaded into the list, and filtered by the current search
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using SQLite;
using ViewModels;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), typeof(EntityAddCell))]
    public class ServiceTechSelectViewModel : PickListViewModel<IEnumerable<int>, int, EntityCellViewModel, ServiceTech>
    {
        private readonly int _punchClockId;
        /// <summary>
        /// A cell counts as chosen when its IsAdded is true, with a null cell counting as false;
        /// each cell is keyed by its EntityId.
        /// </summary>
        public ServiceTechSelectViewModel(int punchClockId) : base(x => x?.IsAdded ?? false,
            x => x.EntityId)
        {
            LocalizationKey = LLR.Instance.MobileServiceTechniciansKey;
            Icon = ImagesHelper.Instance.User;
            _punchClockId = punchClockId;
            DesiredPropertiesForQuery = new List<string>() { "Id", "ServiceTechNumber", "ServiceTechName" };
        }


        public override string CreateWhereSection()
        {
            // Rows with a null Id or marked deleted are always excluded.
            var whereClause = "WHERE Id IS NOT NULL AND IsDeleted = 0";

            if (SettingsAbstraction.Instance.IsVista)
            {
                var vistaCompanyFinder = DependencyManager.GetService<IVistaCompanyFinder>();

                // In Vista mode, the query is further limited to active technicians of the company
                // number from the Vista company finder, written into the SQL text.
                whereClause += $" AND {nameof(Common.Models.Generated.ServiceTech.IsActive)} = 1 AND {nameof(Common.Models.Generated.ServiceTech.VistaSMCo)} = {vistaCompanyFinder.GetSMCo()}";
            }

            return whereClause;
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_ServiceTechSelect"))
            {
                var techs = await DM.CDB.QueryAsync<ServiceTech>(CreateQuery());
                var pcTechEntries = await DM.CDB.QueryAsync<PunchClockTechEntry>($"SELECT ll.* FROM {nameof(PunchClockTechEntry)} ll LEFT JOIN {nameof(PunchClock)} pc ON pc.{nameof(PunchClock.Id)} = ll.{nameof(PunchClockTechEntry.PunchClockId)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {_punchClockId}");
                // Technicians who already have an entry on this punch clock are removed.
                techs.RemoveAll(x => pcTechEntries.Any(y => y.ServiceTechId == x.Id));

                // Entries on other punch clocks whose timer is running.
                var techLabors = await DM.CDB.QueryAsync<PunchClockTechEntry>($"SELECT ll.* FROM {nameof(PunchClockTechEntry)} ll LEFT JOIN {nameof(PunchClock)} pc ON pc.{nameof(PunchClock.Id)} = ll.{nameof(PunchClockTechEntry.PunchClockId)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} != {_punchClockId} AND pc.{nameof(PunchClock.TimerRunning)} = 1");
                var preselected = techs.Select(x =>
                {
                    // An id of -1 turns the flag off, so every technician starts unflagged.
                    if (_punchClockId != -1 && techLabors.Any(y => y.ServiceTechId == x.Id))
                    {
                        return new Tuple<ServiceTech, bool>(x, true);
                    }
                    else
                    {
                        return new Tuple<ServiceTech, bool>(x, false);
                    }
                });
                // Cells are ordered by title before being handed to Reset.
                Reset(preselected.Select(x => CellProvider.Instance.GetServiceTechCellViewModel(x)).OrderBy(x => x.Title));
                await PerformTextSearch();
            }
        }
    }
}
