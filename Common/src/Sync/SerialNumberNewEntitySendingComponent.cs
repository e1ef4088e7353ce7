/*
 * Sends locally created serial numbers (negative Id) to the server and replaces their temporary Id
 * in Equipment rows and in pending LocalChange records. Without _orderId, every negative serial
 * whose SiteId is null or positive is selected; with it, only serials reached through equipment on
 * that order's repair items. For each equipment holding such a serial, the server is searched by
 * the equipment's InventoryId and the serial text. A match's Id is reused; otherwise the serial is
 * added and the returned Id is used.
 */
using static Common.Database.DM;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class SerialNumberNewEntitySendingComponent : BaseSyncComponent
    {
        public SerialNumberNewEntitySendingComponent(int? orderId = null)
            : base(false)
        {
            _orderId = orderId;
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // With _orderId 7, the joins go from SerialNumber to Equipment by SerialNumberId
                // and then to RepairItem by EquipmentId, keeping rows whose OrderId is 7.
                var new_serial_number_query = !_orderId.HasValue
                    ? $"SELECT * FROM {nameof(SerialNumber)} WHERE {nameof(SerialNumber.Id)} < 0 AND ({nameof(SerialNumber.SiteId)} IS NULL OR {nameof(SerialNumber.SiteId)} > 0)"
                    : $@"SELECT sn.* FROM {nameof(SerialNumber)} sn INNER JOIN {nameof(Equipment)} e ON sn.{nameof(SerialNumber.Id)} = e.{nameof(Equipment.SerialNumberId)}
                    INNER JOIN {nameof(RepairItem)} ri ON e.{nameof(Equipment.Id)} = ri.{nameof(RepairItem.EquipmentId)}
                    WHERE sn.{nameof(SerialNumber.Id)} < 0 AND ri.{nameof(RepairItem.OrderId)} = {_orderId}";

                var serials = await CDB.QueryAsync<SerialNumber>(new_serial_number_query).ConfigureAwait(false);

                // Serial Ids are joined into an IN list; for example, -3 and -8 give "IN (-3,
                // -8)".
                var query = "SELECT * FROM Equipment WHERE SerialNumberId IN (" + string.Join(", ", serials.Select(s => s.Id)) + ")";
                //to get around G#312828, this is querying Equipment directly instead of iterating over serials and flat out using the ones saved along with the equipment
                var equipments = await CDB.QueryAsync<Equipment>(query).ConfigureAwait(false);

                //need to bring the ones online to make sure serials match server
                foreach (Equipment equipment in equipments)
                {
                    // The loop runs over equipment rather than serials, so a serial that no
                    // equipment references is not sent.
                    var serial = serials.FirstOrDefault(x => x.Id == equipment.SerialNumberId.GetValueOrDefault());
                    var serialNumber = await RENTADEXService.Instance.GetSerialNumber(equipment.InventoryId.GetValueOrDefault(), serial.Serial).ConfigureAwait(false);

                    if (serialNumber != null)
                    {
                        await UpdateSerialNumberId(serial.Id, serialNumber.Id).ConfigureAwait(false);
                    }
                    else
                    {
                        int oldSerialId = serial.Id;
                        OpenDataResponse<int> response = await RENTADEXService.Instance.AddSerialNumber(serial).ConfigureAwait(false);
                        // On error nothing is rewritten; the serial keeps its negative Id and is
                        // selected again on a later run.
                        if (!response.HasGeneralErrors)
                        {
                            await UpdateSerialNumberId(oldSerialId, response.Data.Results).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        /// <summary>
        /// Rewrites Equipment.SerialNumberId changes that hold the old Id to the new Id stored as
        /// text, then moves Equipment rows from the old Id to the new one.
        /// </summary>
        private static async Task UpdateSerialNumberId(int oldId, int newId)
        {
            await CDB.ExecuteAsync($@"UPDATE LocalChange SET {nameof(LocalChange.NewValue)} = ? WHERE {nameof(LocalChange.EntityType)} = '{nameof(Equipment)}'
                AND {nameof(LocalChange.EntityField)} = '{nameof(Equipment.SerialNumberId)}' AND {nameof(LocalChange.NewValue)} = ?", newId.ToString(), oldId);
            await CDB.ExecuteAsync($"UPDATE {nameof(Equipment)} SET {nameof(Equipment.SerialNumberId)} = ? WHERE {nameof(Equipment.SerialNumberId)} = ?", newId, oldId);
        }
    }
}
