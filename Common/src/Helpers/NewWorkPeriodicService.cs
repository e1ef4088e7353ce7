/*
 * Polls the server for the ids of open appointments that are shown on mobile and assigned to the
 * current service tech, and signals when that set changes. Each run compares the server ids first
 * with an in-memory cache and then with the active appointment ids in the local database. Only
 * when the server list differs from both does it show an optional new-data notification, call
 * UpdateMenuPageAction and replace the cache. Starting and stopping need no setup.
 */
using Common.Extensions;
using Common.Models.Generated;
using Common.PeriodicServices;
using Common.WebService;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public class NewWorkPeriodicService : PeriodicService
    {
        private static NewWorkPeriodicService _instance;
        /// <summary>
        /// Holds the last server id list that either raised a notification or seeded an empty
        /// cache. SequenceEqual compares it in order, so the same ids in another order count as a
        /// change.
        /// </summary>
        List<int> cachedAppointmentIds = new List<int>();

        public NewWorkPeriodicService() => ServiceName = "Assigned/Unassigned Work Items Check Service";

        public static NewWorkPeriodicService Instance => _instance ?? (_instance = new NewWorkPeriodicService());

        public Action UpdateMenuPageAction { get; set; }

        public override bool IsAbleToRun => true;

        protected override Task<bool> StartAction() => Task.FromResult(true);

        protected override Task<bool> StopAction() => Task.FromResult(true);

        protected async override Task RunAction()
        {
            if (ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                var queryCond = $"{nameof(Appointment.AssignedTechId)} eq {CurrentServiceTechId} and AppointmentStatus/ShowOnMobile eq true and AppointmentStatus/Closed eq false";
                // Only the Id field is selected, since the run needs nothing but the id list.
                var query = $"Appointment?$filter={queryCond}&$select={nameof(Appointment.Id)}";
                List<OpenDataResponse<List<Appointment>>> appointmentResponses = await RENTADEXService.Instance.RENTADEXGetAll<Appointment>(query);

                // An internal server error on any page goes to HandleUnauthorizedException, but
                // the run still goes on with the pages that report no general errors.
                if (appointmentResponses.Any(x => x.EncounteredInternalServerError))
                    HandleUnauthorizedException();

                var appointmentIds = appointmentResponses?.FindAll(x => x?.HasGeneralErrors == false).SelectMany(x => x.Data.Results).Select(x => x.Id);

                if (appointmentIds != null && !cachedAppointmentIds.SequenceEqual(appointmentIds))
                {
                    var activeAppointmentIds = await Database.DM.CDB.GetActiveAppointmentIds(CurrentServiceTechId.Value);
                    // Example: cache [3,5], server [3,5,8] and local [3,5] give a notification and
                    // a cache of [3,5,8]. With local [3,5,8] and an empty cache, the cache is
                    // filled silently. With a non-empty cache it is left alone, so the database
                    // check repeats on the next run.
                    if (!appointmentIds.SequenceEqual(activeAppointmentIds))
                    {
                        if (AppSettings.DisplayOnNewData)
                            CrossLocalNotifier.Current.ShowNotification(AppSettings.GeneratePELRAVELLocalNotification(LocalNotificationIds.NewData, LLR.Instance.MobileNewData, LLR.Instance.MobileNewDataTimeToSync));

                        UpdateMenuPageAction?.Invoke();
                        cachedAppointmentIds.Clear();
                        cachedAppointmentIds.AddRange(appointmentIds);
                    }
                    else if (!cachedAppointmentIds.Any())
                        cachedAppointmentIds.AddRange(appointmentIds);
                }
            }
        }
    }
}
