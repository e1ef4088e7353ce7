/*
 * Cleans up downloaded attachment files stored on the device. The constructor checks the date of
 * the last cleanup in IAppSettings and decides once whether cleanup is due. CleanUpAttachments
 * then finds orders counted as completed by GetCompletedOrders, collects their attachment ids,
 * deletes the files and then the database rows, and records the time.
 * ExecuteDeleteAttachmentsPastDayExperation separately deletes old, non-favorite downloaded files
 * based on MobileAttachmentStorageLength.
 */
using static Common.Database.DM;
using Common.Models.Generated;
using Pelravel.MobileServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Helpers
{
    public class AttachmentCleanupHelper
    {
        IAppSettings appSettings;
        
        public bool ShouldRunCleanUp { get; private set; }

        /// <summary>
        /// The due check runs only here. A long-lived instance keeps its ShouldRunCleanUp value
        /// even after a cleanup runs or a day passes.
        /// </summary>
        public AttachmentCleanupHelper()
        {
            appSettings = DependencyManager.GetService<IAppSettings>();
            SetShouldRunCleanUp();
        }

        void SetShouldRunCleanUp()
        {
            // Due when more than one day has passed since the last cleanup. For example, a last
            // cleanup at 09:00 yesterday becomes due after 09:00 today.
            if(DateTime.Now > appSettings.DateLastAttachmentCleanup.AddDays(1))
            {
                ShouldRunCleanUp = true;
            }
        }

        public async Task CleanUpAttachments()
        {
            if(!ShouldRunCleanUp)
            {
                return;
            }

            var completedOrders = await GetCompletedOrders();

            // Returning here skips the timestamp update, so the next instance will find cleanup
            // still due.
            if (!completedOrders.Any())
            {
                return;
            }
            
            List<int> attachmentsIdsForDeletion = new List<int>();

            foreach (Order order in completedOrders)
            {
                attachmentsIdsForDeletion.AddRange(await CDB.GetAttachmentIdsForOrder(order.Id));
            }

            //Remove the working known attachments from the files themselves
            var attachments = await CDB.QueryAsync<Attachment>($"SELECT Id, FilePath, FileName FROM Attachment WHERE Id IN ({String.Join(", ", attachmentsIdsForDeletion)})");

            // The path is rebuilt from FileName through the file storage, not taken from the
            // queried FilePath column. Files are deleted before their rows are removed.
            foreach (Attachment attachment in attachments)
            {
                var filePath = CrossFileStorage.Current.GetAttachmentFilePath(attachment.FileName);

                CrossFileStorage.Current.DeleteAttachmentOrThumbnail(filePath);
            }

            await CDB.DeleteAllAsync(attachments);
            
            // Recorded only after the files and rows have been deleted, so an exception earlier in
            // the run leaves cleanup still due.
            appSettings.DateLastAttachmentCleanup = DateTime.Now;
        }

        public async Task<IEnumerable<Order>> GetCompletedOrders()
        {
            //Gets Orders where Appointments are non deleted and complete, or that have no Appointments
            var orders = await CDB.QueryAsync<Order>("SELECT Id FROM `Order`");

            foreach (Order order in orders)
            {
                order.Appointment = await CDB.QueryAsync<Appointment>($"SELECT {nameof(Attachment.Id)}, {nameof(Appointment.WorkCompletedDateTime)} FROM {nameof(Appointment)} WHERE {nameof(Appointment.OrderId)} = {order.Id} AND {nameof(Attachment.IsDeleted)} = 0");
            }

            // Keeps orders whose non-deleted appointments all have Id > 0 and a
            // WorkCompletedDateTime, and adds orders with no such appointments. For example, an
            // order with two appointments, only one of them completed, is excluded.
            return orders
                .Where(x => x.Appointment.Any() &&
                            x.Appointment.Where(y => y.Id > 0).Count() == x.Appointment.Count())
                .Where(x => x.Appointment.Where(z => z.WorkCompletedDateTime.HasValue).Count() == x.Appointment.Count())
                .Union(orders
                        .Where(x => !x.Appointment.Any()))
                .ToList();
        }

        public async Task ExecuteDeleteAttachmentsPastDayExperation(CancellationToken token = new CancellationToken())
        {
            // Cutoff is now minus this many days. With the default of 14, attachments downloaded
            // more than 14 days ago are selected. DownloadedDateTime is compared as ticks.
            int days = appSettings.MobileAttachmentStorageLength;
            TimeSpan offset = new TimeSpan(days, 0, 0, 0);
            DateTime pastDays = DateTime.Now.Subtract(offset);
            var sqlText = $"SELECT * FROM {nameof(Attachment)} WHERE {nameof(Attachment.DownloadedDateTime)} < {pastDays.Ticks} AND {nameof(Attachment.WasDownloaded)} = true AND {nameof(Attachment.IsFavorite)} = false";
            var attachments = await CDB.QueryAsync<Attachment>(sqlText);

            // Only the local files are deleted here. The Attachment rows stay in the database.
            foreach (Attachment attachment in attachments)
            {
                string filename = attachment.FileName;

                if (string.IsNullOrWhiteSpace(filename))
                {
                    continue;
                }

                // Keeps only the file-name part, so the lookup and the delete both use the
                // attachment folder.
                filename = Path.GetFileName(filename);

                // Files already missing from storage are skipped.
                if (CrossFileStorage.Current.AttachmentExists(filename))
                {
                    var localPath = Path.Combine(CrossFileStorage.Current.GetAttachmentFolderPath(), filename);

                    CrossFileStorage.Current.DeleteAttachmentOrThumbnail(localPath);
                }
            }
        }
    }
}
