/*
 * Uploads equipment meters that exist only on the device and adopts the ids the server assigns to
 * them. Run selects meters with a negative Id that belong to equipment with a positive id,
 * filtering by the post-delay cutoff when one is configured, and sends them all at once. SendMeter
 * posts each meter, then swaps its negative id for the server's id and moves its readings to the
 * new id. Failures go to HandleExceptionWithDataAsyncOperation, which looks up the related meter
 * and equipment and reports them to analytics with the exception.
 */
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class EquipmentMeterNewEntitySendingComponent : BaseSyncComponent
    {

        public EquipmentMeterNewEntitySendingComponent(bool usePostDelay = false) : base(usePostDelay) { }

        public override async Task Run(System.Threading.CancellationToken ct)
        {
            try
            {
                // With a post delay, only meters last updated before postComparisonTime or flagged
                // IgnorePostDelay are sent, so recently edited meters wait for a later run.
                var allModels = postDelayMinutes > 0 ? await CDB.GetAllWhereAsync<EquipmentMeter>(x => x.Id < 0 && x.EquipmentId > 0 && (x.LastUpdatedDateTime < postComparisonTime || x.IgnorePostDelay == true)).ConfigureAwait(false) : await CDB.GetAllWhereAsync<EquipmentMeter>(x => x.Id < 0 && x.EquipmentId > 0).ConfigureAwait(false);
                // Meters are posted concurrently, and SendMeter catches its own exceptions, so a
                // single failure does not abort the others.
                await Task.WhenAll(allModels.Select(x => SendMeter(x))).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }

        }

        /// <summary>
        /// Builds analytics context for the failed object and reports it. A reading adds its meter
        /// and then that meter's equipment, a meter adds its equipment, and any other type reports
        /// nothing.
        /// </summary>
        protected override async Task HandleExceptionWithDataAsyncOperation(Exception e, object obj)
        {
            var trackingData = new AnalyticsDataCollection();

            Equipment equipment = null;
            EquipmentMeter meter = null;
            // Matching is on the runtime type's simple name, so only those three exact types are
            // handled.
            switch (obj.GetType().Name)
            {
                case nameof(EquipmentMeterReading):
                    var meterReading = obj as EquipmentMeterReading;
                    trackingData.AddEquipmentMeterReadingData(meterReading);
                    if (meterReading?.MeterId != null)
                    {
                        // Each lookup depends on the previous one, so a missing meter also leaves
                        // the equipment out of the report.
                        meter = await CDB.FindWithQueryAsync<EquipmentMeter>($"SELECT * FROM {nameof(EquipmentMeter)} WHERE {nameof(EquipmentMeter.Id)} = {meterReading?.MeterId}");
                        trackingData.AddEquipmentMeterData(meter);
                        if (meter?.EquipmentId != null)
                        {
                            equipment = await CDB.FindWithQueryAsync<Equipment>($"SELECT * FROM {nameof(Equipment)} WHERE {nameof(Equipment.Id)} = {meter?.EquipmentId}");
                            trackingData.AddEquipmentData(equipment);
                        }
                    }
                    CrossAnalytics.Current.Report(e, trackingData);
                    break;
                case nameof(EquipmentMeterLocationReading):
                    var meterLocationReading = obj as EquipmentMeterLocationReading;
                    trackingData.AddEquipmentLocationMeterReadingData(meterLocationReading);
                    if (meterLocationReading?.MeterId != null)
                    {
                        meter = await CDB.FindWithQueryAsync<EquipmentMeter>($"SELECT * FROM {nameof(EquipmentMeter)} WHERE {nameof(EquipmentMeter.Id)} = {meterLocationReading?.MeterId}");
                        trackingData.AddEquipmentMeterData(meter);
                        if (meter?.EquipmentId != null)
                        {
                            equipment = await CDB.FindWithQueryAsync<Equipment>($"SELECT * FROM {nameof(Equipment)} WHERE {nameof(Equipment.Id)} = {meter?.EquipmentId}");
                            trackingData.AddEquipmentData(equipment);
                        }
                    }
                    CrossAnalytics.Current.Report(e, trackingData);
                    break;
                case nameof(EquipmentMeter):
                    meter = obj as EquipmentMeter;
                    trackingData.AddEquipmentMeterData(meter);
                    if (meter?.EquipmentId != null)
                    {
                        equipment = await CDB.FindWithQueryAsync<Equipment>($"SELECT * FROM {nameof(Equipment)} WHERE {nameof(Equipment.Id)} = {meter?.EquipmentId}");
                        trackingData.AddEquipmentData(equipment);
                    }
                    CrossAnalytics.Current.Report(e, trackingData);
                    break;
            }
        }

        async Task SendMeter(EquipmentMeter meter)
        {
            try
            {
                // The server payload needs a value here, so a null interval is set to 0 on the
                // local meter itself.
                if (!meter.ReadDaysInterval.HasValue)
                {
                    meter.ReadDaysInterval = 0;
                }
                var obj = await meter.GetPostAsync();

                // Id and the timestamps are removed so the server assigns its own values instead
                // of receiving the temporary negative id.
                obj.Remove(nameof(ModelEntity.Id));
                obj.Remove(nameof(ModelEntity.CreatedDateTime));
                obj.Remove(nameof(ModelEntity.LastUpdatedDateTime));

                var postedEntity = await RENTADEXService.Instance.PostItem("EquipmentMeter", obj, nameof(EquipmentMeter));
                // On general errors the meter keeps its negative id, so the next run selects it
                // again.
                if (postedEntity.HasGeneralErrors) return;
                var tempId = postedEntity.Data.Results;

                // The temporary id is captured first, because ReplaceIdAsync changes meter.Id.
                var oldId = meter.Id;

                // The callback moves both kinds of reading from the old id to the server id;
                // without it they would still point at a meter id that no longer exists.
                await meter.ReplaceIdAsync(tempId, db =>
                {
                    db.Execute($"UPDATE {nameof(EquipmentMeterReading)} SET {nameof(EquipmentMeterReading.MeterId)} = {tempId} WHERE {nameof(EquipmentMeterReading.MeterId)} = {oldId}");
                    db.Execute($"UPDATE {nameof(EquipmentMeterLocationReading)} SET {nameof(EquipmentMeterLocationReading.MeterId)} = {tempId} WHERE {nameof(EquipmentMeterLocationReading.MeterId)} = {oldId}");
                });
            }
            catch (Exception ex)
            {
                await HandleExceptionWithDataAsync(ex, meter);
            }

        }
    }
}
