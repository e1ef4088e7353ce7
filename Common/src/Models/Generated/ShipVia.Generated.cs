namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using SQLite;
    using Newtonsoft.Json;

    /// <summary>
    /// The ShipVia Entity.
    /// </summary>
    [JsonConverter(typeof(ShipVia_JsonConverter))]
    public class ShipVia : Code
    {
        #region Properties
        /// <summary>
        /// The unique id for this record.
        /// </summary>
        [PrimaryKey]
        public override int Id { get; set; }

        /// <summary>
        /// The date and time the record was created.
        /// </summary>
        public override DateTime CreatedDateTime { get; set; }

        /// <summary>
        /// The id of the user that created the record.
        /// </summary>
        public override int CreatedUserId { get; set; }

        /// <summary>
        /// The last date and time the record was updated.
        /// </summary>
        public override DateTime LastUpdatedDateTime { get; set; }

        /// <summary>
        /// The id of last user that updated the record.
        /// </summary>
        public override int LastUpdatedUserId { get; set; }

        /// <summary>
        /// The date and time the record was deleted.
        /// </summary>
        public override DateTime? DeletedDateTime { get; set; }

        /// <summary>
        /// The flag determining if the record has been deleted.
        /// </summary>
        public override bool IsDeleted { get; set; }

        /// <summary>
        /// ShipTo
        /// </summary>
        [Ignore]
        public IEnumerable<ShipTo> ShipTo { get; set; }

        /// <summary>
        /// Vendor
        /// </summary>
        [Ignore]
        public IEnumerable<Vendor> Vendor { get; set; }
        #endregion
    }
}
