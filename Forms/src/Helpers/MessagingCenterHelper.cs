/*
 * Holds the message names passed through the messaging center and builds delete message names from
 * an entity type. A delete message is the shared name "Delete" for multi-entity lists, or the
 * entity type plus "Delete" otherwise, such as "Task" giving "TaskDelete". Senders and subscribers
 * must build the same name for a message to arrive.
 */
using Common.Models;
using Forms.ViewModels;
using ViewModels;

namespace Forms.Helpers
{
    public class MessagingCenterHelper
    {
        public const string Delete = "Delete";
        public const string OrderNoteDelete = "OrderNoteDelete";
        public const string RepairItemDelete = "RepairItemDelete";
        public const string ActualTimeDelete = "ActualTimeDelete";
        public const string ServiceTechDelete = "ServiceTechDelete";
        public const string OrderSegmentDelete = "OrderSegmentDelete";
        public const string InspectionDelete = "InspectionDelete";
        public const string TaskDelete = "TaskDelete";
        public const string InventoryDelete = "InventoryDelete";
        public const string ResourceDelete = "ResourceDelete";
        public const string PunchClockTechEntryDelete = "PunchClockTechEntryDelete";
        public const string PunchClockDelete = "PunchClockDelete";
        public const string PurchaseOrderItemDelete = "PurchaseOrderItemDelete";
        public const string PurchaseOrderDelete = "PurchaseOrderDelete";
        public const string InspectionReload = "InspectionReload";
        /// <summary>
        /// The string value differs from the field name, so listeners must use this constant rather
        /// than the text "PunchClockStarted".
        /// </summary>
        public const string PunchClockStarted = "TimerStarted";
        public const string PunchClockStopped = "TimerStopped";
        public const string LaborLineSwitchOccured = "LaborLineSwitchOccured";
        public const string SerialNumberDelete = "SerialNumberDelete";
        public const string SignatureActive = "SignatureActive";
        public const string SignatureStarted = "SignatureStarted";
        public const string SignatureDeleted = "SignatureDeleted";
        public const string SyncEnded = "SyncEnded";
        public const string TransferStarted = "TransferStarted";
        public const string TransferEnded = "TransferEnded";
        public const string TransferSuccessful = "TransferSuccessful";

        public static string GetDeleteMessageForPage<TPageViewModel>(TPageViewModel page, string entityType = "")
            where TPageViewModel : IPageViewModel
        {
            // The check uses the generic type argument, not the runtime type of page, and
            // IsSubclassOf is false for MultiEntityListViewModel itself.
            return typeof(TPageViewModel).IsSubclassOf(typeof(MultiEntityListViewModel)) ? Delete : entityType + Delete;
        }

        public static string GetDeleteMessageForHelper<TCellViewModel>(TCellViewModel cell, string entityType = "")
            where TCellViewModel : ICellViewModel
        {
            // A cell that is not an EntityCellViewModel, or has IsMultiEntity false, gives
            // entityType + "Delete"; only IsMultiEntity true gives plain "Delete".
            return !(cell as EntityCellViewModel)?.IsMultiEntity ?? true ? entityType + Delete : Delete;
        }
    }
}
