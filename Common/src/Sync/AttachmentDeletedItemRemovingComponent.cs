/*
 * Asks the service for deleted Attachment items through SetDeletedItems and removes each one's
 * stored attachment or thumbnail file, looked up by its FilePath. Any exception is passed to the
 * sync exception handler with the entity type and does not leave Run.
 */
using System;
using Common.Models.Generated;
using Common.WebService;
using System.Threading.Tasks;
using System.Threading;
using Pelravel.MobileServices;
using System.Linq;

namespace Common.Sync
{
    public class AttachmentDeletedItemRemovingComponent : DeletedItemRemovingComponent
    {      
        public AttachmentDeletedItemRemovingComponent() : base(typeof(Attachment))
        {
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var items = await RENTADEXService.Instance.SetDeletedItems<Attachment>(null);

                // A null result would make Any throw, which the catch below handles like any other
                // failure.
                if (items.Any())
                {
                    var attachmentPathList = items.Select(x => x.FilePath);
                    // The try covers the whole loop, so a failure on one path skips the deletion
                    // of every path after it.
                    foreach (var path in attachmentPathList)
                    {
                        CrossFileStorage.Current.DeleteAttachmentOrThumbnail(path);
                    }
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
            }
        }
    }
}
