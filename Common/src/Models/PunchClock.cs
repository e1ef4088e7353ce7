/*
 * Stores one punch-clock timer against an order segment and line as a SQLite row, with start and
 * stop times, locations, labor codes and completion fields. The two user-defined value
 * dictionaries are kept out of the table with [Ignore]. They are persisted through string
 * properties that serialize them to JSON, each pair sharing one backing field.
 * PunchClockExtensions.GetDuration turns the stored start and end times into an elapsed span.
 */
using System;
using System.Collections.Generic;

using Common.Extensions;
using Common.Models.Generated;

using Newtonsoft.Json;

using SQLite;

namespace Common.Models
{
    public class PunchClock : ModelEntity
    {
        #region Primary Keys
        //ModelEntity.Id is the PunchClockId

        [PrimaryKey]
        [AutoIncrement]
        public override int Id { get; set; }
        public int OrderId { get; set; }
        public int? AppointmentId { get; set; }
        public int OrderSegmentId { get; set; }
        public int OrderLineId { get; set; }
        #endregion

        #region Properties
        public string SegmentNumber { get; set; }
        public int? ResponsibleServiceTechId { get; set; }
        public int? RepairItemId { get; set; }
        public string Description { get; set; }

        #region Completion
        public override DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        #endregion

        public DateTime? StartedTime { get; set; }
        public DateTime? EndedTime { get; set; }
        public DateTime? PunchClockStartedDateTime { get; set; }
        public DateTime? PunchClockStoppedDateTime { get; set; }
        public DateTime? StartTimeFromConnectedPunchClock { get; set; } // Start Time from Connected Punch Clock
        public bool TimerRunning { get; set; }
        public bool TimerStopped { get; set; }
        public int? LaborCodeId { get; set; }
        public int? LaborTypeId { get; set; }
        public double? StartLatitude { get; set; }
        public double? StartLongitude { get; set; }
        public int? StartDistance { get; set; }
        public double? EndLatitude { get; set; }
        public double? EndLongitude { get; set; }
        public int? EndDistance { get; set; }

        [ForeignKey]
        public int StartedByStatusId { get; set; }

        [ForeignKey]
        public int StoppedByStatusId { get; set; }

        #region Appointment Completion
        public string Comments { get; set; }
        public byte? VistaSMCo { get; set; }
        public int? PayTypeId { get; set; }
        public int? SMCostTypeId { get; set; }
        public bool? UseServiceTechDefaultCraftClass { get; set; }
        public int? CraftId { get; set; }
        public int? LaborClassId { get; set; }
        #endregion

        #endregion

        /// <summary>
        /// Excluded from the table, so it is not loaded or saved with the row.
        /// </summary>
        [Ignore]
        public OrderSegment OrderSegment { get; set; }

        public bool StartedByStatusChange { get; set; }

        #region Payload to RENTADEX

        #region Order Line User Defined Order Line User Defined Values
        /// <summary>
        /// Shared backing field: the dictionary property and the serialized string both read and
        /// write it.
        /// </summary>
        private Dictionary<string, object> _orderLineUdvs;

        [Ignore]
        public Dictionary<string, object> OrderLineUserDefinedValues
        {
            // Lazily creates an empty dictionary, so after any read the serialized form becomes
            // "{}" instead of null.
            get => _orderLineUdvs ?? (_orderLineUdvs = new Dictionary<string, object>());
            set => _orderLineUdvs = value;
        }
        public string SerializedOrderLineUserDefinedValues
        {
            // Null until the dictionary is set or read; this string is what reaches the table
            // column.
            get => _orderLineUdvs == null ? null : JsonConvert.SerializeObject(_orderLineUdvs);
            // A null column value still yields an empty dictionary, so a null comes back as "{}"
            // on the next save. Json.NET reads nested integers as long and nested objects as
            // JObject values.
            set => _orderLineUdvs = value == null ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
        }

        #endregion

        #region Actual Time User Defined Order Line User Defined Values

        private Dictionary<string, object> _actualTimeUdvs;

        [Ignore]
        public Dictionary<string, object> ActualTimeUserDefinedValues
        {
            // Same lazy creation and null-to-empty rules as the order line values above.
            get => _actualTimeUdvs ?? (_actualTimeUdvs = new Dictionary<string, object>());
            set => _actualTimeUdvs = value;
        }

        public string SerializedActualTimeUserDefinedValues
        {
            get => _actualTimeUdvs == null ? null : JsonConvert.SerializeObject(_actualTimeUdvs);
            set => _actualTimeUdvs = value == null ? new Dictionary<string, object>() : JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
        }

        #endregion

        #endregion
    }

    public static class PunchClockExtensions
    {
        public static TimeSpan GetDuration(this PunchClock pc)
        {
            // Both times must be set; otherwise the duration is zero. With StartedTime 14:00 and
            // EndedTime 15:30 the result is 1:30, and an end before the start gives a negative
            // span.
            if (pc.EndedTime != null && pc.StartedTime != null)
            {
                return pc.EndedTime.UtcToLocal() - pc.StartedTime.UtcToLocal();
            }

            return TimeSpan.FromMinutes(0);
        }
    }
}
