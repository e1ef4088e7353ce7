/*
 * Talks to the server's OData-style REST API and keeps the local SQLite data in step with it. Each
 * call builds a RENTADEXRequest from a path plus filter, expand, select, top, skip and
 * inline-count arguments and sends it through the inherited RENTADEXGet, RENTADEXPost or
 * RENTADEXPatch helpers. Bulk reads go through GetAllEntities or GetAllEntitiesSerial into
 * RENTADEXGetAll or RENTADEXGetAllSerial, which add region and VistaCo clauses and page through
 * results using the first response's inline count. Delete sync reads IDs from each entity's
 * DELETED endpoint since a stored last-sync stamp, then marks local rows deleted. Before or after
 * marking, it moves order lines and actual times that pointed at deleted segments or lines. The
 * region and VistaCo tables and the tech path dictionary are built lazily per instance, and the
 * device-reporting methods post through the shared Instance.
 */
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Pelravel.MobileServices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Common.Database.DM;
using DependencyManager = Common.Helpers.DependencyManager;

namespace Common.WebService
{
    /// <summary>
    /// The RENTADEXGet, RENTADEXPost, RENTADEXPatch, GetStringContent and _client members used here
    /// are reached without qualification and are not declared in this class; this class adds
    /// endpoint paths and the filtering, paging and delete-sync rules.
    /// </summary>
    public class RENTADEXService : ServiceProHttpClient
    {
        #region DI to Lighten up the library.

        /// <summary>
        /// Deferred handle on the shared TechPathDictionary; only the parameterless
        /// GetAllFromServer reads it, while GetDeleted goes to TechPathDictionary.Instance
        /// directly.
        /// </summary>
        private Lazy<TechPathDictionary> _tpd;

        /// <summary>
        /// Maps a model type to a format string whose single {0} slot takes the logged-in user ID,
        /// walking from that type through ShipTo to UserId. Example: Equipment with user 42 gives
        /// Site/ShipTo/ShipToRegion/EmployeeRegion/UserId eq 42.
        /// </summary>
        private Lazy<Dictionary<Type, string>> _regionSupportModels;
        /// <summary>
        /// The first read builds the table; later reads return the same dictionary object for the
        /// life of this instance.
        /// </summary>
        public Dictionary<Type, string> RegionSupportModels => _regionSupportModels.Value;

        /// <summary>
        /// Maps a model type to the Vista company field it is filtered on. Most types use
        /// VistaSMCo, Vendor uses VistaVendorGroup, Resource uses VistaEMCo and Inventory uses
        /// VistaMatlGroup; the {0} slot is filled later with
        /// IVistaCompanyFinder.GetCompanyIdentifier&lt;T&gt;().
        /// </summary>
        private Lazy<Dictionary<Type, string>> _vistaCoSupportModels;
        public Dictionary<Type, string> VistaCoSupportModels => _vistaCoSupportModels.Value;

        #endregion

        /* All request paths that are currently not overridden on a method */
        #region Request Paths

        private const string LoginPath = "User/Login/";
        private const string ResetPath = "User/Reset";
        private const string ActivatePath = "User/Activate";
        private const string UserCompaniesPath = "User/UserCompanies";
        private const string CompanySelectPath = "User/SelectCompany/";
        /// <summary>
        /// Fixed query for the record with Id 1, read by GetCompanySystemVersion.
        /// </summary>
        private const string CompanySystemVersionPath = "CompanySystemVersion/?Id=1";
        /// <summary>
        /// Takes an attachment ID in its {0} slot.
        /// </summary>
        private const string ActivateAttachmentPathFormat = "Attachment/ActivateAttachment?Id={0}";
        private const string AttachmentUploadPath = "Attachment/Upload";
        /// <summary>
        /// Filled with the attachment ID by GetAttachmentById, which reads the reply as raw bytes.
        /// </summary>
        private const string AttachmentGetPath = "Attachment/GetAttachment/{0}";
        private const string DownloadMediaPathFormat = "Media?ʰ={0}&ʱ={1}&v={2}";
        /// <summary>
        /// AddOrder fills this with the order's SiteId and posts the new order here.
        /// </summary>
        private const string OrderFromSiteIdFormat = "Order/OrderFromSiteId/{0}";
        /// <summary>
        /// Slot {0} is the serial clause and {1} the optional inventory clause, each already ending
        /// in AND as built by GetAllEquipmentForTransfer; {2} is the site to exclude. Results are
        /// capped at 25, limited to equipment with no parent, and expanded with site, owning
        /// customer and inventory.
        /// </summary>
        private const string GetEquipmentForTransferFormat = "Equipment/?$top=25&$filter={0}{1} SiteId ne {2} AND ParentEquipmentId eq null &$expand=Site,Site/OwningCustomer,Inventory";
        /// <summary>
        /// The serial goes inside single quotes as an OData string literal, while the inventory ID
        /// in {0} stays a bare number.
        /// </summary>
        private const string GetSerialNumberForEquipmentFormat = "SerialNumber/?$filter=InventoryId eq {0} AND Serial eq '{1}' ";
        private const string GetEquipmentBySerialNumberIdFormat = "Equipment/?$filter=SerialNumberId eq {0} ";
        /// <summary>
        /// POST target of PerformEquipmentTransfer.
        /// </summary>
        private const string TransferEquipment = "Equipment/TransferEquipment";
        private const string GetEquipmentById = "Equipment/{0}";
        private const string GetSerialNumberById = "SerialNumber/{0}";
        /// <summary>
        /// POST target of SendIntegrationUpdateEntity.
        /// </summary>
        private const string IntegrationUpdateExternalEntity = "Integration/UpdateExternalEntity";
        /// <summary>
        /// Reads one customer by ID with its BillTo navigation expanded, used by
        /// GetCustomerWithExpandedBillTo.
        /// </summary>
        private const string CustomerWithExpandedBillTo = "Customer/{0}?$expand=BillTo";
        /// <summary>
        /// Relative path read by IsAuth0Enabled, whose reply is taken as a bare bool.
        /// </summary>
        private const string Auth0EnabledPath = "ia0e";
        /// <summary>
        /// Filled with the appointment ID and sent as a PATCH by SendAppointmentSyncedNotification.
        /// </summary>
        private const string AppointmentClosedAndSyncCompleted = "Appointment/ClosedAndSyncCompleted/{0}";

        #endregion

        #region Cached Region and VistaCo feature settings

        /// <summary>
        /// Shared navigation tail of every region filter; each entry in RegionSupportModels
        /// prefixes it with the path from its own type to ShipTo.
        /// </summary>
        private static readonly string _shipToRegionText = "ShipToRegion/EmployeeRegion/UserId";
        /// <summary>
        /// These four templates keep a literal {0} that AddDivisionRegionAndVistaFilters fills with
        /// the company identifier for the requested type.
        /// </summary>
        private static readonly string _vistaEMCoText = "VistaEMCo eq {0}";
        private static readonly string _vistaSMCoText = "VistaSMCo eq {0}";
        private static readonly string _vistaMatlGroupText = "VistaMatlGroup eq {0}";
        private static readonly string _vistaVendorGroupText = "VistaVendorGroup eq {0}";

        #endregion Cached Region and VistaCo feature settings

        #region Singleton implementation

        /// <summary>
        /// Creates the client on first access and returns that same object afterwards;
        /// TrySendDeviceInfo and TrySendDeviceSession post through this shared instance rather than
        /// through this.
        /// </summary>
        public static RENTADEXService Instance => _instance?.Value ?? (_instance = new Lazy<RENTADEXService>(() => new RENTADEXService())).Value;

        /// <summary>
        /// Backing Lazy for Instance; stays null until Instance is first read.
        /// </summary>
        static Lazy<RENTADEXService> _instance;

        #endregion

        /// <summary>
        /// Hands the base a factory that wraps the handler supplied by the registered
        /// message-handler service for the given argument in a new HttpClient, passing true so the
        /// client disposes that handler with itself.
        /// </summary>
        public RENTADEXService() : base(sar => new HttpClient(DependencyManager.Get<IPelravelMessageHandler, HttpMessageHandler>(x => x.GetHandler(sar)), true))
        {
            // The doubled braces inside these interpolated strings emit a literal {0}, so each
            // entry stays a format string for a later string.Format call.
            _regionSupportModels = new Lazy<Dictionary<Type, string>>(() => (new Dictionary<Type, string>
            {
                { typeof(Customer), $"ShipTo/{_shipToRegionText} eq {{0}}" },
                { typeof(Site), $"ShipTo/{_shipToRegionText} eq {{0}}" },
                { typeof(ShipTo), $"{_shipToRegionText} eq {{0}}" },
                { typeof(Equipment), $"Site/ShipTo/{_shipToRegionText} eq {{0}}" },
                { typeof(EquipmentMeter), $"Equipment/Site/ShipTo/{_shipToRegionText} eq {{0}}" },
                { typeof(EquipmentMeterReading), $"EquipmentMeter/Equipment/Site/ShipTo/{_shipToRegionText} eq {{0}}" },
                { typeof(EquipmentMeterLocationReading), $"EquipmentMeter/Equipment/Site/ShipTo/{_shipToRegionText} eq {{0}}" },
                { typeof(CustomerContact), $"ShipTo/{_shipToRegionText} eq {{0}}" }
            }));

            _vistaCoSupportModels = new Lazy<Dictionary<Type, string>>(() => new Dictionary<Type, string>
            {
                { typeof(Customer), _vistaSMCoText },
                { typeof(CustomerContact), _vistaSMCoText },
                { typeof(Equipment), _vistaSMCoText },
                { typeof(ServiceTech), _vistaSMCoText },
                { typeof(ShipTo), _vistaSMCoText },
                { typeof(Site), _vistaSMCoText },
                { typeof(Common.Models.Generated.Task), _vistaSMCoText },
                { typeof(Vendor), _vistaVendorGroupText },
                { typeof(Common.Models.Generated.Resource), _vistaEMCoText },
                { typeof(Inventory), _vistaMatlGroupText },
                { typeof(EquipmentClass), _vistaSMCoText },
                { typeof(LaborCode), _vistaSMCoText },
                { typeof(PayType), _vistaSMCoText },
                { typeof(SegmentCallType), _vistaSMCoText },
                { typeof(ServiceCenter), _vistaSMCoText },
                { typeof(ServiceCenterDivision), _vistaSMCoText },
                { typeof(SMCostType), _vistaSMCoText },
                { typeof(VistaCompanyInfo), _vistaSMCoText }
            });

            // Deferring TechPathDictionary.Instance means construction never reads it; it is first
            // touched when a tech-filtered read asks for _tpd.Value.
            _tpd = new Lazy<TechPathDictionary>(() => TechPathDictionary.Instance);
        }

