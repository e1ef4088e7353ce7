using System;
using Pelravel.Common.Models;
using SQLite;

namespace Common.Models
{
    /// <summary>
    /// Per-company sync timestamps; CompanyId is indexed for lookup.
    /// </summary>
    public class SyncInfo : ISQLiteModel, IIdentifiableObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public int CreatedUserId { get; set; }

        public DateTime LastUpdatedDateTime { get; set; }

        public int LastUpdatedUserId { get; set; }

        public DateTime? DeletedDateTime { get; set; }

        public bool IsDeleted { get; set; }

        [Indexed]
        public int CompanyId { get; set; }

        private DateTime? _losd;

        /// <summary>
        /// A null value reads as ten years before now, so a first sync pulls everything; the
        /// fallback shifts with every read.
        /// </summary>
        public DateTime? LastOrderSyncDate
        {
            // The kind is forced to UTC because SQLite returns these dates without a kind.
            get => DateTime.SpecifyKind(_losd ?? DateTime.UtcNow.AddYears(-10), DateTimeKind.Utc); // This is some back-up defaulting. We should never see this default value if we see this feedback in the app at least. (01/2020)
            set => _losd = value;
        }

        private DateTime? _lssd;

        public DateTime? LastStaticSyncDate
        {
            get => DateTime.SpecifyKind(_lssd ?? DateTime.UtcNow.AddYears(-10), DateTimeKind.Utc); // This is some back-up defaulting. We should never see this default value if we see this feedback in the app at least. (01/2020)
            set => _lssd = value;
        }
    }
}
