/*
 * Backs a test page that issues web service calls and shows sync errors as list cells. The cell
 * view model maps a sync error's entity type, message and response status to a title, subtitle and
 * icon. The page view model exposes two lazily created commands; each command runs its async
 * method through AsyncHelper.
 */
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using static Common.Database.DM;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Forms.Views;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    public class SyncErrorCellViewModel : EntityCellViewModel
    {
        private SyncError _syncError;

        public SyncError SyncError
        {
            get => _syncError;
            set => SetProperty(ref _syncError, value);
        }
        public SyncErrorCellViewModel(SyncError error, IAppSettings appSettings) : 
            base(DependencyManager.GetInfo((x) => x.CreateCell()), error.EntityId ?? 0, appSettings)
        {
            SyncError = error;

            // A null or empty entity type gives the generic sync-error title; otherwise the entity
            // type is formatted into the updating-error title.
            SetTitle(string.IsNullOrEmpty(error.EntityType) ? LLR.Instance.MobileSyncError : string.Format(LLR.Instance.MobileErrorUpdating, error.EntityType));
            Subtitle = error.ExceptionMessage;
            // The status code is stored as text and compared with the enum name. The red error
            // icon appears only for NotFound; any other value, including null, gets the orange
            // alert icon.
            Icon = error.ResponseStatusCode != System.Net.HttpStatusCode.NotFound.ToString()
                ? ImagesHelper.Instance.AlertOrangeSmall : ImagesHelper.Instance.ErrorRedSmall;
            CanDelete = false;
            ItemTypeString = error.EntityType;
        }
    }

    [ViewType(typeof(SyncErrorTestPage))]
    public class SyncErrorTestViewModel : global::ViewModels.PageViewModel<global::ViewModels.Infos.PageInfo>
    {
        private Command _postBadInventoryCommand;
        private Command _serialNumberQueryCommand;
        private string _serialNumber;

        public SyncErrorTestViewModel() : base(DependencyManager.GetInfo((x) => x.CreatePage()))
        {
        }

        /// <summary>
        /// Each command is built on first access and then reused.
        /// </summary>
        public Command PostBadInventoryCommand => _postBadInventoryCommand ?? (_postBadInventoryCommand = new Command(() => AsyncHelper.RunAsync(ExecuteBadPost)));

        public Command SerialNumberQueryCommand => _serialNumberQueryCommand ?? (_serialNumberQueryCommand = new Command(() => AsyncHelper.RunAsync(ExecuteSerialNumberQuery)));

        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }

        public async Task ExecuteBadPost()
        {
            //First see which orders are already downloaded
            var orderLines = await CDB.GetOrderListLines(MobileApp.CurrentApp.CurrentTechId);

            if (orderLines == null || !orderLines.Any())
            {
                return;
            }

            // Takes the order id from the first line that has one.
            int? orderId = orderLines.First((x) => x.OrderId != null).OrderId;

            if (orderId == null)
            {
                return;
            }

            var test = await CDB.Table<OrderSegment>().Where((x) => x.OrderId == orderId && !x.IsDeleted).ToListAsync();


            // The posted order line has only Id set, to 0.
            var orderLine = new OrderLine
            {
                Id = 0
            };
            await RENTADEXService.Instance.AddOrderLine(orderLine);
        }

        public async Task ExecuteSerialNumberQuery()
        {
            // Sends the entered serial number with the fixed argument 3.
            await RENTADEXService.Instance.GetSerialNumber(3, SerialNumber);
        }
    }
}