        #region Dictionary support methods

        /// <summary>
        /// Returns the region filter template for T with its {0} slot still open, or null when T
        /// has no region entry.
        /// </summary>
        public string SupportsTypeForRegion<T>() where T : class, ISQLiteModel
        {
            return RegionSupportModels.TryGetValue(typeof(T), out string vistaFilter) ? vistaFilter : null;
        }

        /// <summary>
        /// Returns the VistaCo filter template for T with its {0} slot still open, or null when T
        /// has no VistaCo entry.
        /// </summary>
        public string SupportsTypeForVistaCo<T>() where T : class, ISQLiteModel
        {
            return VistaCoSupportModels.TryGetValue(typeof(T), out string vistaFilter) ? vistaFilter : null;
        }

        #endregion

        #region Specialized paths and requests.

        public Task<OpenDataResponse<CompanySystemVersion>> GetCompanySystemVersion()
        {
            var apiRequest = new RENTADEXRequest(CompanySystemVersionPath);
            return RENTADEXGet<CompanySystemVersion>(apiRequest, true);
        }

        /// <summary>
        /// Checks whether a repair item already links this order and equipment. Both IDs must have
        /// values, or ArgumentNullException is thrown before any request. Only Id is selected, and
        /// the first match's Id is returned, or null when nothing matches or the response carries
        /// no data.
        /// </summary>
        public async Task<int?> CheckExistingRepairItemId(int? orderId, int? equipmentId)
        {
            if (!orderId.HasValue || !equipmentId.HasValue)
            {
                throw new ArgumentNullException();
            }
            RENTADEXRequest request = new RENTADEXRequest("RepairItem");
            List<Filter> filters = new List<Filter>
                {
                    new Filter("OrderId", "eq", orderId.ToString()),
                    new Filter("EquipmentId", "eq", equipmentId.ToString())
                };

            request.Arguments.Add(new FilterArgument(filters));
            request.Arguments.Add(new SelectArgument("Id"));
            OpenDataResponse<List<RepairItem>> returnedInfo = await RENTADEXGet<List<RepairItem>>(request, false);
            return returnedInfo?.Data?.Results?.FirstOrDefault()?.Id;
        }

        #region RENTADEXPost / OrderFromSiteId

        /// <summary>
        /// Posts a new order to the site-specific path and asks for its OrderSegment collection
        /// expanded in the reply. The body is produced from order.GetPost() by a lambda passed to
        /// RENTADEXPost, with attemptRefresh set to 2.
        /// </summary>
        public Task<OpenDataResponse<Order>> AddOrder(Order order)
        {
            RENTADEXRequest apiPost = new RENTADEXRequest(string.Format(OrderFromSiteIdFormat, order.SiteId))
            {
                Arguments = { new ExpandArguments { Arguments = { "OrderSegment" } } }
            };
            return RENTADEXPost<Order>(apiPost, () => GetStringContent(order.GetPost()), attemptRefresh: 2);
        }

        #endregion

        #region RENTADEXGet / Order

        #region Order Updating

        /// <summary>
        /// Records the order's header fields and server-supplied UDF values as LocalChange rows in
        /// the local database rather than sending them. Each change has a null old value; ReasonId,
        /// PriorityId and VistaSMCo keep null, while a null CustomerPO, JobNumber or Description
        /// becomes an empty string through CreateLocalChange.
        /// </summary>
        public async Task GetOrderStandardFieldChanges(Order order)
        {
            var orderFollowUp = new List<LocalChange>()
            {
                CreateLocalChange(order, nameof(order.CustomerPO), order.CustomerPO),
                CreateLocalChange(order, nameof(order.JobNumber), order.JobNumber),
                CreateLocalChange(order, nameof(order.ReasonId), order.ReasonId, allowNull: true),
                CreateLocalChange(order, nameof(order.PriorityId), order.PriorityId, allowNull: true),
                CreateLocalChange(order, nameof(order.Description), order.Description)
            };
            // VistaSMCo is only recorded when the settings mark the company as Vista.
            if (SettingsAbstraction.Instance.IsVista)
            {
                orderFollowUp.Add(CreateLocalChange(order, nameof(order.VistaSMCo), order.VistaSMCo, allowNull: true));
            }

            // Get SIGNATURE type User Defined Fields to remove from the list of other updated UDFs
            var signatureUDFs = (await CDB.QueryAsync<UserDefinedField>(
                $"SELECT BindName FROM UserDefinedField " + 
                    $"WHERE BindName IN ({string.Join(",", order.UserDefinedValuesFromServer.Keys.Select(x => "?"))}) " + 
                    $"AND Type = 'SIGNATURE' AND TableName = 'Order'",
                order.UserDefinedValuesFromServer.Keys.Cast<object>().ToArray())
                ).Select(x => x.BindName);

            // Create Public LocalChanges out of any User Defined Fields returned
            orderFollowUp.AddRange(order.UserDefinedValuesFromServer.WhereSelect(x => !signatureUDFs.Contains(x.Key), x => CreateLocalChange(order, x.Key, x.Value)));

            // save changes
            await CDB.InsertAllAsync(orderFollowUp, true);
        }

        #endregion

        #endregion

        /// <summary>
        /// Posts an empty string body to the reopen path; order 17, for example, posts to
        /// Order/Reopen/17.
        /// </summary>
        public Task<OpenDataResponse<int>> ReopenOrder(int orderId)
        {
            return PostItem($"{nameof(Order)}/Reopen/{orderId}", string.Empty);
        }

        /// <summary>
        /// Reads only the status of one order: filtering on Id and selecting just Id and
        /// OrderStatusId keeps the reply small. Returns null when the order is not found or the
        /// response has no data.
        /// </summary>
        public async Task<int?> GetCurrentOrderStatus(int orderId)
        {
            string subpath = $"{nameof(Order)}?$filter={nameof(Order.Id)} eq {orderId}&$select={nameof(Order.Id)},{nameof(Order.OrderStatusId)}";
            var apiRequest = new RENTADEXRequest(subpath);
            OpenDataResponse<List<Order>> orderInformation = await RENTADEXGet<List<Order>>(apiRequest).ConfigureAwait(false);
            return orderInformation?.Data?.Results?.FirstOrDefault()?.OrderStatusId;
        }

        /// <summary>
        /// This and the other Add methods below post the model's GetPost() body to an endpoint
        /// named after its type and return the server's int reply wrapped in the response.
        /// </summary>
        public Task<OpenDataResponse<int>> AddAppointment(Appointment appointment)
        {
            return PostItem(nameof(Appointment), appointment.GetPost(), nameof(Appointment));
        }

        /// <summary>
        /// Sends a PATCH built from the path alone, with the appointment ID filled into
        /// ClosedAndSyncCompleted.
        /// </summary>
        public Task<OpenDataResponse<int>> SendAppointmentSyncedNotification(int appointmentId)
        {
            var apiRequest = new RENTADEXRequest(string.Format(AppointmentClosedAndSyncCompleted, appointmentId));
            return this.RENTADEXPatch<int>(apiRequest);
        }

        public Task<OpenDataResponse<int>> AddOrderSegment(OrderSegment orderSegment)
        {
            return PostItem(nameof(OrderSegment), orderSegment.GetPost(), nameof(OrderSegment));
        }

        /// <summary>
        /// Unlike AddOrderLine, a line with no source warehouse gets an explicit SourceWarehouseId
        /// entry set to null added to its post before sending.
        /// </summary>
        public Task<OpenDataResponse<int>> AddInventoryLine(OrderLine line)
        {
            var post = line.GetPost();
            if (line.SourceWarehouseId == null)
            {
                post.Add(nameof(line.SourceWarehouseId), null);
            }
            return PostItem(nameof(OrderLine), post, nameof(OrderLine));
        }

        public Task<OpenDataResponse<int>> AddOrderLine(OrderLine line)
        {
            return PostItem(nameof(OrderLine), line.GetPost(), nameof(OrderLine));
        }

        public Task<OpenDataResponse<int>> AddRepairItem(RepairItem repairItem)
        {
            return PostItem(nameof(RepairItem), repairItem.GetPost(), nameof(RepairItem));
        }

        public Task<OpenDataResponse<int>> AddNewEquipment(Equipment equipment)
        {
            return PostItem(nameof(Equipment), equipment.GetPost(), nameof(Equipment));
        }

        /// <summary>
        /// Updates an existing server record: OrderLineId is dropped from the body, the local Id is
        /// replaced by serverId, and the body goes out as a PATCH to ActualTime. Example: a local
        /// time with Id -3 and serverId 812 patches the record with Id 812.
        /// </summary>
        public Task<OpenDataResponse<int>> AddActualTime(ActualTime actualTime, int serverId)
        {
            var post = actualTime.GetPost();
            post.Remove("OrderLineId");
            post.Remove("Id");
            post.Add("Id", serverId);
            return PatchItem(nameof(ActualTime), post);
        }

