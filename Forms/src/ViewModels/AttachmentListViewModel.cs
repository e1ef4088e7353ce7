/*
 * Loads the tab from the device database in one pass. LoadDataAction runs both attachment queries
 * with the stored order id and turns each result into a section through CreateAttachmentSection.
 * It then sets the search hint to the combined count and hands the finished list to Reset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;

using Forms.Helpers;
using Forms.Providers;
using Forms.Views;

using ViewModels;

namespace Forms.ViewModels
{
    /// <summary>
    /// The order's attachments tab: the order's own attachments and those of the equipment on its
    /// repair items, each section with a delete-all action. Tapping an attachment shows it.
    /// </summary>
    [ViewType(typeof(AttachmentItemListPage), null, null, 1, true, null, false, false, false, false, true, true, true)]
    public class AttachmentListViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// A row is left out when either its order link or the attachment itself is marked deleted.
        /// </summary>
        private const string OrderAttachmentQuery =
            "SELECT a.* FROM Attachment AS a INNER JOIN OrderAttachment AS oa ON a.Id = oa.AttachmentId " +
            "WHERE oa.OrderId = ? AND oa.IsDeleted = 0 AND a.IsDeleted = 0";

        /// <summary>
        /// DISTINCT is needed because one equipment can sit on several repair items of the order.
        /// If the same equipment is on two repair items, each of its attachments would otherwise
        /// come back twice.
        /// </summary>
        private const string EquipmentAttachmentQuery =
            "SELECT DISTINCT a.* FROM Attachment AS a INNER JOIN EquipmentAttachment AS ea ON a.Id = ea.AttachmentId " +
            "INNER JOIN RepairItem AS ri ON ri.EquipmentId = ea.EquipmentId " +
            "WHERE ri.OrderId = ? AND ri.IsDeleted = 0 AND ea.IsDeleted = 0 AND a.IsDeleted = 0";

        private readonly int _orderId;
        private string _placeHolderText = LLR.Instance.Search;

        public AttachmentListViewModel(int orderId)
        {
            _orderId = orderId;
            LocalizationKey = LLR.Instance.MobileAttachment;
            Icon = ImagesHelper.Instance.Attachment;
            SearchEnabled = true;
            RefreshEnabled = false;
        }

        public string PlaceHolderText
        {
            get => _placeHolderText;
            set => SetProperty(ref _placeHolderText, value);
        }

        protected override async Task LoadDataAction()
        {
            var tmpList = CreateSectionCollection().ToList();

            var orderAttachments = await DM.CDB.QueryAsync<Attachment>(OrderAttachmentQuery, _orderId);
            tmpList.Add(CreateAttachmentSection(LLR.Instance.MobileAttachment, "order attachment", orderAttachments));

            var equipmentAttachments = await DM.CDB.QueryAsync<Attachment>(EquipmentAttachmentQuery, _orderId);
            tmpList.Add(CreateAttachmentSection(LLR.Instance.Equipment, "equipment attachment", equipmentAttachments));

            // Both loaded lists are counted, so 3 order attachments and 2 equipment attachments
            // give the search word, 5 and the items word. An attachment linked to both the order
            // and its equipment counts twice.
            PlaceHolderText = $"{LLR.Instance.Search} {orderAttachments.Count + equipmentAttachments.Count} {LLR.Instance.MobileItems}";
            Reset(tmpList);
        }

        private SectionViewModel<ICellViewModel, global::ViewModels.Infos.SectionInfo<ICellViewModel>> CreateAttachmentSection(string title, string itemTypeString, List<Attachment> attachments)
        {
            var cells = attachments.Select(x => CellProvider.Instance.GetAttachmentCellViewModel(x, itemTypeString, null, false, this));
            var section = CreateSection(title, cells, null);
            section.Icon = FontIconHelper.Instance.TrashCan;
            // Delete-all uses the list captured by this load rather than a fresh query, so it acts
            // on the attachments as they were at the last load.
            section.PrimaryCommand = new AsyncRelayCommand(async t => await DeleteAllAttachments(attachments));
            return section;
        }
    }
}
