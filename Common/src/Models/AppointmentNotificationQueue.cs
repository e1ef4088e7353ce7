/*
 * Row type for a SQLite table that pairs an appointment id with an order id. It also carries the
 * audit fields and soft-delete flag found on the other ISQLiteModel types.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models
{
    public class AppointmentNotificationQueue : ISQLiteModel, IIdentifiableObject
    {
        public AppointmentNotificationQueue() { }
        /// <summary>
        /// Sets only the two ids. Id stays at zero so SQLite's AutoIncrement assigns it on insert,
        /// and the audit fields keep their default values.
        /// </summary>
        public AppointmentNotificationQueue(int appointmentId, int orderId)
        {
            AppointmentId = appointmentId;
            OrderId = orderId;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int AppointmentId { get; set; }

        public int OrderId { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public int CreatedUserId { get; set; }

        public DateTime LastUpdatedDateTime { get; set; }

        public int LastUpdatedUserId { get; set; }

        public DateTime? DeletedDateTime { get; set; }

        public bool IsDeleted { get; set; }
    }
}