        /// <summary>
        /// Spaces in the filter are written as %20; a null orderLineId interpolates as nothing,
        /// leaving the value after eq empty.
        /// </summary>
        public Task<OpenDataResponse<List<ActualTime>>> GetActualTimesForOrderLine(int? orderLineId)
        {
            var apiRequest = new RENTADEXRequest($"ActualTime?$filter=ActualOrderLineId%20eq%20{orderLineId}");
            return RENTADEXGet<List<ActualTime>>(apiRequest);
        }
        /// <summary>
        /// Asks the server whether the long-running job with this Guid is still executing. A null
        /// or empty Guid throws ArgumentException before any request. The path is Executing/
        /// followed by pingEndpointNameWithParameter and the Guid, so the default gives
        /// Executing/Ping?guid=&lt;guid&gt;, sent as a POST with no content factory and
        /// attemptRefresh 0.
        /// </summary>
        public Task<OpenDataResponse<int>> CheckIfProcessIsStillExecutingOnServer(Guid? executionGuid, string pingEndpointNameWithParameter = "Ping?guid=")
        {
            if (!executionGuid.HasValue || executionGuid.Equals(Guid.Empty))
            {
                throw new ArgumentException("The provided executionGuid was invalid!");
            }
            var apiRequest = new RENTADEXRequest($"Executing/{pingEndpointNameWithParameter}{executionGuid.ToString()}");
            return RENTADEXPost<int>(apiRequest, null, attemptRefresh: 0);
        }

        /// <summary>
        /// Posts the inspection result to the long-running endpoint; the reply is a nullable Guid,
        /// the same kind of value CheckIfProcessIsStillExecutingOnServer takes.
        /// </summary>
        public Task<OpenDataResponse<Guid?>> SendInspectionResultPostGetExecutingId(object content)
        {
            return PostItemGeneric<Guid?>("InspectionResult/LongRunningPost", content);
        }
        
        /// <summary>
        /// Returns -1 if the request failed, 0 if the order line doesn't have inspections, otherwise returns the InspectionResultId.
        /// </summary>
        /// <param name="orderLineId"></param>
        /// <returns></returns>
        public async Task<int?> CheckInspectionOrderLineForResult(int orderLineId)
        {
            // Zero and negative IDs are rejected with ArgumentException before any request is
            // built.
            if (orderLineId <= 0)
            {
                throw new ArgumentException("orderLineId provided was invalid!");
            }
            var apiRequest = new RENTADEXRequest($"{nameof(OrderLine)}/{orderLineId}");
            // Only InspectionResultId is selected from the order line.
            apiRequest.Arguments.Add(new SelectArgument(nameof(OrderLine.InspectionResultId)));
            OpenDataResponse<OrderLine> returnedInfo = await RENTADEXGet<OrderLine>(apiRequest, false);
            if (returnedInfo.HasRequestFailed(out OrderLine returnedValue))
            {
                // A failure the response classes as acceptable maps to 0; any other failure maps
                // to -1.
                return returnedInfo.HasRequestEncounteredAcceptableError() ? 0 : -1;
            }
            else
            {
                /*
                 * The InspectionResult will be guaranteed to not be null.  Inspections cannot be
                 * started unless there is an inspection result for the given inspection guid.
                 */
                return returnedValue.InspectionResultId;
            }
        }

        #region RENTADEXPostFiles / Attachment

        /// <summary>
        /// Uploads the stream together with the attachment metadata as multipart content built in a
        /// lambda, with attemptRefresh 2; the reply is an int array.
        /// </summary>
        public Task<OpenDataResponse<int[]>> AddAttachment(Attachment a, Stream content)
        {
            return RENTADEXPost<int[]>(new RENTADEXRequest(AttachmentUploadPath), () => GetMultipartContent(content, a), attemptRefresh: 2);
        }
        #endregion

        #region GetAttachmentById
        /// <summary>
        /// Exceptions thrown while the request is being created are reported to analytics with the
        /// attachment ID and turn into a null return in place of a Task, so callers must allow for
        /// a null Task.
        /// </summary>
        public Task<OpenDataResponse<byte[]>> GetAttachmentById(int attachmentId)
        {
            try
            {
                return RENTADEXGetBytes(new RENTADEXRequest(string.Format(AttachmentGetPath, attachmentId)));
            }
            catch (Exception e)
            {
                CrossAnalytics.Current.Report(e, new Dictionary<string, string> { { "AttachmentId", attachmentId.ToString() } });
            }
            return null;
        }

        #endregion

        #endregion

        #region RENTADEXGet / Equipment

        /// <summary>
        /// Finds up to 25 top-level equipment records outside siteId that a transfer can pick. A
        /// blank serial matches equipment whose Serial is null; otherwise Serial must start with
        /// serialNumber. Example: serial AB, inventory 5, site 3 gives startswith(Serial, 'AB') AND
        /// InventoryId eq 5 AND SiteId ne 3 AND ParentEquipmentId eq null.
        /// </summary>
        public async Task<List<Equipment>> GetAllEquipmentForTransfer(string serialNumber, int? inventoryId, int siteId)
        {
            //serial full filter
            string serialFilter = string.IsNullOrWhiteSpace(serialNumber) ? $"{nameof(Equipment.Serial)} eq null AND" : $"startswith({nameof(Equipment.Serial)}, '{serialNumber}') AND";
            //inventory id full filter
            string idFilter = !inventoryId.HasValue ? "" : string.Format(" {0} eq {1} AND", "InventoryId", inventoryId);
            OpenDataResponse<List<Equipment>> equipmentResponse = await RENTADEXGet<List<Equipment>>(new RENTADEXRequest(string.Format(GetEquipmentForTransferFormat, serialFilter, idFilter, siteId)));
            return equipmentResponse.Data.Results;
        }


        /// <summary>
        /// Returns the first serial-number record for this inventory ID and serial text, or null
        /// when the result list is empty.
        /// </summary>
        public async Task<SerialNumber> GetSerialNumber(int inventoryNumber, string serialNumber)
        {
            OpenDataResponse<List<SerialNumber>> serialNumberResponse = await RENTADEXGet<List<SerialNumber>>(new RENTADEXRequest(string.Format(GetSerialNumberForEquipmentFormat, inventoryNumber, serialNumber)));
            List<SerialNumber> results = serialNumberResponse.Data.Results;
            return results.Any() ? results.First() : null;
        }
        /// <summary>
        /// Returns the first equipment record that points at this serial-number ID, or null when
        /// there is none.
        /// </summary>
        public async Task<Equipment> GetEquipmentBySerialNumberId(int serialNumberId)
        {
            OpenDataResponse<List<Equipment>> equipmentResponse = await RENTADEXGet<List<Equipment>>(new RENTADEXRequest(string.Format(GetEquipmentBySerialNumberIdFormat, serialNumberId)));
            return equipmentResponse.Data.Results.FirstOrDefault();
        }

        #region RENTADEXPost / SerialNumber

        /// <summary>
        /// Posts the serial number's GetPost() body to SerialNumber with attemptRefresh 2; the int
        /// reply comes back inside the response.
        /// </summary>
        public Task<OpenDataResponse<int>> AddSerialNumber(SerialNumber serialNumber)
        {
            return RENTADEXPost<int>(new RENTADEXRequest("SerialNumber"), () => GetStringContent(serialNumber.GetPost()), attemptRefresh: 2);
        }

        #endregion


        #region Transfer Equipment POST
        ///<summary>
        ///Transfers any owned equipment from one place to another.  
        ///</summary>
        ///<param name="equipmentTransferVO">the object that is serialized to POST</param>
        ///<returns> a response that can be examined to see if the POST was successful.  </returns>
        public Task<OpenDataResponse<bool>> PerformEquipmentTransfer(EquipmentTransfer equipmentTransferVO)
        {
            // NullValueHandling.Ignore drops null properties while building the JObject, so the
            // transfer body only carries fields that have values.
            JsonSerializerSettings settings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            Newtonsoft.Json.Linq.JObject transferJson = Newtonsoft.Json.Linq.JObject.FromObject(equipmentTransferVO, JsonSerializer.CreateDefault(settings));
            // The JSON is built once, before the request; the lambda only wraps that same JObject
            // as string content each time it is called.
            return RENTADEXPost<bool>(new RENTADEXRequest(TransferEquipment), () => GetStringContent(transferJson), attemptRefresh: 2);
        }

        /// <summary>
        /// Returns the equipment with the given ID, or null when the response or its data is
        /// missing.
        /// </summary>
        public async Task<Equipment> GetEquipmentRecordById(int equipmentId)
        {
            OpenDataResponse<Equipment> response = await RENTADEXGet<Equipment>(new RENTADEXRequest(string.Format(GetEquipmentById, equipmentId)), false);
            return response?.Data?.Results;
        }

        /// <summary>
        /// Returns the serial-number record with the given ID, or null when the response or its
        /// data is missing.
        /// </summary>
        public async Task<SerialNumber> GetSerialNumberRecordById(int serialNumberId)
        {
            OpenDataResponse<SerialNumber> response = await RENTADEXGet<SerialNumber>(new RENTADEXRequest(string.Format(GetSerialNumberById, serialNumberId)), false);
            return response?.Data?.Results;
        }

        #endregion Transfer Equipment POST

        #region RENTADEXPost / Signature

        public Task<OpenDataResponse<int>> AddSignature(Signature signature)
        {
            return PostItem(nameof(Signature), signature.GetPost(), nameof(Signature));
        }

        #endregion

        #endregion

        #region RENTADEXGet/Post for version check and cultures resources.

        /// <summary>
        /// A simple method to set the request string CDN string.
        /// </summary>
        /// <returns></returns>


