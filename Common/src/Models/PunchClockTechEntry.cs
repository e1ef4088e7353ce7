/*
 * Links one service tech to a punch clock as a SQLite row through PunchClockId and ServiceTechId,
 * optionally tied to an actual time entry and an order line. It also carries the tech's name,
 * number, an Active flag and the standard audit fields.
 */
using System;
using SQLite;

namespace Common.Models
{
    public class PunchClockTechEntry : ModelEntity
    {
        #region Primary Keys

        /// <summary>
        /// Assigned by SQLite on insert, since the key is auto-incremented.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public override int Id { get; set; }

        public int PunchClockId { get; set; }

        public int ServiceTechId { get; set; }

        public int? ActualTimeId { get; set; }

        public int? OrderLineId { get; set; }

        #endregion

        #region Properties

        #region Tech Information

        public string ServiceTechName { get; set; }

        public string ServiceTechNumber { get; set; }

        public bool Active { get; set; }

        #endregion

        #region ModelEntity

        public override DateTime CreatedDateTime { get; set; }

        public override int CreatedUserId { get; set; }

        public override DateTime LastUpdatedDateTime { get; set; }

        public override int LastUpdatedUserId { get; set; }

        public override DateTime? DeletedDateTime { get; set; }

        public override bool IsDeleted { get; set; }

        #endregion

        #endregion
    }
}
