/*
 * Downloads every Options and Settings row from the server into the local store and reloads the
 * settings. It then adds or removes the local ShouldCaptureAppointmentStatusWithinActualTime
 * option according to MobileAppointmentStatusLogTarget. The two downloads run at the same time and
 * each catches its own exceptions, so one failing does not stop the other or the reload. A null or
 * empty download leaves the matching local table as it was. The reload has to follow the downloads
 * so that the target check reads fresh values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.WebService;

namespace Common.Sync
{
    using Database;
    using Helpers;
    using Models;
    using Models.Generated;
    using Task = System.Threading.Tasks.Task;

    public class OptionsAndSettingsRetrieveDataComponent : BaseSyncComponent
    {
        #region " implementation "

        public override async Task Run(CancellationToken ct)
        {
            // Neither task throws, because both catch internally, so WhenAll always lets the
            // reload and the checks run.
            await Task.WhenAll(
                               GetOptions(),
                               GetSettings()
                              ).ConfigureAwait(false);

            await SettingsAbstraction.ReloadSettings().ConfigureAwait(false);


            // If Instance is null, or the target is neither "AT" nor "OL", no branch runs and any
            // existing ShouldCaptureAppointmentStatusWithinActualTime row stays as it is.
            if (SettingsAbstraction.Instance?.MobileAppointmentStatusLogTarget == "AT")
            {
                await CheckActualTimeUDF().ConfigureAwait(false);
            }
            else if (SettingsAbstraction.Instance?.MobileAppointmentStatusLogTarget == "OL")
            {
                await CheckOrderLineOption().ConfigureAwait(false);
            }
        }

        private async Task GetOptions()
        {
            try
            {
                // InsertOrReplaceAllAsync overwrites rows with the same key but keeps local rows
                // that the server no longer returns.
                var allOptions = await RENTADEXService.Instance.GetAllFromServer<Options>().ConfigureAwait(false);
                if (allOptions != null && allOptions.Any())
                {
                    await DM.CDB.InsertOrReplaceAllAsync(allOptions).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task GetSettings()
        {
            try
            {
                var allSettings = await RENTADEXService.Instance.GetAllFromServer<Settings>().ConfigureAwait(false);
                // Same rule as GetOptions: nothing is written when the server returns null or no
                // rows.
                if (allSettings != null && allSettings.Any())
                {
                    await DM.CDB.InsertOrReplaceAllAsync(allSettings).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task CheckActualTimeUDF()
        {
            // This piece of code checks for existance of one of udf - "UDF_Time_Type" which should be used for ActualTime.
            // if it gets  value it is set by logic from that UDF, meaning ShouldCaptureAppointmentStatusWithinActualTime = true
            // if it doesn't exist then we can't use it, and it should be dismissed
            var instance = RENTADEXService.Instance;
            // Only whether any row comes back matters, so the request selects just Id and limits
            // the result to one row.
            RENTADEXRequest request = new RENTADEXRequest("UserDefinedField")
            {
                Arguments = new List<RENTADEXArgument>
                            {
                                new FilterArgument
                                {
                                    Arguments =
                                    {
                                        new Filter {Property = "TableName", Operator = "eq", Value = "ActualTime"},
                                        new Filter {Property = "BindName", Operator = "eq", Value = "UDF_Time_Type"}
                                    }
                                },
                                new SelectArgument(new[] {"Id"}),
                                new TopArgument(1)
                            }
            };
            var response = await instance.RENTADEXGet<List<UserDefinedField>>(request, true);

            // A null response or null Data gives a null udf. That is treated like an empty list,
            // so an existing option is deleted.
            var udf = response?.Data?.Results;

            var option = await DM.CDB.FindAsync<Options>(x => x.OptionNumber == "ShouldCaptureAppointmentStatusWithinActualTime");

            if (udf?.Any() == true)
            {
                // An existing option is written back as it is; otherwise the default row with
                // Value "true" is inserted.
                await DM.CDB.InsertOrReplaceAsync(option ?? CreateShouldCaptureAppointmentStatusOption());
            }
            else if (option != null)
            {
                await DM.CDB.DeleteAsync(option);
            }
        }

        private async Task CheckOrderLineOption()
        {
            // This piece of code checks for existance of option "MobileAppointmentStatusLogTarget"
            // if appointmenet status should be capture from ol, then MobileAppointmentStatusLogTarget should be "OL"

            var olOption = await DM.CDB.FindAsync<Options>(x => x.OptionNumber == "MobileAppointmentStatusLogTarget");
            // This check depends only on whether a local MobileAppointmentStatusLogTarget option
            // row exists, as downloaded by GetOptions, not on its value.
            var option = await DM.CDB.FindAsync<Options>(x => x.OptionNumber == "ShouldCaptureAppointmentStatusWithinActualTime");

            if (olOption != null)
            {
                await DM.CDB.InsertOrReplaceAsync(option ?? CreateShouldCaptureAppointmentStatusOption());
            }
            else if (option != null)
            {
                await DM.CDB.DeleteAsync(option);
            }
        }

        /// <summary>
        /// The Id is fixed, so creating this default again replaces the same row through
        /// InsertOrReplaceAsync instead of adding a duplicate.
        /// </summary>
        private Options CreateShouldCaptureAppointmentStatusOption()
        {
            return new Options
                   {
                       Id = 9999999,
                       OptionNumber = "ShouldCaptureAppointmentStatusWithinActualTime",
                       Value = "true"
                   };
        }

        #endregion
    }
}