        public string GetCDNVersionRequestString()
        {
            // The version manifest sits under CDN/mobile on the same base address the API uses.
            return $"{BaseAddressString}/CDN/mobile/mobile_versions.json";
        }

        /// <summary>
        /// Makes a request for the mobile version json on the CDN.  
        /// Returns null if the request fails.
        /// </summary>
        /// <returns></returns>
        public async Task<List<CompanyAppVersionInfo>> GetVersionJSONFromCDN()
        {
            // Downloads the version manifest and returns its CurrentVersions list. The response is
            // streamed once headers arrive, and a cancelled token leaves the result null. A
            // non-success status throws from EnsureSuccessStatusCode into the general catch, which
            // reports only outside debug builds; malformed JSON is always reported. Every failure
            // ends with null.
            string requestURI = GetCDNVersionRequestString();
            List<CompanyAppVersionInfo> retval = null;
            try
            {
                using (HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Get, requestURI))
                using (HttpResponseMessage response = await _client.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, SPCancellationTokenSource.Token).ConfigureAwait(false))
                {
                    // This if governs only the using block below, so nothing is read from the body
                    // once cancellation has been requested.
                    if (!SPCancellationTokenSource.IsCancellationRequested)
                    using (Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        // Ensure success for the request before deserialization.
                        response.EnsureSuccessStatusCode();
                        retval = Serializer.GetObjectFromStream<Versions>(stream)?.CurrentVersions;
                    }
                }
            }
            catch (Newtonsoft.Json.JsonReaderException e)
            {
                CrossAnalytics.Current.Report(e, new Dictionary<string, string> {
                        { "This is the URI of the request to the CDN for version data.", requestURI },
                        { "This is the error that occured during the json reading.", e.Message } });
            }
            catch (Exception e)
            {
                if (!EntityHelpers.IsDebug)
                {
                    CrossAnalytics.Current.Report(e, new Dictionary<string, string> {
                        { "This is the URI of the request to the CDN for version data.", requestURI },
                        { "This is the error that occured during the request.", e.Message } });
                }
            }
            return retval;
        }

        /// <summary>
        /// A simple method to set the request string CDN string.
        /// </summary>
        /// <param name="companyVersion"> company environment specific version, ex: 2017.707.0</param>
        /// <param name="culture"> culture to get </param>
        /// <returns></returns>
        public string GetCDNRequestString(string companyVersion, string culture)
        {
            // Example: version 2017.707.0 and culture en-US give the base address followed by
            // /CDN/2017.707.0/Content/app/locale/en-US.json.
            return $"{BaseAddressString}/CDN/{companyVersion}/Content/app/locale/{culture}.json";
        }


        /// <summary>
        /// Gets localized language file from the CDN based on the company version.  If the call
        /// fails for any reason, null is returned.
        /// </summary>
        /// <param name="companyVersion"> company environment specific version, do not confuse with mobile app version, ex. 2017.707.0</param>
        /// <param name="culture"> the local you wish to retrieve, ex: en-US</param>
        /// <returns></returns>
        public async Task<Dictionary<string, string>> GetDefaultLocalizedLanguage(string companyVersion, string culture)
        {
            // Downloads the locale dictionary for a company version and culture. A non-success
            // status does not throw here; it simply leaves the result null. Malformed JSON returns
            // null without reporting, and other exceptions are reported with the version, culture
            // and URL outside debug builds before returning null.
            string requestURI = GetCDNRequestString(companyVersion, culture);
            Dictionary<string, string> retval = null;
            try
            {
                using (HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Get, requestURI))
                using (HttpResponseMessage response = await _client.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, SPCancellationTokenSource.Token).ConfigureAwait(false))
                {
                    if (!SPCancellationTokenSource.IsCancellationRequested)
                    using (Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        // Ensure success for the request before deserialization.
                        if (response.IsSuccessStatusCode)
                        {
                            retval = await Serializer.GetObjectFromStreamAsync<Dictionary<string, string>>(stream).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return null;
            }
            catch (Exception e)
            {
                if (!EntityHelpers.IsDebug)
                {
                    CrossAnalytics.Current.Report(e, new Dictionary<string, string>
                    {
                            { "CompanyVersion", companyVersion },
                            { "Culture", culture },
                            { "CDN Url", requestURI }
                    });
                }
                return null;
            }

            return retval;
        }
        #endregion

        #region RENTADEXPost / Integration

        public Task<OpenDataResponse<IntegrationResult<bool, int>>> SendIntegrationUpdateEntity(IntegrationOperation operation)
        {
            // A null operation, or one whose AllValuesValid is false, throws before serialization,
            // so PerformSerialization only runs on operations that pass that check.
            if (operation == null || !operation.AllValuesValid)
            {
                throw new ArgumentException("The provided IntegrationOperation is invalid!", nameof(operation));
            }
            Newtonsoft.Json.Linq.JObject content = operation.PerformSerialization();
            return PostItemGeneric<IntegrationResult<bool, int>>(IntegrationUpdateExternalEntity, content);
        }

        #endregion

        /// <summary>
        /// Returns the customer with its BillTo expanded, or null when no data comes back.
        /// </summary>
        public async Task<Customer> GetCustomerWithExpandedBillTo(int customerId)
        {
            OpenDataResponse<Customer> response = await RENTADEXGet<Customer>(new RENTADEXRequest(string.Format(CustomerWithExpandedBillTo, customerId)));
            return response?.Data?.Results;
        }

        public Task<OpenDataResponse<int>> AddNewPurchaseOrder(PurchaseOrder purchaseOrder)
        {
            return PostItem(nameof(PurchaseOrder), purchaseOrder.GetPost(), nameof(PurchaseOrder));
        }

        public Task<OpenDataResponse<int>> AddNewPurchaseOrderItem(PurchaseOrderItem purchaseOrderItem)
        {
            return PostItem(nameof(PurchaseOrderItem), purchaseOrderItem.GetPost(), nameof(PurchaseOrderItem));
        }

        #region Wifi Details

        /// <summary>
        /// Wi-Fi network names that, when connected, set the device flag in TrySendDeviceInfo.
        /// </summary>
        static List<string> wifiNames = new List<string> { "ExampleOffice WiFi", "Example-BYOD" };

        #region Send Device Info

        /// <summary>
        /// Registers or updates this device on the server. It decides the device flag from the
        /// connected Wi-Fi name or two app settings, looks the device up by MobileToken, then posts
        /// a new record without Id or patches the existing one by its Id. Any exception, including
        /// a failed lookup, is swallowed, so callers never see a failure.
        /// </summary>
        public async Task TrySendDeviceInfo()
        {
            var settingsDependency = DependencyManager.GetService<IAppSettings>();
            string ssid = CrossWifiInfo.Current.GetName();
            // Any one of a listed network name, the additional-settings option or tester mode sets
            // the flag to true.
            bool isPelravelDevice = wifiNames.Contains(ssid) || settingsDependency.DisplayAdditionalSettingsOptions || settingsDependency.TesterMode;
            try
            {
                DeviceVO device = await GetDevice(settingsDependency.MobileToken);
                // The body combines the MobileToken and app version with the manufacturer, model,
                // platform and OS version reported by Xamarin.Essentials DeviceInfo.
                Newtonsoft.Json.Linq.JObject post = await new DeviceVO
                {
                    IsPelravelDevice = isPelravelDevice,
                    DeviceGuid = settingsDependency.MobileToken,
                    MobileAppVersion = settingsDependency.AppVersion,
                    DeviceManufacturer = DeviceInfo.Manufacturer,
                    DeviceType = DeviceInfo.Model,
                    SystemType = DeviceInfo.Platform.ToString(),
                    SystemVersion = DeviceInfo.VersionString
                }.GetPostAsync();
                if (device == null)
                {
                    // A new record is posted with no Id field in the body.
                    post.Remove("Id");
                    await Instance.PostItem(nameof(Device), post);
                }
                else
                {
                    post["Id"] = device.Id;
                    // Once the server record is already flagged, the flag is removed from the
                    // patch, so this call never sends a value for it.
                    if (device.IsPelravelDevice) { post.Remove("IsPelravelDevice"); }
                    await Instance.PatchItem(nameof(Device), post);
                }
            }
            //to avoid an exception if there is no response
            catch (Exception) { }
        }

        /// <summary>
        /// The Guid is concatenated unquoted into the filter; the first match is returned, or null
        /// when the response or its data is missing.
        /// </summary>
        public async Task<DeviceVO> GetDevice(string deviceGuid)
        {
            OpenDataResponse<List<DeviceVO>> response = await RENTADEXGet<List<DeviceVO>>("Device?$filter=DeviceGUID eq " + deviceGuid);
            return response?.Data?.Results.FirstOrDefault();
        }

        #endregion

        #region Send Device Session

        /// <summary>
        /// Posts a session record holding the serialized device settings, correlation group, device
        /// Guid, last logged-in tech and local UTC offset. Exceptions while building it are
        /// swallowed and a completed Task is returned instead; failures of the post itself surface
        /// through the returned Task.
        /// </summary>
        public Task TrySendDeviceSession()
        {
            try
            {
                var isettings = DependencyManager.GetService<IAppSettings>();
                string deviceSettings = Newtonsoft.Json.JsonConvert.SerializeObject(new DeviceSettingsWrapper(isettings));
                // TechUtcOffset keeps whole hours only: an offset of +5:30 becomes 5 and -3:30
                // becomes -3.
                DeviceSessionVO session = new DeviceSessionVO
                {
                    CorrelationGroupId = GroupCorrelationId,
                    DeviceGuid = isettings.MobileToken,
                    DeviceSettings = deviceSettings,
                    ServiceTechId = isettings.LastLoggedInTechId,
                    TechUtcOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).Hours
                };
                return Instance.PostItem(nameof(DeviceSession), session);
            }
            //to avoid an exception if there is no response
            catch (Exception) { }
            return Task.CompletedTask;
        }

        #endregion

        #endregion


        #region RENTADEXPostPatchDeleteRequests

        /// <summary>
        /// Shorthand for PostItemGeneric with an int reply.
        /// </summary>
        public Task<OpenDataResponse<int>> PostItem(string query, object content)
        {
            return PostItemGeneric<int>(query, content);
        }

        /// <summary>
        /// Every generic post goes through here: a new request for query, the content wrapped by
        /// GetStringContent inside a lambda, and attemptRefresh 2.
        /// </summary>
        public Task<OpenDataResponse<T>> PostItemGeneric<T>(string query, object content)
        {
            return RENTADEXPost<T>(new RENTADEXRequest(query), () => GetStringContent(content), attemptRefresh: 2);
        }

        /// <summary>
        /// PATCH counterpart of PostItem; no attemptRefresh argument is passed, so the base
        /// helper's default value applies.
        /// </summary>
        public Task<OpenDataResponse<int>> PatchItem(string query, object content)
        {
            return RENTADEXPatch<int>(new RENTADEXRequest(query), () => GetStringContent(content));
        }

        #region Post with Entity Types

        public Task<OpenDataResponse<int>> PostItem(string query, object content, string entityType)
        {
            return PostItemGeneric<int>(query, content);
        }

        public Task<OpenDataResponse<int>> PatchItem(string query, object content, string entityType, int id)
        {
            return RENTADEXPatch<int>(new RENTADEXRequest(query), () => GetStringContent(content));
        }

        #endregion

        #endregion

        #region SyncDelete

        /// <summary>
        /// Gets a list of items paged in 250 by their lastupdated date to keep the delta amount being pulled small during the sync delete process
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        private Task<List<OpenDataResponse<List<T>>>> GetDeleted<T>(string entityName, string lastSyncedTimeString) where T : class, ISQLiteModel
        {
            // Builds the paged DELETED query for one entity: the tech's delete filters from
            // TechPathDictionary, plus DeletedDateTime on or after the quoted stamp, selecting
            // only Id. Pages are 250 rows with an inline count, so 600 deletions give 600/250+1 =
            // 3 pages at skips 0, 250 and 500.
            var apiRequest = new RENTADEXRequest(entityName + "/DELETED");
            // GetValueOrDefault turns a missing logged-in tech into tech ID 0.
            List<Filter> deletedFilter = TechPathDictionary.Instance.DeletedFiltersForTechId(entityName, LoggedInTechId.GetValueOrDefault());
            deletedFilter.Add(new Filter(nameof(SQLiteModel.DeletedDateTime), "ge", "'" + lastSyncedTimeString + "'"));

            apiRequest.Arguments.AddRange(new RENTADEXArgument[] {
                    new InlineCountArgument(true),
                    new TopArgument(250),
                    new SkipArgument(0),
                    new FilterArgument(deletedFilter),
                    new SelectArgument(nameof(ModelEntity.Id))
            });
            // Callers pass SQLiteModel as T, which has no entry in either the region or the
            // VistaCo table, so RENTADEXGetAll adds no region or company clause to this query.
            return RENTADEXGetAll<T>(apiRequest, shouldPerformCountChecker: true);
        }

        /// <summary>
        /// Marks local T rows deleted when the server lists them as deleted and returns those rows,
        /// limited to the given column names or all columns when properties is null. An empty local
        /// table skips the server call. Any exception returns an empty list.
        /// </summary>
        public async Task<List<T>> SetDeletedItems<T>(IEnumerable<string> properties = null) where T : class, ISQLiteModel, new()
        {
            try
            {
                var entityName = typeof(T).Name;
                var conn = CDB;
                var count = await conn.CountRowsAsync<T>();
                if (count == 0) { return new List<T>(); }

                var entityNameForLastSyncDate = $"{entityName}{nameof(SQLiteModel.DELETED)}";
                var lsdr = new LastSyncDateRepo();

                // The stamp falls back in order: the entity's DELETED key (for example
                // CustomerDELETED), then the entity's own sync date, then seven days before now.
                // DateTime.MinValue marks a missing stamp at each step.
                var deletedLastSyncDateTime = await lsdr.GetOrCreateLastSyncDate(entityNameForLastSyncDate, true);
                if (deletedLastSyncDateTime == DateTime.MinValue)
                {
                    deletedLastSyncDateTime = await lsdr.GetOrCreateLastSyncDate(entityName, true);
                    if (deletedLastSyncDateTime == DateTime.MinValue)
                    {
                        deletedLastSyncDateTime = DateTime.UtcNow.AddDays(-7);
                    }
                }

                var dataResponse = await GetDeleted<SQLiteModel>(entityName, deletedLastSyncDateTime.GetRENTADEXUpdateFormatString());
                var ids = dataResponse.SelectMany(x => x.Data.Results.Select(y => y.Id)).ToList();
                // The deleted-sync stamp is written after a successful server fetch and before any
                // local rows are changed.
                if (dataResponse.Any() && !dataResponse.Any(x => x == null || x.HasGeneralErrors))
                {
                    await lsdr.UpdateLastSyncDateAsync(entityNameForLastSyncDate);
                }
                if (!ids.Any()) { return new List<T>(); }
                string select = properties == null ? "*" : string.Join(", ", properties);
                // Rows are read before MarkAsDeleted runs, so the returned list shows them as they
                // were before marking.
                List<T> ret = await conn.QueryAsync<T>($"SELECT {select} FROM `{entityName}` WHERE Id IN (" + string.Join(", ", ids) + ")");
                await conn.MarkAsDeleted(entityName, ids);
                return ret;
            }
            catch { }
            return new List<T>();
        }

        /// <summary>
        /// Same delete sync as the generic overload for an entity named by string, returning
        /// nothing. Only responses without general errors contribute IDs, and appointments get
        /// extra bookkeeping after marking.
        /// </summary>
        public async Task SetDeletedItems(string entityName)
        {
            var conn = CDB;
            var count = await conn.CountRowsAsync(entityName);
            if (count == 0) { return; }

            var entityNameForLastSyncDate = $"{entityName}{nameof(SQLiteModel.DELETED)}";
            var lsdr = new LastSyncDateRepo();

            var deletedLastSyncDateTime = await lsdr.GetOrCreateLastSyncDate(entityNameForLastSyncDate, true);
            if (deletedLastSyncDateTime == DateTime.MinValue)
            {
                deletedLastSyncDateTime = await lsdr.GetOrCreateLastSyncDate(entityName, true);
                if (deletedLastSyncDateTime == DateTime.MinValue)
                {
                    deletedLastSyncDateTime = DateTime.UtcNow.AddDays(-7);
                }
            }

            var dataResponse = await GetDeleted<SQLiteModel>(entityName, deletedLastSyncDateTime.GetRENTADEXUpdateFormatString());
            var ids = dataResponse.Where(x => !x.HasGeneralErrors).SelectMany(x => x.Data.Results.Select(y => y.Id)).ToList();
            if (dataResponse.Any() && !dataResponse.Any(x => x == null || x.HasGeneralErrors))
            {
                await lsdr.UpdateLastSyncDateAsync(entityNameForLastSyncDate);
            }
            if (ids.Any())
            {
                await conn.MarkAsDeleted(entityName, ids);
            }

            // For appointments, each deleted ID is also stored as a DeletedItem stamped with the
            // current UTC time, and LocalChange rows for those appointments are set to
            // IsReadyToSend = 0.
            if(entityName == nameof(Appointment))
            {
                List<DeletedItem> deletedApptListToInsert = new List<DeletedItem>();

                foreach (int id in ids)
                {
                    var deletedApptItemToInsert = new DeletedItem
                    {
                        EntityId = id,
                        EntityType = nameof(Appointment),
                        DeletedDateTime = DateTime.UtcNow,
                        LastUpdatedDateTime = DateTime.UtcNow
                    };
                    deletedApptListToInsert.Add(deletedApptItemToInsert);
                }

                await conn.InsertAllAsync(deletedApptListToInsert, true);

                await conn.ExecuteAsync("UPDATE LocalChange SET IsReadyToSend = 0 " +
                    "WHERE EntityId IN (" + string.Join(", ", ids.Select(x => x)) + ") AND EntityType = 'Appointment' ");
            }
        }

        /// <summary>
        /// Delete sync for order segments that first moves local lines off each deleted segment,
        /// then marks the whole batch deleted. The DELETED stamp is updated right after the fetch,
        /// without checking the responses.
        /// </summary>
        public async Task SetDeletedOrderSegments()
        {
            var count = await CDB.CountRowsAsync<OrderSegment>();
            if (count == 0) { return; }
            var entityName = typeof(OrderSegment).Name;

            var entityNameForLastSyncDate = $"{entityName}{nameof(SQLiteModel.DELETED)}";
            var lsdr = new LastSyncDateRepo();

            var deletedLastSyncDateTime = await lsdr.GetOrCreateLastSyncDate(entityNameForLastSyncDate, true);
            if (deletedLastSyncDateTime == DateTime.MinValue)
            {
                deletedLastSyncDateTime = await lsdr.GetOrCreateLastSyncDate(entityName, true);
                if (deletedLastSyncDateTime == DateTime.MinValue)
                {
                    deletedLastSyncDateTime = DateTime.UtcNow.AddDays(-7);
                }
            }

            var dataResponse = await GetDeleted<SQLiteModel>(entityName, deletedLastSyncDateTime.GetRENTADEXUpdateFormatString());
            var ids = dataResponse.SelectMany(x => x.Data.Results.Select(y => y.Id)).ToList();
            await lsdr.UpdateLastSyncDateAsync(entityNameForLastSyncDate);

            if (ids.Any())
            {
                // Get deleted Order segments and all order segments for their Orders
                List<OrderSegment> deletedOrderSegments = (await CDB.QueryAsync<OrderSegment>(
                    $"SELECT * FROM OrderSegment WHERE Id IN (" + string.Join(", ", ids) + ")"
                    )).ToList();

                // attempt to reassign lines to valid order segments
                foreach (var oldSeg in deletedOrderSegments)
                {
                    // Picks the first non-deleted segment of the same order other than the deleted
                    // one; when there is none, the loop moves on and the lines stay where they
                    // are.
                    var retrievedOrderSegment = (await CDB.QueryAsync<OrderSegment>(
                            $"SELECT * FROM OrderSegment WHERE OrderId = ? AND IsDeleted = 0",
                            oldSeg.OrderId)).FirstOrDefault(x => x.Id != oldSeg.Id);

                    if (retrievedOrderSegment == null) { continue; }

                    // Only lines with a negative Id are moved; lines with positive Ids keep their
                    // segment.
                    await CDB.ExecuteAsync($"UPDATE OrderLine SET OrderSegmentId = ? WHERE OrderSegmentId = ? AND Id < 0", retrievedOrderSegment.Id, oldSeg.Id);
                }

                await CDB.MarkAsDeleted(entityName, ids);
            }
        }

        /// <summary>
        /// Syncs deletions of order lines first and actual times second. Then, only when
        /// AllowManyActualTimesPerTechLine is on, it moves actual times that survive onto new tech
        /// lines replacing the deleted lines they pointed at.
        /// </summary>
        public async Task SetDeletedOrderLines()
        {
            await SetDeletedItems(nameof(OrderLine));
            await SetDeletedItems(nameof(ActualTime));

            // Any actual times that have been reassigned to a new line from a technician will be
            // nullified, so we must correct them.
            if (!SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine)
            {
                return;
            }
            string updateATQuery = "UPDATE ActualTime SET ActualOrderLineId = ? WHERE ActualOrderLineId = ?";
            List<OrderLine> orderlines = null;
            ServiceTech serviceTech = null;
            // Runs in one transaction on conn. It finds deleted lines still referenced by
            // non-deleted actual times and builds a replacement ServiceTech line for each from the
            // current tech and the default line status. It points those actual times at the new
            // line's Id, then inserts the new line.
            await CDB.RunInTransactionAsync((conn) =>
            {
                orderlines = conn.Query<OrderLine>(
                    "SELECT DISTINCT * FROM OrderLine " +
                    $"WHERE IsDeleted = 1 AND {nameof(OrderLine.Id)} IN (SELECT DISTINCT {nameof(ActualTime.ActualOrderLineId)} FROM ActualTime WHERE ActualTime.IsDeleted = 0)");

                // ServiceTechId is the current tech; when no record is found, serviceTech is null
                // and CreateNewTechLine leaves the tech fields null and prices at 0.
                serviceTech = conn.Find<ServiceTech>(ServiceTechId);
                OrderLineStatus defaultStatus = CDB.GetDefaultOrderLineStatus(conn, "ServiceTech");

                foreach (OrderLine oldLine in orderlines)
                {
                    OrderLine newLine = CreateNewTechLine(conn, oldLine, serviceTech, defaultStatus?.Id);
                    conn.Execute(updateATQuery, newLine.Id, oldLine.Id);
                    conn.Insert(newLine);
                }
            });
        }
        #endregion

        /// <summary>
        /// Builds a LocalChange with no old value and the value's text as the new value. A null
        /// value stays null when allowNull is set and becomes an empty string otherwise; a null
        /// PriorityId therefore stays null, while a null JobNumber becomes an empty string.
        /// </summary>
        LocalChange CreateLocalChange<T>(T model, string propertyName, object value, bool allowNull = false) where T : ISQLiteModel
            => new LocalChange(model, propertyName, oldValue: null, newValue: value != null ? value.ToString() : allowNull ? null : "");

        /// <summary>
        /// Builds a zero-quantity ServiceTech line on the old line's segment and repair item, named
        /// after the tech, with a note giving the old line's number and item. UnitPrice is 0 when
        /// there is a repair item and the old line was covered by contract or warranty, and
        /// otherwise the tech's StandardRate, or 0 without a tech. Example: rate 95, repair item
        /// set and warranty true give 0; with no repair item the price is 95.
        /// </summary>
        OrderLine CreateNewTechLine(SQLite.SQLiteConnection conn, OrderLine oldLine, ServiceTech st, int? defaultOLStatusId)
        {
            var line = DependencyManager.GetModel<OrderLine>(x => x.CreateNew<OrderLine>(-1, true));
            line.LineType = "ServiceTech";
            line.Notes = $"This was created from line {oldLine.LineNumber} - {oldLine.ItemNumber}";
            line.Description = st?.ServiceTechName;
            line.ServiceTechId = st?.Id;
            line.ItemNumber = st?.ServiceTechNumber;
            line.OrderSegmentId = oldLine.OrderSegmentId;
            line.OrderLineStatusId = defaultOLStatusId;
            line.Quantity = 0;
            line.RepairItemId = oldLine?.RepairItemId;
            line.UnitPrice = (line.RepairItemId != null && (oldLine?.CoveredByContract == true || oldLine?.CoveredByWarranty == true)) ? 0 : st?.StandardRate ?? 0;
            line.UnitCost = st?.StandardCost ?? 0;
            return line;
        }

        #region ModelProvider

        /// <summary>
        /// Reads the last sync date through get, then fetches entities changed since then;
        /// includeDeleted appends /All to the entity path.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllEntities<T>(string entityTypeName, System.Func<Task<DateTime>> get, bool includeDeleted = false, string customPath = null, List<Filter> filters = null)
            where T : class, ISQLiteModel
        {
            string entityType = $"{entityTypeName}{(includeDeleted ? "/All" : null)}";
            var path = customPath;
            var dt = await get().ConfigureAwait(false);
            return await GetAllEntities<T>(entityType, path, dt, filters: filters).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as the callback overload, with the last sync date passed in directly.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllEntities<T>(string entityTypeName, DateTime lastSyncDateTime, bool includeDeleted = false, string customPath = null, List<Filter> filters = null) where T : class, ISQLiteModel
        {
            var entityType = $"{entityTypeName}{(includeDeleted ? "/All" : null)}";
            var path = customPath;
            return await GetAllEntities<T>(entityType, path, lastSyncDateTime, filters: filters).ConfigureAwait(false);
        }

        /// <summary>
        /// This method retrieves all of the items from the server in their original sequence.  This should be used when the types must be retrieved serially as 
        /// they rely on ID identity insertion in order to keep their links intact.  Currently the only two items this is used for are Orders and OrderSegments.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllEntitiesSerial<T>(string entityTypeName, System.Func<Task<DateTime>> get, bool includeDeleted = false, string customPath = null)
            where T : class, ISQLiteModel
        {
            // Builds the path the same way, but reads pages one after another through
            // GetAllEntitiesSerial so they arrive in server order.
            string entityType = $"{entityTypeName}{(includeDeleted ? "/All" : null)}";
            var path = customPath;
            var dt = await get().ConfigureAwait(false);
            return await GetAllEntitiesSerial<T>(entityType, path, dt).ConfigureAwait(false);
        }

        /// <summary>
        /// For a filter to be created successfully, you should include one or more parentheses around any part of the filter so the filter can be properly constructed
        /// </summary>
        public Task<IEnumerable<T>> GetAllFilteredFromServer<T>(string filter) where T : class, ISQLiteModel
        {
            // An empty filter string sends no explicit filter; RENTADEXGetAll can still add region
            // and VistaCo clauses.
            List<Filter> filters = !string.IsNullOrEmpty(filter) ? new List<Filter>() { new Filter() { Explicit = filter } } : null;

            return GetAllFromServer<T>(filters);
        }

        /// <summary>
        /// For a filter to be created successfully, you should include one or more parentheses around any part of the filter so the filter can be properly constructed
        /// </summary>
        public Task<IEnumerable<T>> GetAllFilteredFromServer<T>(string filter, IEnumerable<string> selectArgs) where T : class, ISQLiteModel
        {
            List<Filter> filters = !string.IsNullOrEmpty(filter) ? new List<Filter>() { new Filter() { Explicit = filter } } : null;

            return GetAllFromServer<T>(filters, selectArgs);
        }

        /// <summary>
        /// For a filter to be created successfully, you should include one or more parentheses around any part of the filter so the filter can be properly constructed
        /// </summary>
        public Task<IEnumerable<T>> GetAllFilteredFromServer<T>(string filter, string expands, IEnumerable<string> selectArgs = null) where T : class, ISQLiteModel
        {
            List<Filter> filters = !string.IsNullOrEmpty(filter) ? new List<Filter>() { new Filter() { Explicit = filter } } : null;
            // The expands string becomes the single entry of the expand list, even when it is
            // null.
            var expandable = new List<string>() { expands };
            return GetAllFromServer<T>(filters, expandable, selectArgs);
        }

        /// <summary>
        /// Fetches every T with the given expands in pages of top rows, 10000 by default;
        /// RENTADEXGetAll requests the pages after the first.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllExpanded<T>(string entityName, List<ExpandArguments> expands, int top = 10000) where T : ModelEntity
        {
            var apiRequest = new RENTADEXRequest(entityName);
            apiRequest.Arguments.AddRange(expands);
            apiRequest.Arguments.AddRange(new TopArgument(top));
            apiRequest.Arguments.Add(new SkipArgument(0));
            apiRequest.Arguments.Add(new InlineCountArgument(true));
            IEnumerable<OpenDataResponse<List<T>>> returnList = await RENTADEXGetAll<T>(apiRequest);
            return returnList.SelectMany(x => x.Data.Results);
        }

        public Task<IEnumerable<T>> GetAllFromServer<T>(List<Filter> filters, IEnumerable<string> selectArgs = null) where T : class, ISQLiteModel => GetAllFromServer<T>(filters, null, selectArgs);
        public Task<IEnumerable<T>> GetAllFromServer<T>(List<Filter> filters, List<string> expands, IEnumerable<string> selectArgs = null) where T : class, ISQLiteModel => GetAllFromServer<T>(typeof(T).Name, filters, expands, selectArgs);
        public Task<IEnumerable<T>> GetAllFromServer<T>() where T : class, ISQLiteModel
        {
            // Uses the tech path filter for T's type name and the logged-in tech, 0 when none; an
            // empty path means no explicit filter.
            string techPath = _tpd.Value?.FilterForTechId(typeof(T).Name, LoggedInTechId.GetValueOrDefault());
            List<Filter> filters = !string.IsNullOrEmpty(techPath) ? new List<Filter>() { new Filter() { Explicit = techPath } } : null;
            return GetAllFromServer<T>(filters);
        }

        /// <summary>
        /// Passing DateTime.MinValue means no LastUpdatedDateTime filter and strips any /All
        /// suffix, so this reads the full filtered set.
        /// </summary>
        public Task<IEnumerable<T>> GetAllFromServer<T>(string entityName, List<Filter> filters, List<string> expands = null, IEnumerable<string> selectArgument = null, int? top = null) where T : class, ISQLiteModel => GetAllEntities<T>(entityName, null, DateTime.MinValue, top ?? 10000, filters, expands, selectArgument);

        /// <summary>
        /// This takes a DateTime parameter which loads data only after the passed in date.
        /// </summary>
        /// <param name="entityTypeName">the entity type query string based on dictionary setup</param>
        /// <param name="dt">LastSyncDate in DateTime? format</param>
        /// <returns>List of deserialized models of each type.</returns>
        public async Task<IEnumerable<T>> GetAllEntities<T>(string entityTypeName, string customPath, DateTime dt, int top = 10000, List<Filter> filters = null, List<string> expandArgument = null, IEnumerable<string> selectArgument = null, bool shouldIncludeInlineCount = true, bool shouldPerformCountChecker = true) where T : class, ISQLiteModel
        {
            // Builds the main paged read: entity path plus optional custom path, a date filter
            // when dt is recent, caller filters, expands and selects, then top, skip and inline
            // count. It hands the request to RENTADEXGetAll and flattens the pages. Example:
            // entity Order, no custom path and dt two days ago gives Order filtered on
            // LastUpdatedDateTime ge the formatted date.
            entityTypeName = string.IsNullOrWhiteSpace(customPath) ? entityTypeName : entityTypeName + "/" + customPath;
            // A date more than a year old counts as a full reload: the /All suffix that
            // includeDeleted adds is dropped, and no date filter is added below.
            if (dt < DateTime.Now.AddYears(-1))
            {
                if (entityTypeName.EndsWith("/All"))
                {
                    entityTypeName = entityTypeName.Substring(0, entityTypeName.Length - 4);
                }
                else if (customPath == "/All")
                {
                    customPath = string.Empty;
                }
            }

            var apiRequest = new RENTADEXRequest(entityTypeName);

            var filter = new FilterArgument();
            // Only dates within the last year get the ge filter; older dates, including
            // DateTime.MinValue, get none.
            if (dt > DateTime.Now.AddYears(-1))
            {
                string dateValue = dt.GetRENTADEXUpdateFormatString();
                filter.Arguments.Add(new Filter("LastUpdatedDateTime", "ge", $"'{dateValue}'"));
            }
            if (filters != null && filters.Any())
            {
                foreach (Filter f in filters)
                {
                    filter.Arguments.Add(f);
                }
            }

            // An empty FilterArgument is never attached, so a request without any filter carries
            // no filter argument.
            if (filter.Arguments.Any())
            {
                apiRequest.Arguments.Add(filter);
            }

            if (expandArgument != null && expandArgument.Any())
            {
                apiRequest.Arguments.Add(new ExpandArguments { Arguments = expandArgument });
            }

            if (selectArgument != null && selectArgument.Any())
            {
                apiRequest.Arguments.Add(new SelectArgument(selectArgument.ToArray()));
            }

            apiRequest.Arguments.Add(new TopArgument(top));

            // Skip is only sent alongside the inline count, because the paging in RENTADEXGetAll needs
            // both.
            if (shouldIncludeInlineCount)
            {
                apiRequest.Arguments.Add(new SkipArgument(0));
            }

            // The count argument is always added, with false when counting is off.
            apiRequest.Arguments.Add(new InlineCountArgument(shouldIncludeInlineCount));
            IEnumerable<OpenDataResponse<List<T>>> returnList = await RENTADEXGetAll<T>(apiRequest, shouldPerformCountChecker: shouldPerformCountChecker).ConfigureAwait(false);
            // Pages are concatenated in request order, because the non-staggered path in
            // RENTADEXGetAll keeps the order of WhenAll.
            return returnList.SelectMany(x => x.Data.Results);
        }

        /// <summary>
        /// Serial counterpart of GetAllEntities: always requests pages of 10000 with a count and
        /// reads them through RENTADEXGetAllSerial. An old date drops a trailing /All, but there is
        /// no separate customPath branch here.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllEntitiesSerial<T>(string entityTypeName, string customPath, DateTime dt, List<Filter> filters = null, List<string> expandArgument = null, IEnumerable<string> selectArgument = null) where T : class, ISQLiteModel
        {
            entityTypeName = string.IsNullOrWhiteSpace(customPath) ? entityTypeName : entityTypeName + "/" + customPath;
            if (dt < DateTime.Now.AddYears(-1))
            {
                if (entityTypeName.EndsWith("/All"))
                {
                    entityTypeName = entityTypeName.Substring(0, entityTypeName.Length - 4);
                }
            }

            var apiRequest = new RENTADEXRequest(entityTypeName);

            var filter = new FilterArgument();
            if (dt > DateTime.Now.AddYears(-1))
            {
                string dateValue = dt.GetRENTADEXUpdateFormatString();
                filter.Arguments.Add(new Filter("LastUpdatedDateTime", "ge", $"'{dateValue}'"));
            }
            if (filters != null && filters.Any())
            {
                foreach (Filter f in filters)
                {
                    filter.Arguments.Add(f);
                }
            }

            if (filter.Arguments.Any())
            {
                apiRequest.Arguments.Add(filter);
            }

            if (expandArgument != null && expandArgument.Any())
            {
                apiRequest.Arguments.Add(new ExpandArguments { Arguments = expandArgument });
            }

            if (selectArgument != null && selectArgument.Any())
            {
                apiRequest.Arguments.Add(new SelectArgument(selectArgument.ToArray()));
            }

            apiRequest.Arguments.Add(new TopArgument(10000));
            apiRequest.Arguments.Add(new SkipArgument(0));
            apiRequest.Arguments.Add(new InlineCountArgument(true));
            IEnumerable<OpenDataResponse<List<T>>> returnList = await RENTADEXGetAllSerial<T>(apiRequest).ConfigureAwait(false);
            return returnList.SelectMany(x => x.Data.Results);
        }

        /// <summary>
        /// Requests pages of 10000 with an inline count. Division, region and company filters are
        /// added inside RENTADEXGetAll.
        /// </summary>
        public Task<List<OpenDataResponse<List<T>>>> RENTADEXGetAll<T>(string entityName) where T : class, ISQLiteModel
        {
            RENTADEXRequest apiRequest = new RENTADEXRequest(entityName)
            {
                Arguments = {
                    new InlineCountArgument(true),
                    new SkipArgument(0),
                    new TopArgument(10000)
                }
            };
            return RENTADEXGetAll<T>(apiRequest);
        }

        /// <summary>
        /// Appends an explicit filter to the request's existing FilterArgument, or creates one when
        /// none exists, so region and VistaCo clauses join the caller's filters. Only an argument
        /// whose type is exactly FilterArgument is matched; a subclass would not be.
        /// </summary>
        void AddToFilterArgs(RENTADEXRequest request, string filterText)
        {
            var filter = new Filter() { Explicit = filterText };
            var existing = request.Arguments.FirstOrDefault(x => x.GetType() == typeof(FilterArgument)) as FilterArgument;
            if (existing != null)
            {
                existing.Arguments.Add(filter);
            }
            else
            {
                existing = new FilterArgument();
                existing.Arguments.Add(filter);
                request.Arguments.Add(existing);
            }
        }

        /// <summary>
        /// Sends the first page and, when count checking is on, requests the remaining pages from
        /// the inline count. With count checking off, only the first response is returned, and
        /// ShouldPerformDisposeAfterSend is set on the request instead of disposing it here. A
        /// missing first result returns an empty list.
        /// </summary>
        public async Task<List<OpenDataResponse<List<T>>>> RENTADEXGetAll<T>(RENTADEXRequest request, bool shouldStagger = false, bool shouldPerformCountChecker = true, bool shouldCheckDivisionsAndRegionsAndVista = true) where T : class, ISQLiteModel
        {
            var responseList = new List<OpenDataResponse<List<T>>>();
            var sett = SettingsAbstraction.Instance;

            // Region and VistaCo clauses are added before the first send, so they sit among the
            // extras copied to every later page.
            AddDivisionRegionAndVistaFilters<T>(request, shouldCheckDivisionsAndRegionsAndVista);

            request.ShouldPerformDisposeAfterSend = !shouldPerformCountChecker;
            OpenDataResponse<List<T>> response = await RENTADEXGet<List<T>>(request).ConfigureAwait(false);
            if (response?.Data?.Results == null) { return responseList; }
            responseList.Add(response);
            if (!shouldPerformCountChecker) { return responseList; }

            int? count = response.Data.Count;
            // Page size is the request's top; only when top is 0 and the count is null or 0 does
            // it fall back to 1. Example: count 25000 and top 10000 give 25000/10000+1 = 3
            // segments, so two more pages at skips 10000 and 20000; a count of exactly 10000 gives
            // 2 segments and one more page.
            int pageSize = (count == null || count == 0) && request.Top == 0 ? 1 : request.Top;
            int segments = count.GetValueOrDefault(0) / pageSize + 1;

            // If this fires, then we should evaluate the returned response for a PageSize and a SkipValue.  We will use those instead of the protected values.
            if (segments > 1)
            {
                var additionalRequests = new List<Task<OpenDataResponse<List<T>>>>();
                // Every argument except count, top and skip is carried over to the page requests,
                // including filters, expands and selects.
                var extras = request.Arguments.Where(x => !(x is InlineCountArgument) && !(x is TopArgument) && !(x is SkipArgument)).ToList();

                // The per-page delay comes from the settings value when present. Otherwise it is 1
                // second when MobileIsGalvera is set, and 0 otherwise. The delay runs after each
                // page request has started, so requests still overlap.
                double delayBetweenSameRequests = sett?.MobileDelayBetweenSameRequestsInSeconds ?? (sett?.MobileIsGalvera == true ? 1.0 : 0.0);
                for (int i = 1; i < segments; i++)
                {
                    RENTADEXRequest apiRequest = new RENTADEXRequest(request.Query)
                    {
                        Arguments = {
                            new InlineCountArgument(false),
                            new TopArgument(request.Top),
                            new SkipArgument(request.Top * i)
                        }
                    };
                    foreach (RENTADEXArgument arg in extras) { apiRequest.Arguments.Add(arg); }
                    // Each page task is started without being awaited, so the page requests run
                    // concurrently.
                    additionalRequests.Add(RENTADEXGet<List<T>>(apiRequest, true));

                    //This option is activated if we expect the server API to get overloaded from too many requests.
                    await Task.Delay((int)(1000 * delayBetweenSameRequests)).ConfigureAwait(false);
                }
                // The stagger resolves the most number of successful responses based on order passed in.  This can be overloaded by multiple device calls
                if (!shouldStagger)
                {
                    // WhenAll keeps request order, and null or empty pages are dropped.
                    var rawResponses = await Task.WhenAll(additionalRequests).ConfigureAwait(false);
                    responseList.AddRange(rawResponses.Where(x => x != null && x.Data?.Results?.Any() == true).ToList());
                }
                else
                {
                    while (additionalRequests.Count > 0)
                    {
                        // With staggering, responses are taken in completion order and each
                        // finished task is removed until none remain, so the order of results
                        // follows which page returns first.
                        Task<OpenDataResponse<List<T>>> nextTask = await Task.WhenAny(additionalRequests).ConfigureAwait(false);
                        OpenDataResponse<List<T>> rawResponse = await nextTask.ConfigureAwait(false);
                        // If we get a success from one of the task but has results that means at least on item was returned.  Continue.
                        if (rawResponse?.Data?.Results?.Any() == true)
                        {
                            responseList.AddRange(rawResponse);
                        }
                        additionalRequests.Remove(nextTask);
                    }
                }
            }

            // The early returns above skip this disposal.
            request.Dispose();
            request = null;
            return responseList;
        }

        /// <summary>
        /// Serial paging for types that must load in order: it adds the same filters and returns an
        /// empty list if the first page has general errors, then awaits each later page in turn.
        /// Later pages are added to the list whatever they contain.
        /// </summary>
        public async Task<List<OpenDataResponse<List<T>>>> RENTADEXGetAllSerial<T>(RENTADEXRequest request) where T : class, ISQLiteModel
        {
            AddDivisionRegionAndVistaFilters<T>(request, shouldCheckDivisionsAndRegionsAndVista: true);

            var responseList = new List<OpenDataResponse<List<T>>>();

            OpenDataResponse<List<T>> response = await RENTADEXGet<List<T>>(request, true).ConfigureAwait(false);

            if (response.HasGeneralErrors)
            {
                return responseList;
            }

            responseList.Add(response);
            // Same segment arithmetic as RENTADEXGetAll, but a top of zero is not guarded here. Each
            // page is awaited before the next starts, so results stay in server order, which the
            // identity-linked types loaded serially rely on.
            int segments = response.Data.Count.GetValueOrDefault(0) / request.Top + 1;

            // If this fires, then we should evaluate the returned response for a PageSize and a SkipValue.  We will use those instead of the protected values.
            if (segments > 1)
            {
                var extras = request.Arguments.Where(x => !(x is InlineCountArgument) && !(x is TopArgument) && !(x is SkipArgument)).ToList();
                for (int i = 1; i < segments; i++)
                {
                    RENTADEXRequest apiRequest = new RENTADEXRequest(request.Query)
                    {
                        Arguments = {
                            new InlineCountArgument(false),
                            new TopArgument(request.Top),
                            new SkipArgument(request.Top * i),
                        }
                    };
                    foreach (RENTADEXArgument arg in extras) { apiRequest.Arguments.Add(arg); }

                    OpenDataResponse<List<T>> rawResponse = await RENTADEXGet<List<T>>(apiRequest, true).ConfigureAwait(false);
                    responseList.Add(rawResponse);
                }
            }
            return responseList;
        }

        /// <summary>
        /// Adds division and region filters to a given request.
        /// </summary>
        /// <typeparam name="T">type of ISQLiteModel in request</typeparam>
        /// <param name="request">desired request</param>
        /// <param name="shouldCheckDivisionsAndRegionsAndVista">if the method should add filters from the type matching to a list</param>
        private void AddDivisionRegionAndVistaFilters<T>(RENTADEXRequest request, bool shouldCheckDivisionsAndRegionsAndVista) where T : class, ISQLiteModel
        {
            // Adds at most one region clause and one VistaCo clause. The region clause needs
            // DivisionAndRegionEnabled, the check flag, a region entry for T and a LoggedInUserId
            // above -1. The VistaCo clause needs IsVista, an SMCo above 0, the flag and a VistaCo
            // entry for T. Example: Vendor under Vista with identifier 3 adds VistaVendorGroup eq
            // 3.
            var vistaService = DependencyManager.GetService<IVistaCompanyFinder>();

            string regionFilterText = SettingsAbstraction.Instance?.DivisionAndRegionEnabled == true && shouldCheckDivisionsAndRegionsAndVista ?
                RegionSupportModels.TryGetValue(typeof(T), out string rv) ? rv : null : null;

            if (LoggedInUserId > -1 && !string.IsNullOrWhiteSpace(regionFilterText))
            {
                // The user ID fills the template; ShipTo with user 42 gives
                // ShipToRegion/EmployeeRegion/UserId eq 42.
                AddToFilterArgs(request, string.Format(regionFilterText, LoggedInUserId));
            }

            string vistaFilterText = SettingsAbstraction.Instance?.IsVista == true && vistaService.GetSMCo() > 0 && shouldCheckDivisionsAndRegionsAndVista ?
                VistaCoSupportModels.TryGetValue(typeof(T), out string vv) ? vv : null : null;

            if (!string.IsNullOrWhiteSpace(vistaFilterText))
            {
                AddToFilterArgs(request, string.Format(vistaFilterText, vistaService.GetCompanyIdentifier<T>()));
            }
        }

        #endregion

        #region UserCompanies

        /// <summary>
        /// Returns the user's companies with the most recent LastLoggedIn first, or an empty list
        /// when the response is null or has general errors.
        /// </summary>
        public async Task<List<UserCompany>> GetUserCompanies()
        {
            var apiRequest = new RENTADEXRequest(UserCompaniesPath);

            OpenDataResponse<List<UserCompany>> response = await RENTADEXGet<List<UserCompany>>(apiRequest).ConfigureAwait(false);
            if (response != null && !response.HasGeneralErrors)
            {
                return response.Data.Results.OrderByDescending(x => x.LastLoggedIn).ToList();
            }
            return new List<UserCompany>();
        }

        /// <summary>
        /// Posts with no content factory to the select path, e.g. User/SelectCompany/12, and
        /// returns the SwitchCompany result, or null on failure.
        /// </summary>
        public async Task<SwitchCompany> SwitchCompany(int companyId)
        {
            var apiRequest = new RENTADEXRequest(CompanySelectPath + companyId.ToString());
            OpenDataResponse<SwitchCompany> response = await RENTADEXPost<SwitchCompany>(apiRequest, null, attemptRefresh: 2).ConfigureAwait(false);
            if (response != null && !response.HasGeneralErrors)
            {
                return response.Data.Results;
            }
            return null;
        }

        #endregion UserCompanies

        #region Auth0

        /// <summary>
        /// Reads a bare bool with attemptRefresh 2; a missing value is returned as false, so
        /// callers never get null from this method.
        /// </summary>
        public async Task<bool?> IsAuth0Enabled()
        {
            RENTADEXRequest request = new RENTADEXRequest(Auth0EnabledPath);
            bool? retval = await RENTADEXGetSimple<bool>(request, attemptRefresh: 2);
            return retval.HasValue ? (bool?)retval.Value : false;
        }

        #endregion Auth0

        #region Esoteric Activity

        /// <summary>
        /// Sends out activity information that needs to be recorded in the background.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="e"></param>
        public void TrySendHttpActivity<T>(HttpActivityOccuredException<T> e)
        {
            // Tracks the exception's message with a log built for punch clock or inspection result
            // activity, chosen by whether T's name contains PunchClock or InspectionResult; other
            // types send nothing. Errors while building or tracking are swallowed.
            try
            {
                string entityType = typeof(T).Name;
                if (entityType.Contains("PunchClock"))
                {
                    CrossAnalytics.Current.Track(e.Message, e.GeneratePunchClockLog());
                }
                else if (entityType.Contains(nameof(InspectionResult)))
                {
                    CrossAnalytics.Current.Track(e.Message, e.GenerateInspectionResultLog());
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
