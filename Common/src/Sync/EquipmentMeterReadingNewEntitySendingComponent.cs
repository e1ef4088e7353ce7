/*
 * Posts meter readings created on the device to the server and swaps their temporary negative ids
 * for the ids the server returns. Run picks the pending rows and sends them all at once, and
 * SendReading filters, builds and posts each one.
 */
namespace Common.Sync
{
    using Common.Database;
    using Common.Models;
    using Common.Models.Generated;
    using Common.WebService;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Task = System.Threading.Tasks.Task;
    using static Common.Database.DM;

    public class EquipmentMeterReadingNewEntitySendingComponent<T> : BaseSyncComponent where T : ModelEntity, IMeterReading, new()
    {
        public EquipmentMeterReadingNewEntitySendingComponent(bool usePostDelay = false)
            : base(usePostDelay)
        {
        }

        public override async Task Run(System.Threading.CancellationToken ct)
        {
            try
            {
                // A negative Id marks a row not yet on the server, and MeterId > 0 holds back
                // readings whose meter has no server id yet.
                var newReadings = await CDB.GetAllWhereAsync<T>(x => x.Id < 0 && x.MeterId > 0).ConfigureAwait(false);

                // The sends run concurrently, and SendReading catches its own exceptions, so one
                // failed reading does not stop the rest.
                await Task.WhenAll(newReadings.Select(SendReading)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task SendReading(T reading)
        {
            try
            {
                // A reading tied to an order with a negative id waits until that order has a
                // server id.
                if (reading is EquipmentMeterReading emr && emr.OrderId.HasValue && emr.OrderId < 0)
                    return;

                if (postDelayMinutes > 0 && reading is EquipmentMeterReading emr2)
                {
                    // When a post delay is set, a reading edited at or after postComparisonTime is
                    // held back unless IgnorePostDelay is true, and null counts as false. Only
                    // EquipmentMeterReading is checked here.
                    if (emr2.LastUpdatedDateTime >= postComparisonTime && emr2.IgnorePostDelay != true) return;
                }

                var postObj = await reading.GetPostAsync();
                // Id and both timestamps are stripped so the server assigns its own.
                postObj.Remove(nameof(ModelEntity.Id));
                postObj.Remove(nameof(ModelEntity.CreatedDateTime));
                postObj.Remove(nameof(ModelEntity.LastUpdatedDateTime));

                var response = await RENTADEXService.Instance.PostItem(typeof(T).Name, postObj);
                // On a general error the row keeps its negative Id, so the next run's query picks
                // it up again.
                if (response.HasGeneralErrors) return;

                int newId = response.Data.Results;
                await reading.ReplaceIdAsync(newId);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, reading);
            }
        }

    }
}
