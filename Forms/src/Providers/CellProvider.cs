/*
 * Builds view models for list cells and editable property cells, choosing their text lines, icons,
 * colors, delete rights and delete actions from model data, settings and permission checks. Entity
 * builders also query the local SQLite connection for the records a row points at, and call
 * MarkMissingData when any of them are absent. Cells are made by reflection through the Create
 * overloads, either from a fresh InfoFactory cell info plus an id or from a model, with
 * AppSettings appended. Property builders funnel into GetProperty or GetPickerProperty, which copy
 * the entity id and type that InitalizeForPropertySession stored for the current async flow into
 * each cell info.
 */
using Common;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.Helpers;
using Forms.ViewModels;
using Pelravel.Common.Models;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using Xamarin.Essentials;
using Pelravel.MobileServices;
using Resource = Common.Models.Generated.Resource;
using WidgetType = Forms.Helpers.WidgetType;

namespace Forms.Providers
{
    /// <summary>
    /// Get instances through Instance. AppSettings and InfoFactory have private setters and are
    /// filled only by Initialize, so an instance made with the implicit constructor keeps both
    /// null, and every Create call that reads them would then fail.
    /// </summary>
    public class CellProvider : ICellProvider, IPropertyCellProvider
    {
        #region Fields

        /// <summary>
        /// Holds the shared provider once Instance has been read the first time; Initialize also
        /// writes it directly before returning.
        /// </summary>
        private static CellProvider _instance;

        /// <summary>
        /// Evaluated when the provider is constructed, so the application's resource dictionary
        /// must already contain this color key the first time Instance is touched, or the indexer
        /// throws. The hex string is reused as the default title and image color for several entity
        /// cells.
        /// </summary>
        private readonly string _defaultTextColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();

        /// <summary>
        /// The property session is the building flow's own: a page loading beside another (the one
        /// under a closing picker reloads as the next page builds its cells) keeps its entity.
        /// </summary>
        private readonly System.Threading.AsyncLocal<(int Id, string Type)> _session = new System.Threading.AsyncLocal<(int Id, string Type)>();

        /// <summary>
        /// Each setter writes a whole new tuple into the AsyncLocal slot and keeps the other half
        /// from the current value. A write made inside an awaited child method stays in that
        /// child's flow and is not seen by the caller after the await returns.
        /// </summary>
        protected int _entityId { get => _session.Value.Id; set => _session.Value = (value, _entityType); }

        /// <summary>
        /// InitalizeForPropertySession sets the id first and then the type, so this second write
        /// reads back the id that was just stored and keeps it alongside the new type.
        /// </summary>
        protected string _entityType { get => _session.Value.Type; set => _session.Value = (_entityId, value); }

        private readonly DatabaseHelper _db = DatabaseHelper.Instance;

        private readonly ILLR _llr = Common.Helpers.LLR.Instance;

        private readonly ImagesHelper _im = ImagesHelper.Instance;

        private readonly DisplayStringHelper _ds = DisplayStringHelper.Instance;

        private readonly IDialoger _di = FormsDialoger.Instance;
        #endregion

        #region Properties

        /// <summary>
        /// Reads DM.CDB on every access instead of caching it, so each query goes to whatever
        /// connection that property returns at that moment. All the missing-data checks below run
        /// their COUNT and lookup queries through this connection.
        /// </summary>
        private MobileSQLiteAsyncConnection _cdb => DM.CDB;

        private SettingsAbstraction Config => Common.Helpers.SettingsAbstraction.Instance;

        /// <summary>
        /// Resolved on every access, so rights are evaluated when each cell is built; a change in
        /// rights applies to the next cell and not to cells already built.
        /// </summary>
        private IPermissionManager Permissions => Common.Helpers.PermissionManager.Instance;

        /// <summary>
        /// Passed as the last constructor argument to most cell view models created here; it stays
        /// null until Initialize runs.
        /// </summary>
        public IAppSettings AppSettings { get; private set; }

        /// <summary>
        /// Supplies the CellInfo that Create prepends to constructor arguments, and the
        /// PropertyCellInfo objects used by GetProperty and GetPickerProperty.
        /// </summary>
        public IInfoFactory InfoFactory { get; private set; }

        /// <summary>
        /// Lazily builds the provider on first read. Later reads return the same object, so
        /// settings such as AllowPricingInfoToBeDisplayed and WidgetDelimiters are shared by every
        /// caller.
        /// </summary>
        public static CellProvider Instance => _instance ?? (_instance = Initialize());

        /// <summary>
        /// Separators used by GetWidgetViewModel to split a widget's Options string. Only the first
        /// token is read, so for "TotalAppointment;x" any of the three separators ends the type
        /// name at the same place.
        /// </summary>
        public virtual string[] WidgetDelimiters { get; set; } = new[] { "|", " ", ";" };

        /// <summary>
        /// A global switch checked first by GetPricingString. While it is false, every pricing line
        /// built here is an empty string, whatever the user's rights or the price.
        /// </summary>
        public bool AllowPricingInfoToBeDisplayed { get; set; }

        #endregion

        #region Methods

        #region Create

        /// <summary>
        /// The setup callback runs inside the create function, before GetCellViewModel sets the
        /// title, subtitle and icon. Any Title, Subtitle or Icon value the callback writes is
        /// therefore overwritten, so callers put those values in the arguments and use the callback
        /// only for other properties.
        /// </summary>
        public EntityCellViewModel GetEntityCellViewModel(int id, string title, string subtitle, string icon, Action<EntityCellViewModel> afterCreateSetup = null) =>
            GetCellViewModel(createArgs =>
            {
                // Resolves to Create<T>(int), which constructs EntityCellViewModel from a new
                // CellInfo, this id and AppSettings.
                var cell = Create<EntityCellViewModel>(id);
                afterCreateSetup?.Invoke(cell);
                return cell;
            }, title, subtitle, icon);

        /// <summary>
        /// Same flow as GetEntityCellViewModel, but for any cell type, and it passes the caller's
        /// appSettings instead of the provider's.
        /// </summary>
        public TCellViewModel GetCellViewModel<TCellViewModel>(int id, IAppSettings appSettings, string title, string subtitle, string icon, Action<TCellViewModel> afterCreateSetup = null)
            where TCellViewModel : ICellViewModel =>
            GetCellViewModel(createArgs =>
            {
                // With an int and an IAppSettings this binds to the params overload of Create, so
                // the constructor receives (CellInfo, id, appSettings). TCellViewModel needs a
                // public constructor of that shape.
                var cell = Create<TCellViewModel>(id, appSettings);
                afterCreateSetup?.Invoke(cell);
                return cell;
            }, title, subtitle, icon);

        /// <summary>
        /// This is the common path for cells given a title, subtitle and icon: build the cell, then
        /// overwrite those three fields. Null arguments are written as null, so they clear whatever
        /// the constructor or a setup callback placed there.
        /// </summary>
        public TCellViewModel GetCellViewModel<TCellViewModel>(Func<object[], TCellViewModel> createFunction, string title = null, string subtitle = null, string icon = null, params object[] createArgs)
            where TCellViewModel : ICellViewModel
        {
            var cell = createFunction(createArgs);
            cell.SetTitle(title);
            cell.Subtitle = subtitle;
            cell.Icon = icon;

            return cell;
        }


        /// <summary>
        /// Overload for ISPXModel models. It only invokes the factory and applies no setup or text.
        /// </summary>
        public TCellViewModel GetCellViewModel<TCellViewModel, TModel>(Func<TModel, TCellViewModel> createFunction, TModel model)
            where TCellViewModel : ICellViewModel
            where TModel : ISPXModel => createFunction(model);

        /// <summary>
        /// Overload for ISQLiteModel models. The setup runs synchronously right after creation. If
        /// the setup is an async lambda, the cell is returned as soon as the lambda reaches its
        /// first await, and the rest of the setup finishes later on the live cell.
        /// </summary>
        public TCellViewModel GetCellViewModel<TCellViewModel, TModel>(Func<TModel, TCellViewModel> createFunction, TModel model, Action<TCellViewModel> afterCreateSetup = null)
            where TCellViewModel : ICellViewModel
            where TModel : ISQLiteModel
        {
            var cell = createFunction(model);
            afterCreateSetup(cell);

            return cell;
        }

        /// <summary>
        /// Picked when the second argument is a setup lambda. createArgs is passed whole to
        /// createFunction; for example, Create&lt;T&gt; with args [orderLine.Id] yields a
        /// constructor call with (CellInfo, orderLine.Id).
        /// </summary>
        public TCellViewModel GetCellViewModel<TCellViewModel>(Func<object[], TCellViewModel> createFunction, Action<TCellViewModel> afterCreateSetup = null, params object[] createArgs)
            where TCellViewModel : ICellViewModel
        {
            var cell = createFunction(createArgs);
            afterCreateSetup(cell);

            return cell;
        }

        /// <summary>
        /// Builds a cell with a fresh CellInfo and id 0.
        /// </summary>
        public TCellViewModel Create<TCellViewModel>()
            where TCellViewModel : ICellViewModel =>
            Create<TCellViewModel, CellInfo>(InfoFactory.CreateCell(), 0);

        public TCellViewModel Create<TCellViewModel>(int id)
            where TCellViewModel : ICellViewModel =>
            Create<TCellViewModel, CellInfo>(InfoFactory.CreateCell(), id);

        /// <summary>
        /// Reflection-based: the cell type needs a public constructor taking (TInfo-compatible
        /// info, int id, IAppSettings), or Activator.CreateInstance throws a
        /// MissingMethodException.
        /// </summary>
        public TCellViewModel Create<TCellViewModel, TInfo>(TInfo info, int id)
            where TCellViewModel : ICellViewModel
            where TInfo : ICellInfo => (TCellViewModel)Activator.CreateInstance(typeof(TCellViewModel), info, id, AppSettings);

        /// <summary>
        /// The model-based cell types need a constructor of the form (TModel, IAppSettings); the
        /// cell reads its own text from the model.
        /// </summary>
        public TCellViewModel Create<TCellViewModel, TModel>(TModel model)
            where TCellViewModel : ICellViewModel
            where TModel : ISQLiteModel => (TCellViewModel)Activator.CreateInstance(typeof(TCellViewModel), model, AppSettings);

        /// <summary>
        /// A new CellInfo is inserted ahead of the caller's arguments. For example, args (5, 9,
        /// settings) become (CellInfo, 5, 9, settings) for the constructor. Arguments must match
        /// one public constructor by position and runtime type.
        /// </summary>
        public TCellViewModel Create<TCellViewModel>(params object[] args)
            where TCellViewModel : ICellViewModel
        {
            var argList = args.ToList();
            argList.Insert(0, InfoFactory.CreateCell());

            return (TCellViewModel)Activator.CreateInstance(typeof(TCellViewModel), argList.ToArray());
        }

        #endregion

        /// <summary>
        /// Resolves both services from DependencyManager once. The object initializer runs before
        /// the instance is published, so Instance never exposes a provider whose two services are
        /// still null.
        /// </summary>
        private static CellProvider Initialize()
        {
            var instance = new CellProvider
            {
                AppSettings = Common.Helpers.DependencyManager.GetService<IAppSettings>(),
                InfoFactory = Common.Helpers.DependencyManager.GetService<IInfoFactory>(),
            };

            _instance = instance;

            return instance;
        }

        #region Entity Cells

        /// <summary>
        /// Uses the order line reached through the actual time, so at.OrderLine must be non-null.
        /// </summary>
        protected string GetActualTimeOrderLinePricing(ActualTime at, string target = null) => GetPricingString(CalculateActualTimeOrderLinePrice(at), target);

        protected string GetOrderLinePricing(OrderLine line, string target = null) => GetPricingString(CalculateOrderLinePrice(line), target);

        /// <summary>
        /// Returns text only when three things hold: pricing display is switched on, the user has
        /// the All right on OrderLine for the target, and the price is above zero. Otherwise it
        /// returns string.Empty, which GetLineValues and the line setters treat as blank.
        /// </summary>
        private string GetPricingString(double price, string target = null)
        {
            var returnString = string.Empty;
            if (AllowPricingInfoToBeDisplayed && Permissions.HasRight<OrderLine>(RightAction.All, target: target) && price > 0)
            {
                // The price is formatted with the current culture's currency pattern. For example,
                // 67.5 becomes the Price text followed by ": " and the culture's currency form of
                // 67.50.
                returnString = $"{Common.Helpers.LLR.Instance.Price}: {string.Format("{0:C}", price)}";
            }

            return returnString;
        }

        /// <summary>
        /// Null unit price or hours count as 0. For example, a UnitPrice of 45 with 1.5
        /// TotalActualTimeHours gives 67.5, and a missing UnitPrice gives 0, which GetPricingString
        /// hides.
        /// </summary>
        protected double CalculateActualTimeOrderLinePrice(ActualTime at) => at.OrderLine.UnitPrice.GetValueOrDefault(0) * at.OrderLine.TotalActualTimeHours.GetValueOrDefault(0);

        /// <summary>
        /// Null parts count as 0. For example, a UnitPrice of 12.5 with a Quantity of 4 gives 50;
        /// this value is also stored as OrderLinePrice on the cells.
        /// </summary>
        protected double CalculateOrderLinePrice(OrderLine line) => line.UnitPrice.GetValueOrDefault(0) * line.Quantity.GetValueOrDefault(0);

        //takes 3 line values and shifts them up if any are blank
        private Tuple<string, string, string> GetLineValues(string lineThreeDefault, string lineFourDefault, string lineFiveDefault = null)
        {
            // Shifts non-blank values up into the three display lines. For example, (a, b, c)
            // stays (a, b, c); (a, "", c) becomes (a, c, ""); ("", b, c) becomes (b, c, ""); and
            // ("", "", c) becomes (c, "", ""). Only the first case returns the third value
            // unchanged; the others blank the trailing slots.
            if (!string.IsNullOrWhiteSpace(lineThreeDefault) && !string.IsNullOrWhiteSpace(lineFourDefault))
            {
                return Tuple.Create(lineThreeDefault, lineFourDefault, lineFiveDefault);
            }
            else if (!string.IsNullOrWhiteSpace(lineThreeDefault))
            {
                // When only the first value is set, the third moves up to the second slot, even if
                // it is itself blank or null.
                lineFourDefault = lineFiveDefault;
                lineFiveDefault = string.Empty;
            }
            else if (!string.IsNullOrWhiteSpace(lineFourDefault))
            {
                lineThreeDefault = lineFourDefault;
                lineFourDefault = lineFiveDefault;
                lineFiveDefault = string.Empty;
            }
            else
            {
                // When neither of the first two is set, the third becomes the only line. A call
                // with two arguments therefore yields (null, "", "") when both are blank.
                lineThreeDefault = lineFiveDefault;
                lineFourDefault = string.Empty;
                lineFiveDefault = string.Empty;
            }

            return Tuple.Create(lineThreeDefault, lineFourDefault, lineFiveDefault);
        }

        /// <summary>
        /// Joins the repair item's inventory and serial numbers with ": " and skips blank parts.
        /// For example, "INV-7" with no serial gives "INV-7", and both present give "INV-7: SN-3".
        /// A null line or a null RepairItem yields an empty string.
        /// </summary>
        private string GetRepairItemInfoString(OrderLine line)
        {
            var repairItemInfo = new List<string> { line?.RepairItem?.InventoryNumber, line?.RepairItem?.SerialNumber };
            // Both the RepairItem All right and the serial-number display setting are required;
            // without either one the method returns an empty string, so nothing is added to the
            // cell's lines.
            if (!Permissions.HasRight<RepairItem>(RightAction.All) || !SettingsAbstraction.Instance.MobileDisplayRepairItemSerialNumberOnOrderlineCell)
            {
                return string.Empty;
            }

            return string.Join(": ", repairItemInfo.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// Two lookups by id feed the text; a missing tech or status falls back to the
        /// unknown-technician or unknown-status strings instead of failing.
        /// </summary>
        public virtual async Task<EntityCellViewModel> GetHistoryAppointmentCell(Appointment appointment)
        {
            var tech = await _cdb.GetByIdAsync<ServiceTech>(appointment.AssignedTechId);
            // Converted from UTC to local time before formatting. A null schedule shows the
            // Unscheduled text, so the title reads, for example, Unscheduled followed by " - " and
            // the technician name.
            var lineOneScheduleDate = appointment.ScheduledDateTime.HasValue ? $"{appointment.ScheduledDateTime.UtcToLocal()}" : Common.Helpers.LLR.Instance.Unscheduled;
            var lineOne = $"{lineOneScheduleDate} - {tech?.ServiceTechName ?? Common.Helpers.LLR.Instance.UnknownTechnician}";
            var status = await _cdb.GetByIdAsync<AppointmentStatus>(appointment.AppointmentStatusId);
            return GetEntityCellViewModel(appointment.Id, lineOne, status?.CodeNumber ?? Common.Helpers.LLR.Instance.UnknownStatus, ImagesHelper.Instance.TripGps, ecvm =>
            {
                ecvm.ImageColor = status?.Color;
                ecvm.LineThree = appointment.Notes;
                ecvm.CanDelete = false;
                ecvm.ItemTypeString = "history";
            });
        }

        /// <summary>
        /// Builds an appointment row from pre-joined list data. isMissingData is computed by the
        /// caller; this method does not query the database.
        /// </summary>
        public virtual AppointmentCellViewModel GetAppointmentCellViewModel(OrderListCellData t, bool isMissingData)
        {
            var cell = GetCellViewModel(Create<AppointmentCellViewModel>, t.AppointmentLine1, t.AppointmentLine2, ImagesHelper.Instance.AppointmentTab, t.AppointmentId, t.OrderId, AppSettings);

            cell.ImageColor = string.IsNullOrEmpty(t.AppointmentColor) ? _defaultTextColor : t.AppointmentColor;
            cell.Disclosure = true;
            cell.GroupID = t.AppointmentGroup;
            cell.ScheduledDateTime = t.AppointmentScheduledDateTime;
            cell.CanDelete = t.AppointmentIsCreatedOnMobile;
            cell.DeleteTask = ItemDeletionHelper.Instance.Delete<Appointment, ICellViewModel>;
            // Only an exact "HIGH" priority, compared without regard to case, sets the red flag
            // color from resources; any other value leaves the flag unset.
            if (!string.IsNullOrEmpty(t.OrderPriority) && t.OrderPriority.Equals("HIGH", StringComparison.InvariantCultureIgnoreCase))
            {
                cell.PriorityFlagColor = (Color)MobileApp.CurrentApp.Resources["ServiceProRed"];
            }

            if (SettingsAbstraction.Instance.IsVista)
            {
                cell.PriorityFlagColumnWidth = 10;
            }

            //ad new appt disclaimer, new appt will not have assigned tech id yet
            if (t.AppointmentIsCreatedOnMobile && !t.AppointmentAssignedTechId.HasValue)
            {
                if (string.IsNullOrWhiteSpace(t.AppointmentLine3))
                {
                    cell.LineThree = Common.Helpers.LLR.Instance.MobileNewAppointmentDisclaimer;
                }
                else
                {
                    cell.LineThree = t.AppointmentLine3;
                    cell.LineFour = Common.Helpers.LLR.Instance.MobileNewAppointmentDisclaimer;
                }
            }
            else
            {
                cell.LineThree = t.AppointmentLine3;
            }

            cell.LineFive = t.OrderDescription;
            // Captured after all five lines are assigned, so any line set after this point would
            // not be part of the comparison list.
            cell.PropertiesForComparison = new List<string> { cell.Title, cell.Subtitle, cell.LineThree, cell.LineFour, cell.LineFive };
            if (isMissingData)
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        /// <summary>
        /// Customer rows cannot be deleted. The subtitle uses the label-gray resource color and the
        /// title uses the default blue hex.
        /// </summary>
        public virtual EntityCellViewModel GetCustomerCellViewModel(Customer c) => GetEntityCellViewModel(c.Id,
                                                        c.CustomerName, c.CustomerNumber, ImagesHelper.Instance.Company, ecvm =>
                                                        {
                                                            ecvm.TitleColor = _defaultTextColor;
                                                            ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                                                            ecvm.CanDelete = false;
                                                            ecvm.ItemTypeString = "customer";
                                                        });

        /// <summary>
        /// Chooses the cell type by the MobileIsGalvera setting. Without it the model-based
        /// EquipmentCellViewModel is used; with it a ClientInventoryCellViewModel is built with the
        /// user-field tuple for this equipment id.
        /// </summary>
        public virtual EntityCellViewModel GetEquipmentCellViewModel(Equipment e, bool isMissingData, Dictionary<int, Tuple<string, string, string, string, string, string>> userFieldAndValues = null)
        {
            EntityCellViewModel cell;
            if (!Config.MobileIsGalvera)
            {
                cell = Create<EquipmentCellViewModel, Equipment>(e);
            }
            else
            {
                Tuple<string, string, string, string, string, string> innerUserFields = null;
                if (userFieldAndValues != null)
                {
                    // TryGetValue sets innerUserFields to null when the id has no entry, so the
                    // cell is built without user fields rather than failing.
                    userFieldAndValues.TryGetValue(e.Id, out innerUserFields);
                }

                cell = new ClientInventoryCellViewModel(e, "equipment", AppSettings, innerUserFields);
            }

            if (cell != null)
            {
                // Only the first three lines take part in comparison for equipment rows.
                cell.PropertiesForComparison = new List<string> { cell.Title, cell.Subtitle, cell.LineThree };
                if (isMissingData)
                {
                    cell.MarkMissingData();
                }
            }

            return cell;
        }

        public virtual EntityCellViewModel GetBulkInspectionCellViewModel(Equipment si, IEnumerable<CellButton> entityCellHolders, CellButton activeCellButton, double quantity)
            => new ServiceableItemCellViewModel(si, entityCellHolders, activeCellButton, quantity, AppSettings);

        /// <summary>
        /// Grouped under the Checklists text so checklist lines collect in one section. The other
        /// settings come from the InspectionLineCellViewModel constructor.
        /// </summary>
        public virtual EntityCellViewModel GetChecklistCellViewModel(OrderLine ol, bool isRequired = false, bool displayingOnDetailPage = false)
        {
            var ilcvm = new InspectionLineCellViewModel(ol, isRequired, displayingOnDetailPage, AppSettings)
            {
                GroupID = Common.Helpers.LLR.Instance.Checklists
            };
            return ilcvm;
        }

        /// <summary>
        /// The model overload builds the cell from the serial number itself, then groups it under
        /// the SerialNumbers text.
        /// </summary>
        public virtual SerialNumberCellViewModel GetSerialNumberCellViewModel(SerialNumber sn)
        {
            var cell = GetCellViewModel<SerialNumberCellViewModel, SerialNumber>(Create<SerialNumberCellViewModel, SerialNumber>, sn);
            cell.GroupID = Common.Helpers.LLR.Instance.SerialNumbers;
            // Delete is decided only while the serial has no install date, and then only when it
            // is attached to an order line. Installed serials keep the constructor's delete
            // settings.
            if (!sn.InstallDateTime.HasValue)
            {
                cell.CanDelete = sn.OrderlineAttachDateTime.HasValue;
                cell.DeleteTask = ItemDeletionHelper.Instance.DeleteSerialNumberOrderLine;
            }

            return cell;
        }

        public virtual EntityCellViewModel GetSerialNumberSelectCellViewModel(SerialNumber sn) => GetEntityCellViewModel(sn.Id,
                                                                                                    sn.Serial, sn.Warehouse?.WarehouseName, ImagesHelper.Instance.PartMenu);

        /// <summary>
        /// Subtitle example: version 3 and name "Annual" give "3 - Annual". Empty parts are
        /// dropped, so an empty name leaves just "3".
        /// </summary>
        public virtual async Task<EntityCellViewModel> GetInspectionCellViewModel(Inspection i)
        {
            var version = i.VersionNumber.ToString();
            var subTitle = new[] { version, i.InspectionName }.Where(x => !string.IsNullOrEmpty(x));
            var retval = GetEntityCellViewModel(i.Id, i.InspectionNumber, string.Join(" - ", subTitle), ImagesHelper.Instance.InspectionTab);
            // Runs the page, section and question checks of CheckMissingInspectionData on this
            // inspection's id.
            if (await CheckMissingInspectionData(i.Id))
            {
                retval.MarkMissingData();
            }

            return retval;
        }

        public virtual InspectionReviewCellViewModel GetInspectionReviewCellViewModel(InspectionResultReview irr) =>
          GetCellViewModel<InspectionReviewCellViewModel, InspectionResultReview>(Create<InspectionReviewCellViewModel, InspectionResultReview>, irr);

        public virtual EntityCellViewModel GetInspectionVersionPreviewCellViewModel(Inspection i) => GetCellViewModel<InspectionVersionPreviewCellViewModel, Inspection>(Create<InspectionVersionPreviewCellViewModel, Inspection>, i);

        /// <summary>
        /// This version picks the delete action from settings, and sets it even when CanDelete is
        /// false. GetGeneralLaborCellViewModel sets a delete action only when CanDelete is true.
        /// </summary>
        public async Task<EntityCellViewModel> GetLaborCellViewModel(ActualTime actualTime)
        {
            var cell = new LaborCellViewModel(actualTime, AppSettings);
            // The segment must allow adding and editing lines. Then either the general Delete
            // right suffices, or the New-state Delete right applies to lines with a negative Id.
            // Every null step in the chain makes the result false.
            cell.CanDelete = actualTime?.OrderLine?.OrderSegment?.CanEditAndAddOrderLines() == true && (Permissions.HasRight<ActualTime>(RightAction.Delete) || (Permissions.HasRight<ActualTime>(RightAction.Delete, RightState.New) && actualTime?.OrderLine?.Id < 0));
            // AllowManyActualTimesPerTechLine selects between removing only this actual time and
            // the whole actual-time order line.
            cell.DeleteTask = !Config.AllowManyActualTimesPerTechLine ? new Func<ICellViewModel, Task>(ItemDeletionHelper.Instance.DeleteActualTimeOrderLine) : new Func<ICellViewModel, Task>(ItemDeletionHelper.Instance.DeleteSingleActualTimeOrderLine);
            if (await IsRequiredLaborOrderLineDataMissing(actualTime))
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        /// <summary>
        /// Missing when the linked order line is absent, its technician row is absent, or its
        /// segment row is absent. osCount stays 0 when the line is missing, but the line check
        /// alone already returns true in that case.
        /// </summary>
        private async Task<bool> IsRequiredLaborOrderLineDataMissing(ActualTime actualTime)
        {
            OrderLine linkedLine = await _cdb.GetByIdAsync<OrderLine>(actualTime.ActualOrderLineId);
            int techCount = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `ServiceTech` WHERE Id = ?", actualTime.ServiceTechId);
            int osCount = default;
            if (linkedLine != null)
            {
                osCount = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `OrderSegment` WHERE Id = ?", linkedLine.OrderSegmentId);
            }

            return linkedLine == null || techCount <= 0 || osCount <= 0;
        }

        /// <summary>
        /// The date-and-number text becomes the title and the vendor name the subtitle; completed
        /// orders get the complete icon.
        /// </summary>
        public async Task<EntityCellViewModel> GetPurchaseOrderViewModels(PurchaseOrder purchaseOrder, bool isMultiEntity = false, string target = null, bool checkAnyTarget = false)
        {
            // Two spaces separate date and number. For example, a date with number "PO-88" gives
            // the short date, two spaces, then "PO-88"; a null date gives "  PO-88".
            string subTitle = (purchaseOrder.PurchaseOrderDate?.ToShortDateString() ?? string.Empty) + "  " + purchaseOrder.PurchaseOrderNumber;
            string lineFour = purchaseOrder.Vendor?.VendorName ?? string.Empty;
            string image = purchaseOrder.Completed == true ? ImagesHelper.Instance.InspectionComplete : ImagesHelper.Instance.InspectionTab;

            EntityCellViewModel ecvm = GetEntityCellViewModel(purchaseOrder.Id, subTitle, lineFour, image);
            // Deletable only when the order is not completed and the Delete right on PurchaseOrder
            // holds for the target, or for any target when checkAnyTarget is set.
            ecvm.CanDelete = !purchaseOrder.Completed.Value && PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Delete, target, checkAnyTarget);
            ecvm.ItemTypeString = "purchase order";
            ecvm.IsMultiEntity = isMultiEntity;
            ecvm.DeleteTask = ItemDeletionHelper.Instance.DeletePurchaseOrderAndItems;

            if (await IsRequiredPurchaseOrderDataMissing(purchaseOrder.VendorId))
            {
                ecvm.MarkMissingData();
            }

            return ecvm;
        }

        /// <summary>
        /// The count starts at 1, so an order with no vendor id is not flagged. Only a vendor id
        /// that has no Vendor row marks the order as missing data.
        /// </summary>
        private async Task<bool> IsRequiredPurchaseOrderDataMissing(int? vendorId)
        {
            int vendorCount = 1;

            if (vendorId.HasValue)
            {
                vendorCount = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `Vendor` WHERE Id = ?", vendorId);
            }

            return vendorCount <= 0;
        }

        public async Task<EntityCellViewModel> GetPurchaseOrderItemViewModels(PurchaseOrderItem POItem)
        {
            string each = Common.Helpers.LLR.Instance.Each;
            double totalPriceModifer = 1.0;
            string totalCostString = string.Empty;
            double totalCost = 0;

            string UOM = POItem.UnitOfMeasure?.CodeNumber;
            bool isListMeasurement = !string.IsNullOrEmpty(UOM) && UOM.Equals("ls", StringComparison.InvariantCultureIgnoreCase);

            if (POItem.InventoryId.HasValue)
            {
                // "c" is checked before "m", so a code containing both letters is priced per 100.
                // For example, a UnitCost of 25 and a UnitCount of 200 with "C" give a total of 25
                // × 200 ÷ 100 = 50.
                if (POItem.Inventory?.CostECM?.ToLowerInvariant().Contains("c") == true)
                {
                    each = Common.Helpers.LLR.Instance.Per100;
                    totalPriceModifer = 1.0 / 100.0;
                }
                else if (POItem.Inventory?.CostECM?.ToLowerInvariant().Contains("m") == true)
                {
                    each = Common.Helpers.LLR.Instance.Per1000;
                    totalPriceModifer = 1.0 / 1000.0;
                }
            }

            string title = string.Format(Common.Helpers.LLR.Instance.POItemCellTitle, POItem.ItemNumber, POItem.Description);
            // For a list ("ls") unit of measure no count-and-cost subtitle is built. Otherwise it
            // is the count plus the currency unit cost and its unit label.
            string themsTitle = !isListMeasurement ? string.Format(Common.Helpers.LLR.Instance.POItemCellSubtitle, POItem.UnitCount, (POItem.UnitCost ?? 0).ToString("C") + " " + each) : null;

            if (isListMeasurement)
            {
                totalCostString = null;
                // For a list measure the unit cost is the total itself, with no count or
                // per-100/1000 scaling applied.
                totalCost = POItem.UnitCost ?? 0;
            }
            else
            {
                totalCostString = themsTitle;
                // Null cost or count counts as 0. Without a CostECM code the modifier stays 1, so
                // 4 units at 12.5 give 50.
                totalCost = (POItem.UnitCost ?? 0) * (POItem.UnitCount ?? 0) * totalPriceModifer;
            }

            EntityCellViewModel ecvm =
                GetEntityCellViewModel(POItem.Id, title, totalCostString, ImagesHelper.Instance.Shopping_Cart);
            ecvm.ItemTypeString = "purchase order item";
            ecvm.GroupID = "Purchase Order Items";
            ecvm.LineThree = Common.Helpers.LLR.Instance.TotalCost + ": " + totalCost.ToString("C");
            ecvm.CanDelete = true;
            ecvm.IsMultiEntity = true;
            // This second assignment decides CanDelete: the parent order must not be completed and
            // the Edit right on PurchaseOrder must hold.
            ecvm.CanDelete = !POItem.PurchaseOrder.Completed.Value && Common.Helpers.PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit);
            ecvm.DeleteTask = ItemDeletionHelper.Instance.DeletePurchaseOrderItem;

            if (await IsRequiredPurchaseOrderItemDataMissing(POItem.InventoryId, POItem.UnitOfMeasureId, POItem.OrderSegmentId))
            {
                ecvm.MarkMissingData();
            }

            return ecvm;
        }

        /// <summary>
        /// Each id is checked only when it is set, in the order inventory, unit of measure,
        /// segment. A null id keeps the earlier positive count, so only a set id with no matching
        /// row returns true, and the check stops at the first one.
        /// </summary>
        private async Task<bool> IsRequiredPurchaseOrderItemDataMissing(int? inventoryId, int? unitOfMeasureId, int? orderSegmentId)
        {
            int count = 1;
            if (inventoryId.HasValue)
            {
                count = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `Inventory` WHERE Id = ?", inventoryId);
            }

            if (count <= 0)
            {
                return true;
            }

            if (unitOfMeasureId.HasValue)
            {
                count = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `UnitOfMeasure` WHERE Id = ?", unitOfMeasureId);
            }

            if (count <= 0)
            {
                return true;
            }

            if (orderSegmentId.HasValue)
            {
                count = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `OrderSegment` WHERE Id = ?", orderSegmentId);
            }

            return count <= 0;
        }

        /// <summary>
        /// Builds a labor row with flags for associated-item, title, quantity and tech-name
        /// display, then adds pricing and status lines and picks the delete action.
        /// </summary>
        public async Task<EntityCellViewModel> GetGeneralLaborCellViewModel(ActualTime actualTime, bool shouldDisplayAssociatedItem, bool shouldDisplayInTitle, bool displayOrderLineQuantity, bool useMultiDelete, bool displayActualTimeServiceTechName = false, string target = null)
        {
            LaborCellViewModel cell = new LaborCellViewModel(actualTime, AppSettings, false, shouldDisplayAssociatedItem, shouldDisplayInTitle, displayOrderLineQuantity, displayActualTimeServiceTechName);
            cell.CanDelete = actualTime?.OrderLine?.OrderSegment?.CanEditAndAddOrderLines() == true && (Permissions.HasRight<ActualTime>(RightAction.Delete, target: target) || (Permissions.HasRight<ActualTime>(RightAction.Delete, target, RightState.New) && actualTime?.OrderLine?.Id < 0));
            // A labor line with missing data returns here. It skips the delete action, the pricing
            // and status lines, OrderLinePrice and the summary title color.
            if (await IsRequiredLaborOrderLineDataMissing(actualTime))
            {
                cell.MarkMissingData();
                return cell;
            }
            else if (cell.CanDelete)
            {
                // A delete action is attached only to deletable cells. With many actual times per
                // tech line, useMultiDelete selects the multi-tech delete and skips the default
                // confirmation; otherwise the whole actual-time order line is deleted.
                if (Config.AllowManyActualTimesPerTechLine)
                {
                    cell.DeleteTask = useMultiDelete ? new Func<ICellViewModel, Task>(ItemDeletionHelper.Instance.DeleteActualTimeOnMultiServiceTech) : new Func<ICellViewModel, Task>(ItemDeletionHelper.Instance.DeleteSingleActualTimeOrderLine);
                    cell.ShouldByPassDefaultDeleteConfirmation = useMultiDelete;
                }
                else
                {
                    cell.DeleteTask = ItemDeletionHelper.Instance.DeleteActualTimeOrderLine;
                }
            }

            // When the associated item is shown, pricing goes to LineFour and leaves LineThree to
            // the cell's own text; otherwise pricing takes LineThree.
            if (shouldDisplayAssociatedItem)
            {
                cell.LineFour = GetActualTimeOrderLinePricing(actualTime, target);
            }
            else
            {
                cell.LineThree = GetActualTimeOrderLinePricing(actualTime, target);
            }

            // The status value is added below the existing lines, or appended to LineFive. This
            // dereferences actualTime.OrderLine, so the line must be loaded.
            if (Permissions.HasRight<OrderLineStatus>(RightAction.All))
            {
                AppendToLastLine(cell, actualTime.OrderLine.OrderLineStatus?.Value);
            }

            cell.OrderLinePrice = CalculateActualTimeOrderLinePrice(actualTime);

            // Only on the SUMMARY target, and only for negative-Id actual times, is the title
            // drawn in the red resource color.
            if (target == "SUMMARY" && actualTime.Id < 0)
            {
                cell.TitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex();
            }

            return cell;
        }

        /// <summary>
        /// Id 0 and a null icon; only the item type string is set beyond title and subtitle.
        /// </summary>
        public EntityCellViewModel GetPaymentPreviewHeaderCellViewModel(string title, string subtitle) =>
            GetEntityCellViewModel(0, title, subtitle, null, ecvm => { ecvm.ItemTypeString = "payment preview header"; });

        /// <summary>
        /// Builds a tech-line row titled with the technician name and subtitled with segment and
        /// hours. For example: the Segment text, ": 12", " - ", "2.50 ", then the lowercase hours
        /// text.
        /// </summary>
        public EntityCellViewModel GetPaymentPreviewServiceTechLineCellViewModel(OrderLine orderLine)
        {
            var retStringArr = new List<string>();
            if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.All))
            {
                // With the IsVista setting, a segment whose LastIntegratedDateTime is null shows
                // the new-segment text instead of its number. An empty result drops the segment
                // part.
                var segNumberString = SettingsAbstraction.Instance.IsVista && orderLine?.OrderSegment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : orderLine?.OrderSegment?.SegmentNumber;
                if (!string.IsNullOrEmpty(segNumberString))
                {
                    retStringArr.Add($"{Common.Helpers.LLR.Instance.Segment}: {segNumberString}");
                }
            }

            // "F" uses the culture's default fixed-point digits. A null quantity prints as zero.
            retStringArr.Add($"{orderLine.Quantity.GetValueOrDefault():F} {Common.Helpers.LLR.Instance.MobileHoursLowercase}");
            var lineTwo = string.Join(" - ", retStringArr);

            return GetEntityCellViewModel(orderLine.Id, orderLine.ServiceTech?.ServiceTechName, lineTwo, ImagesHelper.Instance.HourMenu, ecvm =>
            {
                ecvm.LineThree = GetRepairItemInfoString(orderLine);
                ecvm.OrderLinePrice = CalculateOrderLinePrice(orderLine);
                ecvm.ItemTypeString = "labor entry";
            });
        }

        /// <summary>
        /// Builds inspection order-line rows, and then applies prices, the delete rules, a pricing
        /// line and the status line.
        /// </summary>
        public virtual async Task<EntityCellViewModel> GetInspectionLineCellViewModel(OrderLine orderLine, string target = null, bool checkAnyTarget = false)
        {
            var retval = GetCellViewModel<InspectionLineCellViewModel, OrderLine>(Create<InspectionLineCellViewModel, OrderLine>, orderLine, ilcvm =>
            {
                ilcvm.OriginalLinePrice = orderLine.OriginalPrice;
                // The stored discount is divided by 100 before it is assigned to the cell.
                ilcvm.LineDiscountPercent = orderLine.DiscountPercent / 100;
                ilcvm.OrderLinePrice = CalculateOrderLinePrice(orderLine);
                // InfoFunc is set only with MobileBypassInspectionLanding; otherwise it is cleared
                // to null.
                ilcvm.InfoFunc = Config.MobileBypassInspectionLanding ? new Func<InspectionLineCellViewModel, Task>(ItemOperationHelper.Instance.ExecuteDetailCommandAsync) : null;
                // Both the segment's edit permission and the constructor's own CanDelete must
                // already hold. After that, the general Delete right, or the New-state right on a
                // negative-Id line, grants deletion and attaches the inspection-line delete
                // action; every other path clears CanDelete.
                if (orderLine.OrderSegment.CanEditAndAddOrderLines() && ilcvm.CanDelete)
                {
                    if (PermissionManager.Instance.HasRight<Inspection>(RightAction.Delete, target, checkAnyTarget) ||
                        PermissionManager.Instance.HasRight<Inspection>(RightAction.Delete, target, checkAnyTarget, RightState.New) && orderLine.Id < 0) // only rights-free new insections should have the ability to delete rights-free orderlines
                    {
                        ilcvm.DeleteTask = ItemDeletionHelper.Instance.DeleteInspectionOrderLine;
                        ilcvm.CanDelete = true;
                    }
                    else
                    {
                        ilcvm.CanDelete = false;
                    }
                }
                else
                {
                    ilcvm.CanDelete = false;
                }

                // Pricing is placed in LineFive only when LineFour already has text; otherwise no
                // pricing line is added.
                if (!string.IsNullOrWhiteSpace(ilcvm.LineFour))
                {
                    ilcvm.LineFive = GetOrderLinePricing(orderLine, target);
                }

                if (PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.All))
                {
                    AppendToLastLine(ilcvm, orderLine.OrderLineStatus?.Value);
                }
            });

            if (await CheckMissingInspectionData(orderLine.InspectionId))
            {
                retval.MarkMissingData();
            }

            return retval;
        }

        /// <summary>
        /// Missing when the inspection row is absent, or when it has no pages, no sections on any
        /// of those pages, or no questions in any of those sections. For example, an inspection
        /// with two pages whose sections hold no questions counts as missing.
        /// </summary>
        private async Task<bool> CheckMissingInspectionData(int? inspectionId)
        {
            var inspection = await _cdb.GetByIdAsync<Inspection>(inspectionId);
            var inspectionPages = await _cdb.QueryAsync<InspectionPage>($"SELECT {nameof(InspectionPage.Id)} FROM {nameof(InspectionPage)} WHERE {nameof(InspectionPage.InspectionId)} = ?", inspectionId);
            // Each query takes the ids from the previous one and joins them into an IN list; these
            // ids are integers read from the database.
            var inspectionSections = await _cdb.QueryAsync<InspectionSection>("SELECT Id FROM InspectionSection WHERE InspectionPageId IN (" + string.Join(", ", inspectionPages.Select(x => x.Id)) + ")");
            var inspectionQuestions = await _cdb.QueryAsync<InspectionQuestion>("SELECT Id, QuestionTypeId,CaseSensitivityId, InspectionQuestionChoiceListId FROM InspectionQuestion WHERE InspectionSectionId IN (" + string.Join(", ", inspectionSections.Select(x => x.Id)) + ")");

            return inspection == null || !inspectionPages.Any() || !inspectionSections.Any() || !inspectionQuestions.Any();
        }

        /// <summary>
        /// Order notes carry a delete action; call notes do not get one here.
        /// </summary>
        public virtual EntityCellViewModel GetNoteCellViewModel(OrderNote note)
        {
            var cell = new OrderNoteCellViewModel(note, AppSettings)
            {
                DeleteTask = ItemDeletionHelper.Instance.DeleteOrderNote
            };

            if (CheckMissingOrderNoteData(note))
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        public virtual EntityCellViewModel GetNoteCellViewModel(CallNote note)
        {
            var cell = new CallNoteCellViewModel(note, AppSettings);
            if (CheckMissingCallNoteData(note))
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        /// <summary>
        /// Only notes with Id &gt;= 0 are checked. Such a note is missing data when its type or
        /// creating user is not loaded, or when it names an attachment that is not loaded;
        /// negative-Id notes are never flagged.
        /// </summary>
        private bool CheckMissingOrderNoteData(OrderNote note)
        {
            if (note.Id >= 0 && (note.NoteType == null || note.CreatedUser == null || (note.AttachmentId.HasValue && note.Attachment == null)))
            {
                return true;
            }
            return false;
        }

        private bool CheckMissingCallNoteData(CallNote note)
        {
            if (note.Id >= 0 && (note.NoteType == null || note.CreatedUser == null || note.AttachmentId.HasValue && note.Attachment == null))
            {
                return true;
            }

            return false;
        }

        public virtual EntityCellViewModel GetHistoryCellViewModel(Order order) =>
          GetCellViewModel<OrderHistoryCellViewModel, Order>(Create<OrderHistoryCellViewModel, Order>, order);

        public virtual EntityCellViewModel GetOrderCellViewModel(OrderListCellData o, bool isMissingData)
        {
            var cell = GetEntityCellViewModel(o.OrderId.GetValueOrDefault(), o.OrderLine1, o.OrderLine2,
                                                                  ImagesHelper.Instance.OrderTab, ecvm =>
                                                                  {
                                                                      ecvm.TitleColor = _defaultTextColor;
                                                                      ecvm.LineThree = o.OrderLine3;
                                                                      ecvm.LineFour = o.OrderDescription;
                                                                      ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                                                                      ecvm.Disclosure = true;
                                                                  });

            if (isMissingData)
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        /// <summary>
        /// Field visibility settings are loaded once and shared by all segments. They are taken
        /// from the first segment, or from a blank OrderSegment when the list is empty.
        /// </summary>
        public virtual async Task<IEnumerable<EntityButtonCellViewModel>> GetOrderSegmentCellViewModels(List<OrderSegment> orderSegments, bool showButton = false, Func<EntityButtonCellViewModel, Task> buttonAction = null)
        {
            var fvsForAllEntities = orderSegments.Count > 0 ? await orderSegments.First().GetFieldVisibilitySettingsForModel() : await new OrderSegment().GetFieldVisibilitySettingsForModel();
            // A missing visibility entry counts as hidden, so that field is not required when
            // blank fields are flagged.
            var jobIdVisible = fvsForAllEntities.FirstOrDefault(x => x.EntityType == typeof(OrderSegment).Name && x.FieldName == nameof(OrderSegment.JobId))?.ShowOnMobile ?? false;
            var componentIdVisible = fvsForAllEntities.FirstOrDefault(x => x.EntityType == typeof(OrderSegment).Name && x.FieldName == nameof(OrderSegment.ComponentId))?.ShowOnMobile ?? false;
            var buttonCells = new List<EntityButtonCellViewModel>();
            foreach (var os in orderSegments)
            {
                // Starts at 1, so segments are flagged only when both OrderSegmentStatusEnabled
                // and IsVista are on and their status id has no OrderSegmentStatus row.
                var missingData = 1;
                if (SettingsAbstraction.Instance.OrderSegmentStatusEnabled && SettingsAbstraction.Instance.IsVista)
                {
                    missingData = await _cdb.ExecuteScalarAsync<int>($"SELECT COUNT(1) FROM OrderSegmentStatus WHERE Id = ?", os.OrderSegmentStatusId);
                }

                buttonCells.Add(GetOrderSegmentCellViewModel(os, jobIdVisible, componentIdVisible, showButton, missingData <= 0, buttonAction));
            }

            return buttonCells;
        }

        /// <summary>
        /// Shared by the list builder above; it can also be called directly with visibility flags
        /// the caller worked out.
        /// </summary>
        public virtual EntityButtonCellViewModel GetOrderSegmentCellViewModel(OrderSegment os, bool jobIdVisible, bool componentIdVisible, bool showButton, bool isMissingData, Func<EntityButtonCellViewModel, Task> buttonAction = null)
        {
            // A blank segment number always counts as a missing required field. JobId and
            // ComponentId count only while their field is visible.
            var hasBlankRequiredFields =
                            string.IsNullOrWhiteSpace(os.SegmentNumber) ||
                             //If the fields aren't visible we shouldn't mark them as missing
                            ((jobIdVisible && !os.JobId.HasValue) || (componentIdVisible && !os.ComponentId.HasValue));

            // With both the IsVista and OrderSegmentStatusEnabled settings, the title is the
            // number (or new-segment text) followed by " - " and the status value. Otherwise it is
            // the number alone.
            var lineOne = SettingsAbstraction.Instance.IsVista && SettingsAbstraction.Instance.OrderSegmentStatusEnabled ?
                (SettingsAbstraction.Instance.IsVista && os.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : os.SegmentNumber) + " - " + os.OrderSegmentStatus?.Value :
                (SettingsAbstraction.Instance.IsVista && os.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : os.SegmentNumber);

            // The setup lambda is async. GetCellViewModel returns once the lambda reaches the
            // priority query, so the red flag color is applied after this method has already
            // returned the cell.
            var cell = GetCellViewModel<EntityButtonCellViewModel>(os.Id, AppSettings, lineOne, os.Description, ImagesHelper.Instance.Segment,
                async ecvm =>
                {
                    ecvm.TitleColor = hasBlankRequiredFields ? ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex() : ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
                    ecvm.ImageColor = hasBlankRequiredFields ? ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex() : ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
                    ecvm.ItemTypeString = "order segment";
                    ecvm.CanDelete = false;
                    ecvm.ShowButton = showButton;
                    if (showButton)
                    {
                        ecvm.ButtonImage = ImagesHelper.Instance.Check;
                        ecvm.ButtonAction = buttonAction;
                    }

                    if (SettingsAbstraction.Instance.IsVista)
                    {
                        if (SettingsAbstraction.Instance.OrderSegmentStatusEnabled)
                        {
                            // In this mode the status color takes over the image color, even on a
                            // segment whose required fields are blank.
                            ecvm.ImageColor = os.OrderSegmentStatus?.Color ?? ecvm.ImageColor;
                        }

                        if (os.Modifier != null && os.Description != os.Modifier.Value)
                        {
                            ecvm.LineThree = os.Modifier.Value;
                        }

                        ecvm.PriorityFlagColumnWidth = 10;
                        // A missing UDF_Priority key gives a default pair whose Value is null, so
                        // no query runs and the flag stays unset.
                        var priority = os.UserDefinedValuesFromServer.FirstOrDefault(x => x.Key == "UDF_Priority");
                        var priorityCodeNumber = !string.IsNullOrWhiteSpace(priority.Value?.ToString()) ?
                                    (await _cdb.FindWithQueryAsync<UserDefinedListValue>($@"SELECT {nameof(UserDefinedListValue.CodeNumber)} FROM {nameof(UserDefinedListValue)} WHERE {nameof(UserDefinedListValue.Id)} = ?", priority.Value).ConfigureAwait(false))?.CodeNumber
                                    : (object)null;
                        // Only a code number that reads "HIGH" after upper-casing sets the red
                        // flag.
                        var isPriorityHigh = priorityCodeNumber?.ToString()?.ToUpper() == "HIGH";
                        if (isPriorityHigh)
                        {
                            ecvm.PriorityFlagColor = (Color)MobileApp.CurrentApp.Resources["ServiceProRed"];
                        }
                    }
                });

            // A segment with missing data loses its action button, even when showButton was
            // requested.
            if (isMissingData)
            {
                cell.MarkMissingData();
                cell.ShowButton = false;
            }

            return cell;
        }

        /// <summary>
        /// Builds an order-picker row from an order and one of its appointments. The customer,
        /// address and schedule feed the three lines.
        /// </summary>
        public virtual EntityCellViewModel GetOrderSelectCellViewModel(Tuple<Order, Appointment> t)
        {
            var o = t.Item1;
            var a = t.Item2;
            var c = o.Customer;

            // With a customer, an order "1042" with appointment name "Boiler check" reads "1042:
            // Boiler check (customer name)". When the name already contains the order text it is
            // dropped. Without a customer it reads as the OrderNumber text, ": ", then the number.
            var lineOne = c != null ? $"{(SettingsAbstraction.Instance.IsVista && o?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewOrder : o.OrderNumber)}: {(a.AppointmentName.Contains($"{(SettingsAbstraction.Instance.IsVista && o?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewOrder : o.OrderNumber)}") ? "" : a.AppointmentName)} ({c.CustomerName})"
                                      : $"{Common.Helpers.LLR.Instance.OrderNumber}: {(SettingsAbstraction.Instance.IsVista && o?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewOrder : o.OrderNumber)}";
            var pString = StringExtensions.FormatAddress(o.ShipToAddress1, o.ShipToCity, o.ShipToRegion, o.ShipToPostalCode);

            string subtitle2 = string.Empty;
            // Only a scheduled appointment gets a third line, converted to local time in the full
            // date format.
            if (a.ScheduledDateTime.HasValue)
            {
                subtitle2 = a.ScheduledDateTime.UtcToLocal().GetFullDateString();
            }

            return GetEntityCellViewModel(o.Id, lineOne, pString, ImagesHelper.Instance.OrderTab, ecvm =>
            {
                ecvm.LineThree = subtitle2;
                ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                ecvm.Disclosure = true;
            });
        }

        /// <summary>
        /// Punch-clock variant of order selection. When a customer is present, the title adds an
        /// optional job number and the customer name.
        /// </summary>
        public virtual EntityCellViewModel GetPunchClockOrderSelectCellViewModel(Order o)
        {
            var c = o.Customer;
            // The job number part appears only with a customer, the IsVista setting and a job-type
            // work order, and it shows the customer number.
            var jobNumber = c != null && SettingsAbstraction.Instance.IsVista && o.IsJobTypeWorkOrder == true
                                          ? $"- {Common.Helpers.LLR.Instance.JobNumberLabel}: {c.CustomerNumber} "
                                          : string.Empty;
            var lineOne = $"{Common.Helpers.LLR.Instance.OrderNumber}{(" : ")}{(SettingsAbstraction.Instance.IsVista && o?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewOrder : o.OrderNumber)}";
            var pString = StringExtensions.FormatAddress(o.ShipToAddress1, o.ShipToCity, o.ShipToRegion, o.ShipToPostalCode);

            if (c != null)
            {
                lineOne = $"{Common.Helpers.LLR.Instance.OrderNumber}{(" : ")}{(SettingsAbstraction.Instance.IsVista && o?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewOrder : o.OrderNumber)} {jobNumber}{"- "}{c.CustomerName}";
                // With a customer but no ship-to address, the subtitle falls back to the order
                // date in the short "d" format.
                if (string.IsNullOrEmpty(pString))
                {
                    pString = o.OrderDate?.ToString("d");
                }
            }

            return GetEntityCellViewModel(o.Id, lineOne, pString, ImagesHelper.Instance.OrderTab, ecvm =>
            {
                ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                ecvm.Disclosure = true;
            });
        }

        public virtual EntityCellViewModel GetOrderSelectCellViewModel(Order o)
        {
            var c = o.Customer;
            var jobNumber = c != null && SettingsAbstraction.Instance.IsVista && o.IsJobTypeWorkOrder == true
                  ? $"- {Common.Helpers.LLR.Instance.JobNumberLabel}: {c.CustomerNumber} " : string.Empty;
            // Without a customer the raw OrderNumber is shown, even for an order that has not been
            // integrated.
            var lineOne = c != null
                ? $"{Common.Helpers.LLR.Instance.OrderNumber}{(" : ")}{(SettingsAbstraction.Instance.IsVista && o?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewOrder : o.OrderNumber)} {jobNumber}{"- "}{c.CustomerName}"
                : $"{Common.Helpers.LLR.Instance.OrderNumber}{" : "}{o.OrderNumber}";

            var pString = StringExtensions.FormatAddress(o.ShipToAddress1, o.ShipToCity, o.ShipToRegion, o.ShipToPostalCode);

            return GetEntityCellViewModel(o.Id, lineOne, pString, ImagesHelper.Instance.OrderTab, ecvm =>
            {
                ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                ecvm.Disclosure = true;
            });
        }

        /// <summary>
        /// Builds part rows. The title holds quantity and item number, the subtitle holds date,
        /// segment, warehouse and company, and the lines hold description, pricing, repair item,
        /// status and checklist.
        /// </summary>
        public virtual async Task<EntityCellViewModel> GetPartCellViewModel(OrderLine orderLine, Inventory i, string target = null)
        {
            // A null quantity prints "0". For example, 3 of item "P-100" gives "3 x P-100", and
            // with a unit of measure under IsVista, "3 - EA x P-100".
            var line1 = new List<string> { (orderLine.Quantity?.ToString() ?? 0.ToString()) };
            if (!string.IsNullOrEmpty(orderLine.ItemNumber))
            {
                line1.Add(orderLine.ItemNumber);
            }

            var line2 = new List<string>();
            if (SettingsAbstraction.Instance.IsVista)
            {
                line1[0] += orderLine.UnitOfMeasure != null ? " - " + orderLine.UnitOfMeasure.Value : string.Empty;
                line2.Add(orderLine.PromiseDate?.ToString(CrossGlobalization.Current.ShortDatePattern) ?? string.Empty);
            }
            else
            {
                line2.Add(orderLine.CreatedDateTime.ToString("MMM dd"));
            }

            if (PermissionManager.Instance.HasRight<OrderSegment>(RightAction.All) && orderLine.OrderSegment != null)
            {
                // Segment text is the segment number, then ".", then the line number, or "NEW"
                // when there is no line number. For example, segment 12 without a line number
                // gives "12.NEW".
                line2.Add($"{Common.Helpers.LLR.Instance.Segment}{": "}{(SettingsAbstraction.Instance.IsVista && orderLine?.OrderSegment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : orderLine.OrderSegment.SegmentNumber)}" + "." + $"{orderLine.LineNumber?.ToString() ?? "NEW"}");
            }

            if (!string.IsNullOrEmpty(orderLine.SourceWarehouse?.WarehouseName))
            {
                line2.Add($"{Common.Helpers.LLR.Instance.Warehouse}, {orderLine.SourceWarehouse.WarehouseName}");
            }

            if (SettingsAbstraction.Instance.IsVista && orderLine.SourceWarehouse?.VistaINCo != null)
            {
                line2.Add($"{Common.Helpers.LLR.Instance.InventoryCompany}: {orderLine.SourceWarehouse.VistaINCo}");
            }

            var item1 = string.Join(" x ", line1);
            var item2 = string.Join(" - ", line2);

            // Invalid properties take the incomplete-cell color. Without the status right the
            // color is blue; otherwise it is the status color, or blue when the status has none.
            var strippedDownColor = !orderLine.ArePropertiesValid()
                                        ? SettingsAbstraction.Instance.MobileIncompleteCellColor
                                        : !PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.All)
                                            ? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex()
                                            : orderLine?.OrderLineStatus?.Color ?? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();

            // Outside UWP in the dark theme, a color of exactly "#000000" is swapped for the
            // DefaultSelectableColor resource.
            if (Xamarin.Essentials.DeviceInfo.Platform != Xamarin.Essentials.DevicePlatform.UWP && MobileApp.CurrentApp.GetAppTheme() == Xamarin.Essentials.AppTheme.Dark && strippedDownColor == "#000000")
            {
                strippedDownColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
            }

            // Description, pricing and repair info are shifted up through GetLineValues into
            // LineThree, LineFour and LineFive.
            var lineOneLineTwoOrderLineLastLine =
                GetLineValues(orderLine?.Description, GetOrderLinePricing(orderLine, target), GetRepairItemInfoString(orderLine));

            Inspection inspection = null;
            if (orderLine.InspectionId != null)
            {
                inspection = await _cdb.GetByIdAsync<Inspection>(orderLine.InspectionId);
            }

            var cell = new PartCellViewModel(i, orderLine, AppSettings)
            {
                TitleColor = strippedDownColor,
                Subtitle = item2,
                LineThree = lineOneLineTwoOrderLineLastLine.Item1,
                LineFour = lineOneLineTwoOrderLineLastLine.Item2,
                LineFive = lineOneLineTwoOrderLineLastLine.Item3,
                EntityId = orderLine.Id,
                InventoryOrderline = orderLine
            };
            cell.SetTitle(item1);

            if (PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.All))
            {
                AppendToLastLine(cell, orderLine.OrderLineStatus?.Value);
            }

            cell.OriginalLinePrice = orderLine.OriginalPrice;
            cell.LineDiscountPercent = orderLine.DiscountPercent / 100;
            cell.OrderLinePrice = CalculateOrderLinePrice(orderLine);
            cell.Icon = ImagesHelper.Instance.PartMenu;
            cell.ImageColor = strippedDownColor;
            cell.ItemTypeString = "part entry";
            // Deletable only when the segment allows edits, the Inventory Delete right (or the
            // New-state right on a negative Id) holds, and nothing has been shipped.
            cell.CanDelete = orderLine.OrderSegment.CanEditAndAddOrderLines() && // status must allow edit
                (PermissionManager.Instance.HasRight<Inventory>(RightAction.Delete, target) ||
                    (PermissionManager.Instance.HasRight<Inventory>(RightAction.Delete, target, RightState.New) && orderLine.Id < 0)) &&
                orderLine.QuantityShipped.GetValueOrDefault() == 0;
            if (cell.CanDelete)
            {
                cell.DeleteTask = ItemDeletionHelper.Instance.DeleteInventory;
            }

            // SetCheckListDetailsOnCell assigns LineFive outright, so any pricing, repair or
            // status text already in LineFive is replaced by the checklist line.
            if (inspection != null)
            {
                await SetCheckListDetailsOnCell(cell, orderLine, inspection, i.IsChecklistInspectionRequired);
            }

            if (await IsRequiredInventoryOrderLineDataMissing(orderLine))
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        /// <summary>
        /// Missing when the segment is not loaded, a set status or warehouse id has no loaded
        /// object, or the inventory row is absent.
        /// </summary>
        private async Task<bool> IsRequiredInventoryOrderLineDataMissing(OrderLine line)
        {
            Inventory inventoryItem = await _cdb.GetByIdAsync<Inventory>(line.InventoryId);

            return line.OrderSegment is null ||
                    (line.OrderLineStatusId.HasValue && line.OrderLineStatus is null) ||
                    (line.SourceWarehouseId.HasValue && line.SourceWarehouse is null) ||
                    (inventoryItem is null);
        }

        /// <summary>
        /// Get PunchClockCellViewModel with the provided data
        /// </summary>
        public virtual PunchClockCellViewModel GetPunchClockCellViewModel(PunchClock pc, bool showOrderNumber = false)
        {
            // Hours use the floor of TotalHours, so durations past a day are not wrapped. For
            // example, 26 h 5 m 3 s reads "26h:05m:03s". A clock that was never started shows
            // "--:--:--".
            var subtitle = !pc.TimerRunning && !pc.TimerStopped ? "--:--:--" : string.Format("{0:D2}h:{1:D2}m:{2:D2}s", Convert.ToInt32(Math.Floor(pc.GetDuration().TotalHours)), pc.GetDuration().Minutes, pc.GetDuration().Seconds);
            subtitle = $"{Common.Helpers.LLR.Instance.MobileElapsedTime}{": "}{subtitle}";
            // The async setup returns at its first await, the tech-name query. LineFour is filled
            // in after the cell has already been returned.
            return GetCellViewModel<PunchClockCellViewModel, PunchClock>(Create<PunchClockCellViewModel, PunchClock>, pc, async (pccvm) =>
             {
                 pccvm.ButtonImage = pc.TimerRunning ? ImagesHelper.Instance.Stop : ImagesHelper.Instance.Start;
                 // Equivalent to running or not stopped, so the button is hidden only for a clock
                 // that is stopped and not running.
                 pccvm.ShowButton = pc.TimerRunning || (!pc.TimerRunning && !pc.TimerStopped);
                 pccvm.Subtitle = subtitle;
                 if (pc.TimerRunning || (!pc.TimerRunning && !pc.TimerStopped))
                 {
                     var time = pc.EndedTime != null ? $"{pc.EndedTime.UtcToLocal()}" : Common.Helpers.LLR.Instance.CurrentlyRunningLabel;
                     pccvm.LineThree = $"{pc.StartedTime.UtcToLocal()} - {time}";
                     pccvm.LineFour = await Common.Database.DM.CDB.GetServiceTechNamesOnPunchClockLaborEntry(pc.Id).ConfigureAwait(false);
                 }

                 pccvm.Icon = pc.TimerStopped ? ImagesHelper.Instance.ClockActive : ImagesHelper.Instance.Timer;
                 pccvm.ItemTypeString = "punch clock";
                 // A stopped clock is deletable only while its segment allows edits. The New-state
                 // Delete right applies only to clocks that are not stopped.
                 pccvm.CanDelete = ((pc.TimerStopped && pc.OrderSegment.CanEditAndAddOrderLines()) || !pc.TimerStopped) && (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Delete) || (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Delete, RightState.New) && !pc.TimerStopped));
                 if (pccvm.CanDelete)
                 {
                     pccvm.DeleteTask = ItemDeletionHelper.Instance.DeletePunchClock;
                 }

                 // The segment part is added only with the OrderSegment All right, and shows the
                 // new-segment text for clocks whose segment has not been integrated.
                 pccvm.SetTitle($"{pc.Description}{(!PermissionManager.Instance.HasRight<OrderSegment>(RightAction.All) ? string.Empty : $" - {Common.Helpers.LLR.Instance.Segment}{": "}{(SettingsAbstraction.Instance.IsVista && pc?.OrderSegment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : pc?.OrderSegment?.SegmentNumber)}")}");
                 pccvm.ButtonAction = PunchClockViewModel.ToggleTimerRunning;
             });
        }

        public virtual EntityCellViewModel GetAttachmentCellViewModel(Attachment a, string itemTypeString, string associatedItemString, bool hasAssociatedItemToDisplay, GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>> viewHolder) =>
            new AttachmentCellViewModel(a, itemTypeString, associatedItemString, hasAssociatedItemToDisplay, viewHolder, AppSettings);

        /// <summary>
        /// Wrap-up variant. A clock started by a status change hides its button and cannot be
        /// deleted, and the rights are checked for any target.
        /// </summary>
        public virtual PunchClockCellViewModel GetPunchClockCellViewModelForWrapUp(PunchClock pc, AppointmentStatus status) => GetCellViewModel<PunchClockCellViewModel, PunchClock>(Create<PunchClockCellViewModel, PunchClock>, pc, async (pccvm) =>
        {
            pccvm.ButtonImage = pc.TimerRunning ? ImagesHelper.Instance.Stop : ImagesHelper.Instance.Start;
            pccvm.ShowButton = !pc.StartedByStatusChange && (pc.TimerRunning || (!pc.TimerRunning && !pc.TimerStopped));
            pccvm.Subtitle = $"{Common.Helpers.LLR.Instance.StartTime}{": "}{pc.StartedTime.UtcToLocal()}";
            pccvm.LineThree = await Common.Database.DM.CDB.GetServiceTechNamesOnPunchClockLaborEntry(pc.Id).ConfigureAwait(false);
            // The stop notice appears only when the clock was started by a status change and this
            // status can stop it.
            if (pc.StartedByStatusChange && status.CanStatusStopPunchClock())
            {
                pccvm.LineFour = Common.Helpers.LLR.Instance.MobilePunchClockWillStopMessage;
            }

            pccvm.Icon = pc.TimerStopped ? ImagesHelper.Instance.ClockActive : ImagesHelper.Instance.Timer;
            pccvm.ItemTypeString = "punch clock";
            pccvm.CanDelete = !pc.StartedByStatusChange && (PermissionManager.Instance.HasRightAnyTarget<PunchClock>(RightAction.Delete) || (PermissionManager.Instance.HasRightAnyTarget<PunchClock>(RightAction.Delete, RightState.New) && !pc.TimerStopped));
            if (pccvm.CanDelete)
            {
                pccvm.DeleteTask = ItemDeletionHelper.Instance.DeletePunchClock;
            }

            pccvm.SetTitle($"{pc.Description}{(!PermissionManager.Instance.HasRight<OrderSegment>(RightAction.All) ? string.Empty : $" - {Common.Helpers.LLR.Instance.Segment}{": "}{(SettingsAbstraction.Instance.IsVista && pc?.OrderSegment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : pc?.OrderSegment?.SegmentNumber)}")}");
            pccvm.ButtonAction = PunchClockViewModel.ToggleTimerRunning;
        });

        /// <summary>
        /// The title combines the inventory number with the manufacturer number when one exists,
        /// joined by " - ".
        /// </summary>
        public EntityCellViewModel GetInventoryCellViewModel(Inventory i)
        {
            var lineOne = new List<string> { $"{Common.Helpers.LLR.Instance.MobileShortInventoryNumber}{": "}{i.InventoryNumber}" };
            if (i.ManufacturerItemNumber != null)
            {
                lineOne.Add($"{Common.Helpers.LLR.Instance.MobileShortManufacturerNumber}{": "}{i.ManufacturerItemNumber}");
            }

            return GetEntityCellViewModel(i.Id, string.Join(" - ", lineOne), $"{Common.Helpers.LLR.Instance.Description}{": "}{i.Description}", ImagesHelper.Instance.AssetMenu);
        }

        /// <summary>
        /// Groups a meter type by its Location flag into the Location or Standard group, and
        /// dereferences Location.Value.
        /// </summary>
        public EntityCellViewModel GetMeterTypesCellViewModel(MeterType mt) => GetEntityCellViewModel(mt.Id,
                   $"{Common.Helpers.LLR.Instance.MeterType}{": "}{mt.Value}", $"Unit Of Measure: {mt?.DefaultUnitOfMeasure?.Value}", ImagesHelper.Instance.AssetMenu,
                   ecvm => ecvm.GroupID = mt.Location.Value ? Common.Models.EquipmentMeterType.Location.ToString() : Common.Models.EquipmentMeterType.Standard.ToString());

        /// <summary>
        /// Title example: meter "Hours" with reading 120 and code "HR" gives "Hours: 120 HR". The
        /// read date is shown in local time when it is set.
        /// </summary>
        public virtual EntityCellViewModel GetReadingCellViewModel(EquipmentMeterReading e, string meterName, string codeNumber)
        {
            var title = $"{meterName}: {e.Reading} {codeNumber}";
            var rawSubtitle = e.DateMeterRead != null
                    ? $"{Common.Helpers.LLR.Instance.MobileDateRead}{": "}{e.DateMeterRead.Value.ToLocalTime().GetFullDateString()}"
                    : string.Empty;

            return GetEntityCellViewModel(e.Id, title, rawSubtitle, ImagesHelper.Instance.Reading, ecvm =>
            {
                // The general Delete right, or the New-state right on a negative-Id reading,
                // allows deletion; the confirmation prompt includes the title.
                ecvm.CanDelete = Permissions.HasRight<EquipmentMeterReading>(RightAction.Delete) || (Permissions.HasRight<EquipmentMeterReading>(RightAction.Delete, RightState.New) && e.Id < 0);
                ecvm.IsMultiEntity = true;
                ecvm.ItemTypeString = "reading";
                ecvm.DeletePromptString = string.Format(Common.Helpers.LLR.Instance.MobileConfirmDeleteReading, title);
                if (ecvm.CanDelete)
                {
                    ecvm.DeleteTask = ItemDeletionHelper.Instance.DeleteEquipmentMeterReading<ICellViewModel, EquipmentMeterReading>;
                }

                // A reading missing required properties has image, title and subtitle drawn in the
                // incomplete color, with the same dark-theme swap as part rows.
                if (!e.AreAllRequiredPropertiesValid())
                {
                    var errorColor = Config.MobileIncompleteCellColor;

                    if (DeviceInfo.Platform != DevicePlatform.UWP && MobileApp.CurrentApp.GetAppTheme() == AppTheme.Dark && errorColor == "#000000")
                    {
                        errorColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                    }

                    ecvm.ImageColor = errorColor;
                    ecvm.TitleColor = errorColor;
                    ecvm.SubtitleColor = errorColor;
                }
            });
        }

        public EntityCellViewModel GetVendorCellViewModel(Vendor vendor)
        {
            var lineOne = vendor.VendorName ?? "";
            // Parts are joined by single spaces and nulls become empty, so missing parts leave
            // extra spaces in the subtitle.
            var lineTwo = vendor.Address1 + " " + vendor.Address2 + " " + vendor.City + " " + vendor.Region + " " + vendor.PostalCode + " " + vendor.Country;
            EntityCellViewModel cvm = GetEntityCellViewModel(vendor.Id, lineOne, lineTwo, ImagesHelper.Instance.Add);
            cvm.CanDelete = false;
            cvm.ItemTypeString = "vendor";

            return cvm;
        }

        /// <summary>
        /// The Multi variants below build the normal cell and then set IsMultiEntity.
        /// </summary>
        public virtual EntityCellViewModel GetMultiRepairItemCellViewModel(RepairItem e, Equipment eq, bool isMissingData, Dictionary<int, Tuple<string, string, string, string, string, string>> userFieldAndValues = null)
        {
            var cell = GetRepairItemCellViewModel(e, eq, isMissingData, userFieldAndValues);
            cell.IsMultiEntity = true;

            return cell;
        }

        public virtual async Task<EntityCellViewModel> GetMultiInspectionLineCellViewModel(OrderLine l, string target = null, bool checkAnyTarget = false)
        {
            var cell = await GetInspectionLineCellViewModel(l, target, checkAnyTarget);
            cell.IsMultiEntity = true;

            return cell;
        }

        public virtual async Task<EntityCellViewModel> GetMultiGeneralLaborCellViewModel(ActualTime actualTime, bool shouldDisplayAssociatedItem, bool shouldDisplayInTitle, bool displayOrderLineQuantity, bool displayActualTimeServiceTechName = false, string target = null)
        {
            // Passes useMultiDelete as true, which matters only when many actual times per tech
            // line are allowed.
            var cell = await GetGeneralLaborCellViewModel(actualTime, shouldDisplayAssociatedItem, shouldDisplayInTitle,
                                                          displayOrderLineQuantity, true, displayActualTimeServiceTechName, target);
            cell.IsMultiEntity = true;

            return cell;
        }

        public virtual async Task<EntityCellViewModel> GetMultiPartCellViewModel(OrderLine e, Inventory i, string target = null)
        {
            var cell = await GetPartCellViewModel(e, i, target);
            cell.IsMultiEntity = true;

            return cell;
        }

        public virtual async Task<EntityCellViewModel> GetMultiTaskCellViewModel(OrderLine e, Common.Models.Generated.Task t, OrderSegment segment, Dictionary<int, Tuple<string, string, string, string, string, int, int>> userFieldAndValues = null, string target = null)
        {
            var cell = await GetTaskCellViewModel(e, t, segment, userFieldAndValues, target);
            cell.IsMultiEntity = true;

            return cell;
        }

        public virtual async Task<EntityCellViewModel> GetMultiResourceCellViewModel(OrderLine e, string target = null)
        {
            var cell = await GetResourceLineCellViewModel(e, target);
            cell.IsMultiEntity = true;

            return cell;
        }

        public virtual EntityCellViewModel GetMultiPunchClockCellViewModelForWrapUp(PunchClock pc, AppointmentStatus status)
        {
            var cell = GetPunchClockCellViewModelForWrapUp(pc, status);
            cell.IsMultiEntity = true;
            // Only clocks not started by a status change can be stopped from this cell.
            cell.CanStopPunchClock = !pc.StartedByStatusChange;

            return cell;
        }

        public virtual EntityCellViewModel GetLocationReadingCellViewModel(EquipmentMeterLocationReading e, string meterName, string codeNumber)
        {
            var title = $"{meterName}: {codeNumber}";
            var subTitle = $"{e.Latitude?.ToString()}{", "}{e.Longitude?.ToString()}";
            var lineThree = e.DateMeterRead != null
                ? $"{Common.Helpers.LLR.Instance.MobileDateRead}{": "}{e.DateMeterRead.Value.ToLocalTime().GetFullDateString()}"
                : string.Empty;
            return GetEntityCellViewModel(e.Id, title, subTitle, ImagesHelper.Instance.Reading, ecvm =>
            {
                // Rights are checked on EquipmentMeterReading, while the delete action is typed
                // for EquipmentMeterLocationReading.
                ecvm.CanDelete = Permissions.HasRight<EquipmentMeterReading>(RightAction.Delete) || (Permissions.HasRight<EquipmentMeterReading>(RightAction.Delete, RightState.New) && e.Id < 0);
                ecvm.IsMultiEntity = true;
                ecvm.ItemTypeString = "location reading";
                ecvm.LineThree = lineThree;
                ecvm.DeletePromptString = string.Format(Common.Helpers.LLR.Instance.MobileConfirmDeleteReading, title);
                if (ecvm.CanDelete)
                {
                    ecvm.DeleteTask = ItemDeletionHelper.Instance.DeleteEquipmentMeterReading<ICellViewModel, EquipmentMeterLocationReading>;
                }

                if (!e.AreAllRequiredPropertiesValid())
                {
                    var errorColor = Config.MobileIncompleteCellColor;

                    if (DeviceInfo.Platform != DevicePlatform.UWP && MobileApp.CurrentApp.GetAppTheme() == AppTheme.Dark && errorColor == "#000000")
                    {
                        errorColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
                    }

                    ecvm.ImageColor = errorColor;
                    ecvm.TitleColor = errorColor;
                    ecvm.SubtitleColor = errorColor;
                }
            });
        }

        /// <summary>
        /// Three cases: without MobileIsGalvera a RepairItemCellViewModel is built; with it, linked
        /// equipment gives a deletable client-inventory cell; and no equipment gives a placeholder
        /// that cannot be tapped or deleted.
        /// </summary>
        public virtual EntityCellViewModel GetRepairItemCellViewModel(RepairItem e, Equipment eq, bool isMissingData, Dictionary<int, Tuple<string, string, string, string, string, string>> userFieldAndValues = null)
        {
            EntityCellViewModel viewModel;

            if (!Config.MobileIsGalvera)
            {
                viewModel = new RepairItemCellViewModel(e, eq, AppSettings)
                {
                    DeleteTask = ItemDeletionHelper.Instance.DeleteRepairItem
                };
            }
            else if (eq != null)
            {
                Tuple<string, string, string, string, string, string> innerUserFields = null;
                if (userFieldAndValues != null)
                {
                    userFieldAndValues.TryGetValue(eq.Id, out innerUserFields);
                }

                viewModel = new ClientInventoryCellViewModel(eq, "repair item", AppSettings, innerUserFields) { CanDelete = true, DeleteTask = ItemDeletionHelper.Instance.DeleteRepairItem };
            }
            else
            {
                viewModel = new ClientInventoryCellViewModel(null, "repair item", AppSettings, null)
                {
                    CanDelete = false,
                    CanTap = false
                };
            }

            if (viewModel != null)
            {
                viewModel.PropertiesForComparison = new List<string> { viewModel.Title, viewModel.Subtitle, viewModel.LineThree };

                if (isMissingData)
                {
                    viewModel.MarkMissingData();
                }
            }

            return viewModel;
        }

        public virtual EntityCellViewModel GetServiceTechCellViewModel(ServiceTech t) => GetEntityCellViewModel(t.Id,
            t.ServiceTechName, t.ServiceTechNumber, ImagesHelper.Instance.User,
            ecvm =>
            {
                ecvm.Disclosure = true;
                if (t.VistaSMCo.HasValue)
                {
                    ecvm.LineThree = string.Format(Common.Helpers.LLR.Instance.ServiceManagementCompany, t.VistaSMCo);
                }
            });

        public virtual EntityCellViewModel GetServiceTechCellViewModel(Tuple<ServiceTech, bool> item)
        {
            var t = item.Item1;
            var isPrimary = item.Item2;
            // A primary technician's number is prefixed with "*** " in the title.
            return GetEntityCellViewModel(t.Id, isPrimary ? "*** " + t.ServiceTechNumber : t.ServiceTechNumber,
                   t.ServiceTechName, ImagesHelper.Instance.User,
                   ecvm =>
                   {
                       ecvm.TitleColor = _defaultTextColor;
                       ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                   });
        }

        public virtual EntityCellViewModel GetSiteCellViewModel(Site s) => GetEntityCellViewModel(s.Id, s.SiteName,
                                                                    s.SiteNumber, ImagesHelper.Instance.Company, ecvm => { ecvm.CanDelete = false; ecvm.ItemTypeString = "site"; });

        public virtual async Task<EntityCellViewModel> GetResourceLineCellViewModel(OrderLine line, string target = null)
        {
            var title = line.Description ?? "";
            // A null promise date leaves the date part empty, so the subtitle starts with " - "
            // followed by the Segment text.
            var lineOne = line.PromiseDate?.ToString(CrossGlobalization.Current.ShortDatePattern) +
                                  " - " + $"{Common.Helpers.LLR.Instance.Segment}{": "}{(SettingsAbstraction.Instance.IsVista && line?.OrderSegment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : line.OrderSegment?.SegmentNumber)}";
            var lineTwo = $"{line.Quantity} {line.UnitOfMeasure?.CodeNumber ?? string.Empty} x {line.ItemNumber} - {Common.Helpers.LLR.Instance.EMCO}: {line.Resource?.VistaEMCo}";

            var cell = GetEntityCellViewModel(line.Id, title, lineOne, ImagesHelper.Instance.PartMenu);

            cell.CanDelete = line.OrderSegment.CanEditAndAddOrderLines() && (Permissions.HasRight<Resource>(RightAction.Delete, target) || (Permissions.HasRight<Resource>(RightAction.Delete, target, RightState.New) && line.Id < 0));
            cell.DeleteTask = ItemDeletionHelper.Instance.DeleteResource;
            cell.LineThree = lineTwo;
            cell.ItemTypeString = nameof(Common.Models.Generated.Resource).ToLower();

            // A null ResourceId is looked up as 0, and the row is flagged unless a Resource with
            // that id exists.
            if (await IsRequiredResourceOrderLineDataMissing(line.ResourceId.GetValueOrDefault()))
            {
                cell.MarkMissingData();
            }

            return cell;
        }

        private async Task<bool> IsRequiredResourceOrderLineDataMissing(int resourceId)
        {
            int resourceCount = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `Resource` WHERE Id = ?", resourceId);

            return resourceCount <= 0;
        }

        public virtual EntityCellViewModel GetResourceCellViewModel(Resource resource) => GetEntityCellViewModel(resource.Id,
                                                                      resource.ResourceNumber, resource.Description, ImagesHelper.Instance.PartMenu, ecvm =>
                                                                      {
                                                                          ecvm.CanDelete = false;
                                                                          ecvm.ItemTypeString = nameof(Resource).ToLowerInvariant();
                                                                      });

        public virtual EntityCellViewModel GetTaskCellViewModel(Common.Models.Generated.Task t)
        {
            var cell = GetEntityCellViewModel(t.Id, t.Description, t.TaskNumber, ImagesHelper.Instance.TaskMenu);
            if (cell != null)
            {
                if (t.DefaultChecklistInspection != null)
                {
                    cell.LineThree = $"{Common.Helpers.LLR.Instance.Checklist}{": "}{t.DefaultChecklistInspection.InspectionName}";
                }

                cell.PropertiesForComparison = new List<string> { cell.Title, cell.Subtitle, cell.LineThree };
            }

            return cell;
        }

        /// <summary>
        /// Writes "Checklist: name", adds "*" and the red line color when the checklist is
        /// required, and then appends " - " and the complete or incomplete text.
        /// </summary>
        private async Task SetCheckListDetailsOnCell(EntityCellViewModel cell, OrderLine orderLine, Inspection inspection, bool? checklistRequired)
        {
            cell.LineFive = Common.Helpers.LLR.Instance.Checklist + ": " + inspection.InspectionName;
            if (checklistRequired.GetValueOrDefault())
            {
                cell.LineFive += "*";
                cell.LineFiveColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProRed"]).ToHex();
            }

            // A null InspectionResultId looks up id 0. Only a result with a CompletedDateTime
            // counts as complete.
            InspectionResult result = await _cdb.FindAsync<InspectionResult>(orderLine.InspectionResultId.GetValueOrDefault());
            var checklistCompletedString = result != null && result.CompletedDateTime.HasValue ? Common.Helpers.LLR.Instance.MobileComplete : Common.Helpers.LLR.Instance.MobileIncomplete;
            cell.LineFive += " - " + checklistCompletedString;
        }

        /// <summary>
        /// Builds task rows. The MobileIsAlnodor setting yields a checkbox cell with user fields;
        /// otherwise a TaskCellViewModel with pricing, status and checklist lines is built.
        /// </summary>
        public virtual async Task<EntityCellViewModel> GetTaskCellViewModel(OrderLine orderLine, Common.Models.Generated.Task t, OrderSegment segment, Dictionary<int, Tuple<string, string, string, string, string, int, int>> userFieldAndValues = null, string target = null)
        {
            var quantity = orderLine.Quantity.GetValueOrDefault();
            var taskDescription = t?.Description;
            // The quantity is always present, so this is never empty. For example, "Mar 04 - 2",
            // or " - 2" when IsVista is set and there is no promise date.
            var dateAndQuantity = string.Join(" - ", new List<string>
            {
                SettingsAbstraction.Instance.IsVista ? orderLine.PromiseDate?.ToString(CrossGlobalization.Current.ShortDatePattern) : orderLine.CreatedDateTime.ToString("MMM dd"),
                quantity.ToString()
            });

            var titleParts = new List<string>();
            if (!string.IsNullOrEmpty(dateAndQuantity))
            {
                titleParts.Add(dateAndQuantity);
            }

            if (!string.IsNullOrEmpty(taskDescription))
            {
                titleParts.Add(taskDescription);
            }

            // For example, "Mar 04 - 2 x Replace filter"; a task with no description leaves only
            // the date and quantity.
            var title = string.Join(" x ", titleParts);

            // Under IsVista a segment that is null or not integrated shows the new-segment text;
            // otherwise the number is used, or "" for a null segment.
            var segmentNumber = SettingsAbstraction.Instance.IsVista && segment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : segment?.SegmentNumber ?? "";
            var itemNumber = orderLine.ItemNumber;
            var subtitleParts = new List<string>();
            if (Permissions.HasRight<OrderSegment>(RightAction.All) && !string.IsNullOrEmpty(segmentNumber))
            {
                subtitleParts.Add($"{Common.Helpers.LLR.Instance.Segment}: {segmentNumber}");
            }

            if (!string.IsNullOrEmpty(itemNumber))
            {
                subtitleParts.Add(itemNumber);
            }

            var subtitle = string.Join(" - ", subtitleParts);

            var strippedDownColor = !orderLine.ArePropertiesValid()
                                        ? Config.MobileIncompleteCellColor
                                        : !Permissions.HasRight<OrderLineStatus>(RightAction.All)
                                            ? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex()
                                            : orderLine?.OrderLineStatus?.Color ?? ((Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();

            if (DeviceInfo.Platform != DevicePlatform.UWP && MobileApp.CurrentApp.GetAppTheme() == AppTheme.Dark && strippedDownColor == "#000000")
            {
                strippedDownColor = ((Color)MobileApp.CurrentApp.Resources["DefaultSelectableColor"]).ToHex();
            }

            var lineOneLineTwoOrderLineLastLine =
                GetLineValues(GetOrderLinePricing(orderLine, target),
                              GetRepairItemInfoString(orderLine));

            if (Config.MobileIsAlnodor)
            {
                // Binds to the params Create, so TaskCheckboxCellViewModel is built with
                // (CellInfo, orderLine.Id). Its delete right does not depend on segment
                // editability.
                TaskCheckboxCellViewModel cell = GetCellViewModel<TaskCheckboxCellViewModel>(Create<TaskCheckboxCellViewModel>, tccvm =>
                {
                    tccvm.SetTitle(title);
                    tccvm.Subtitle = subtitle;

                    tccvm.CanDelete = PermissionManager.Instance.HasRight<Common.Models.Generated.Task>(RightAction.Delete, target) ||
                        (PermissionManager.Instance.HasRight<Common.Models.Generated.Task>(RightAction.Delete, target, RightState.New) && orderLine.Id < 0);
                    if (tccvm.CanDelete)
                    {
                        tccvm.DeleteTask = ItemDeletionHelper.Instance.Delete<OrderLine, Common.Models.Generated.Task, ICellViewModel>;
                    }

                    tccvm.Icon = ImagesHelper.Instance.TaskMenu;
                    tccvm.ItemTypeString = "task";
                }, orderLine.Id);

                // The tuple for this line gives four labelled fields, a location, and the
                // completed and original status ids in Item6 and Item7.
                if (userFieldAndValues != null && userFieldAndValues.TryGetValue(orderLine.Id, out var userFields))
                {
                    var userFieldsToDisplay = new List<string>();

                    if (!string.IsNullOrWhiteSpace(userFields.Item1))
                    {
                        userFieldsToDisplay.Add($"Serial: {userFields.Item1}");
                    }

                    if (!string.IsNullOrWhiteSpace(userFields.Item2))
                    {
                        userFieldsToDisplay.Add($"Product Group: {userFields.Item2}");
                    }

                    if (!string.IsNullOrWhiteSpace(userFields.Item3))
                    {
                        userFieldsToDisplay.Add($"Length: {userFields.Item3}");
                    }

                    if (!string.IsNullOrWhiteSpace(userFields.Item4))
                    {
                        userFieldsToDisplay.Add($"Size: {userFields.Item4}");
                    }

                    // Fields are joined by " | ", and the location goes on its own line only after
                    // other fields. For example, Serial A1 and Size 4 with location "Bay 2" give
                    // "Serial: A1 | Size: 4", then a new line, then LocationHeader: Bay 2.
                    cell.LineThree = $"{string.Join(" | ", userFieldsToDisplay)}{(!string.IsNullOrWhiteSpace(userFields.Item5) ? $"{(userFieldsToDisplay.Count > 0 ? "\n" : string.Empty)}{Common.Helpers.LLR.Instance.LocationHeader}: {userFields.Item5}" : string.Empty)}";
                    cell.CompletedOrderLineStatusId = userFields.Item6;
                    cell.OriginalOrderLineStatusId = userFields.Item7;
                }

                var canChangeStatus = PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.All);
                if (canChangeStatus)
                {
                    // The checkbox shows only when both status ids are positive, which needs a
                    // matching user-field entry.
                    var isActive = cell.CompletedOrderLineStatusId > 0 && cell.OriginalOrderLineStatusId > 0;
                    cell.IsCheckVisible = isActive;
                    if (cell.IsCheckVisible)
                    {
                        // A line with no loaded status counts as checked; otherwise the status's
                        // IsCompleted decides, with null treated as unchecked.
                        bool isChecked = canChangeStatus && orderLine.OrderLineStatus != null ? orderLine.OrderLineStatus?.IsCompleted ?? false : true;
                        cell.SetIsChecked(isChecked);
                    }
                }

                cell.PropertiesForComparison = new List<string> { cell.Title, cell.Subtitle, cell.LineThree };
                if (await IsRequiredTaskOrderLineDataMissing(orderLine.TaskId, orderLine.OrderLineStatusId))
                {
                    cell.MarkMissingData();
                }

                return cell;
            }

            // Built through a lambda because TaskCellViewModel takes the task as well as the line.
            var retval = GetCellViewModel<TaskCellViewModel, OrderLine>(line => new TaskCellViewModel(t, line, AppSettings), orderLine, tcvm =>
            {
                tcvm.TitleColor = strippedDownColor;
                tcvm.Icon = ImagesHelper.Instance.TaskMenu;
                tcvm.SetTitle(title);
                tcvm.Subtitle = subtitle;
                tcvm.LineThree = lineOneLineTwoOrderLineLastLine.Item1;
                tcvm.LineFour = lineOneLineTwoOrderLineLastLine.Item2;
                tcvm.EntityId = orderLine.Id;
                tcvm.TaskOrderline = orderLine;
                if (PermissionManager.Instance.HasRight<OrderLineStatus>(RightAction.All))
                {
                    AppendToLastLine(tcvm, orderLine.OrderLineStatus?.Value);
                }

                tcvm.OriginalLinePrice = orderLine.OriginalPrice;
                tcvm.LineDiscountPercent = orderLine.DiscountPercent / 100;
                tcvm.OrderLinePrice = CalculateOrderLinePrice(orderLine);
                tcvm.CanDelete = orderLine.OrderSegment.CanEditAndAddOrderLines() && // status must allow edit
                    (PermissionManager.Instance.HasRight<Common.Models.Generated.Task>(RightAction.Delete, target) ||
                        (PermissionManager.Instance.HasRight<Common.Models.Generated.Task>(RightAction.Delete, target, RightState.New) && orderLine.Id < 0));
                if (tcvm.CanDelete)
                {
                    tcvm.DeleteTask = ItemDeletionHelper.Instance.DeleteTask;
                }

                tcvm.ImageColor = strippedDownColor;
                tcvm.ItemTypeString = "task";
                tcvm.PropertiesForComparison = new List<string> { tcvm.Title, tcvm.Subtitle, tcvm.LineThree };
            });

            // The checklist line replaces LineFive, and the required flag comes from the task, so
            // t must be non-null here.
            if (orderLine.InspectionId != null)
            {
                Inspection inspection = await _cdb.GetByIdAsync<Inspection>(orderLine.InspectionId);
                if (inspection != null)
                {
                    await SetCheckListDetailsOnCell(retval, orderLine, inspection, t.IsChecklistInspectionRequired);
                }
            }

            if (await IsRequiredTaskOrderLineDataMissing(orderLine.TaskId, orderLine.OrderLineStatusId))
            {
                retval.MarkMissingData();
            }

            return retval;
        }

        /// <summary>
        /// A set task id with no row returns true at once. Otherwise a set status id with no row
        /// returns true, and null ids are not flagged.
        /// </summary>
        private async Task<bool> IsRequiredTaskOrderLineDataMissing(int? taskId, int? orderLineStatusId)
        {
            int count = 1;
            if (taskId.HasValue)
            {
                count = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `Task` WHERE Id = ?", taskId);
                if (count <= 0)
                {
                    return true;
                }
            }

            if (orderLineStatusId.HasValue)
            {
                count = await _cdb.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `OrderLineStatus` WHERE Id = ?", orderLineStatusId);
            }

            return count <= 0;
        }

        public virtual EntityCellViewModel GetOrderSegmentTaskCellViewModel(OrderSegmentTask osTask, bool showSegmentNumber = false)
        {
            var cell = GetCellViewModel<OrderSegmentTaskCellViewModel, OrderSegmentTask>(Create<OrderSegmentTaskCellViewModel, OrderSegmentTask>, osTask, (cvm) =>
            {
                // A null segment counts as editable. The Edit right, or the New-state right on a
                // negative-Id task, enables the cell.
                cvm.IsEnabled = osTask.OrderSegment?.CanEditAndAddOrderLines() != false && (PermissionManager.Instance.HasRight<OrderSegmentTask>(RightAction.Edit) ||
                 (PermissionManager.Instance.HasRight<OrderSegmentTask>(RightAction.Edit, RightState.New) && cvm.SegmentTask.Id < 0));
                cvm.IsTitleEditable = false;
                if (showSegmentNumber)
                {
                    if (!string.IsNullOrEmpty(cvm.SegmentTask.OrderSegment?.SegmentNumber))
                    {
                        cvm.LineThree = $"{cvm.LineThree}\n" + (SettingsAbstraction.Instance.IsVista && osTask?.OrderSegment?.LastIntegratedDateTime == null ? Common.Helpers.LLR.Instance.MobileNewSegment : osTask.OrderSegment.SegmentNumber);
                    }
                }

                cvm.PropertiesForComparison = new List<string> { cvm.Title, cvm.Subtitle, cvm.LineThree };
            });

            return cell;
        }

        public virtual EntityCellViewModel GetFieldVisibilitySettingsCellViewModel(FieldVisibilitySettings fvs) => GetCellViewModel<FieldVisibilitySettingsCellViewModel, FieldVisibilitySettings>(Create<FieldVisibilitySettingsCellViewModel, FieldVisibilitySettings>, fvs, cvm =>
        {
            cvm.PropertiesForComparison = new List<string> { cvm.Title, cvm.Subtitle, cvm.LineThree };
        });

        public virtual LabelCellViewModel GetLabelCellViewModel(LocalizedLanguage ll) => GetCellViewModel<LabelCellViewModel, LocalizedLanguage>(Create<LabelCellViewModel, LocalizedLanguage>, ll, lcvm =>
        {
            lcvm.CanDelete = ll.CanDelete;
            lcvm.DeleteTask = ItemDeletionHelper.Instance.Delete<LocalizedLanguage, ICellViewModel>;
            lcvm.IsEditable = ll.isEditable;
        });

        public virtual EquipmentTransferCellViewModel GetEquipmentTransferCellViewModel(Equipment eq)
        {
            var retVal = GetCellViewModel<EquipmentTransferCellViewModel, Equipment>(Create<EquipmentTransferCellViewModel, Equipment>, eq);
            retVal.CanDelete = false;
            return retVal;
        }

        public virtual EntityCellViewModel GetSiteDetailsViewModel(SiteDetailsData sd) => GetEntityCellViewModel(default, sd.CodeValue,
                                                                       sd.Comments, ImagesHelper.Instance.Company, ecvm =>
                                                                       {
                                                                           ecvm.TitleColor = _defaultTextColor;
                                                                           ecvm.ItemTypeString = "siteDetails";
                                                                           ecvm.SubtitleColor = ((Color)MobileApp.CurrentApp.Resources["ServiceProLabelGray"]).ToHex();
                                                                           ecvm.CanDelete = false;
                                                                       });

        /// <summary>
        /// The first Options token selects the widget type. A null widget or options, an unknown
        /// name, or a widget type with no case here returns null.
        /// </summary>
        public virtual IWidgetViewModel GetWidgetViewModel(Widget widget)
        {
            var keyValuePair = widget?.Options?.Split(WidgetDelimiters, StringSplitOptions.None)?.ElementAtOrDefault(0);
            // Parsing ignores case, so "totalappointment" matches. Enum.TryParse also accepts
            // numeric text.
            var parsed = Enum.TryParse(keyValuePair, true, out WidgetType enumValue);
            var widgetType = parsed ? enumValue : WidgetType.Unknown;
            switch (widgetType)
            {
                case WidgetType.TotalAppointment:
                    return new AppointmentTotalWidgetViewModel(widget);
                case WidgetType.TotalActualTime:
                    return new TotalTimeWidgetViewModel(widget);
                case WidgetType.CurrentAppointment:
                    return new CurrentAppointmentWidgetViewModel(widget);
                case WidgetType.PredictiveAppointmentMiles:
                    return new PredictedApptDistanceWidgetViewModel(widget);
                case WidgetType.TotalPartsForToday:
                    return new TotalPartsForTodayWidgetViewModel(widget);
                default:
                    return null;
            }
        }

        public virtual EntityCellViewModel GetUserCompanyCellViewModel(UserCompany uc)
            => new CompanySelectCellViewModel(uc, AppSettings);
        #endregion

        #region Property Cells

        /// <summary>
        /// Call this before building property cells for an entity. Default info setup copies these
        /// two values into each cell.
        /// </summary>
        public void InitalizeForPropertySession(int entityId, string entityType)
        {
            _entityId = entityId;
            _entityType = entityType;
        }

        /// <summary>
        /// Resets to id -1 and a null type in the current flow; values in other async flows are
        /// left unchanged.
        /// </summary>
        public void ResetPropertySession()
        {
            _entityId = -1;
            _entityType = null;
        }

        public ValueHandler<TResult> CreateHandler<TResult>() => new EntityValueHandler<TResult>();

        public EntityPickerValueHandler<TResult> CreateEntityPickerHandler<TResult>()
            where TResult : class, IIdentifiableObject => new EntityPickerValueHandler<TResult>();

        public EntityFilteredPickerValueHandler<TResult> CreateEntityFilteredPickerHandler<TResult>()
            where TResult : class, IIdentifiableObject => new EntityFilteredPickerValueHandler<TResult>();

        /// <summary>
        /// Builds a property cell by reflection. The constructor receives value, handler, info, and
        /// then any extra arguments, in that order.
        /// </summary>
        public TProperty GetProperty<TProperty, TResult>(TResult value, ValueHandler<TResult> customHandler = null, string propertyName = null, string key = null, Action<PropertyCellInfo<TResult>> customInfoSetup = null, params object[] propertyCreateArgs)
            where TProperty : IPropertyCellViewModel
        {
            var info = InfoFactory.CreateProperty<TResult>();
            // Default setup fills the entity id and type, the optional property name and key, and
            // AutoPatch. A custom setup replaces all of these, so it must set whatever it needs
            // itself.
            if (customInfoSetup == null)
            {
                info.EntityId = _entityId;
                info.EntityType = _entityType;

                if (!string.IsNullOrWhiteSpace(propertyName))
                {
                    info.PropertyName = propertyName;
                }

                if (!string.IsNullOrWhiteSpace(key))
                {
                    info.LocalizationKey = key;
                }

                info.AutoPatch = true;
            }
            else
            {
                customInfoSetup(info);
            }

            var handler = customHandler ?? CreateHandler<TResult>();

            var createArgList = new List<object> { value, handler, info };
            if (propertyCreateArgs.Any())
            {
                createArgList.AddRange(propertyCreateArgs);
            }

            propertyCreateArgs = createArgList.ToArray();

            // The title is localized after construction, so a title set later by the caller, as in
            // GetBool, overrides it.
            var propertyCell = (TProperty)Activator.CreateInstance(typeof(TProperty), propertyCreateArgs);
            propertyCell.SetTitleLocalized();
            return propertyCell;
        }

        /// <summary>
        /// Picker variant. The constructor receives value, items, handler, info, then any extras,
        /// and the missing-data check runs after localization.
        /// </summary>
        public TProperty GetPickerProperty<TProperty, TResult>(
            TResult value, IEnumerable<TResult> items, int id = 0, PickerValueHandler<TResult> customHandler = null,
                string propertyName = null, string key = null, bool onlyDisplayValue = false, bool enableNavigationToItemDetailFromPicker = false,
                    Action<PropertyCellInfo<TResult>> customInfoSetup = null, Func<bool> isMissingDataCheck = null, params object[] propertyCreateArgs)
                        where TProperty : IPickerCellViewModel
            where TResult : class, IIdentifiableObject
        {
            var info = InfoFactory.CreatePickerProperty<TResult>();
            if (customInfoSetup == null)
            {
                info.EntityId = _entityId;
                info.EntityType = _entityType;

                if (!string.IsNullOrWhiteSpace(propertyName))
                {
                    info.PropertyName = propertyName;
                }

                if (!string.IsNullOrWhiteSpace(key))
                {
                    info.LocalizationKey = key;
                }

                info.OnlyDisplayValue = true;
                info.EnableNavigationToItemDetailFromPicker = enableNavigationToItemDetailFromPicker;

                info.AutoPatch = true;
            }
            else
            {
                customInfoSetup((PropertyCellInfo<TResult>)info);
            }

            // Only an exact EntityFilteredPickerViewModel<TResult> gets the filtered handler;
            // every other picker type gets the entity picker handler.
            var handler = customHandler == null ? typeof(TProperty) == typeof(EntityFilteredPickerViewModel<TResult>) ? CreateEntityFilteredPickerHandler<TResult>() : (PickerValueHandler<TResult>)CreateEntityPickerHandler<TResult>() : customHandler;

            var createArgList = new List<object> { value, items, handler, info };
            if (propertyCreateArgs.Any())
            {
                createArgList.AddRange(propertyCreateArgs);
            }

            propertyCreateArgs = createArgList.ToArray();

            var propertyCell = (TProperty)Activator.CreateInstance(typeof(TProperty), propertyCreateArgs);
            propertyCell.SetTitleLocalized();
            // Marks the cell with the given id when the caller's check returns true. A null check
            // skips marking.
            if (isMissingDataCheck?.Invoke() == true)
            {
                propertyCell.MarkMissingData(id);
            }

            return propertyCell;
        }

        /// <summary>
        /// Returns the action only when shouldReturnDefault is false, so GetProperty's default
        /// setup runs when it returns null.
        /// </summary>
        private Action<PropertyCellInfo<TResult>> GetInfoAction<TResult>(bool shouldReturnDefault, Action<PropertyCellInfo<TResult>> desiredAction) => !shouldReturnDefault ? desiredAction : null;

        #region Prop County concrete implementations

        /// <summary>
        /// A title given replaces the localized one.
        /// </summary>
        public EntityBoolCellViewModel GetBool(string propertyName, bool? value, bool shouldSaveAsWord = false, string key = null, ValueHandler<bool?> customHandler = null, string title = null)
        {
            // Passes shouldSaveAsWord as an extra constructor argument.
            var cell = GetProperty<EntityBoolCellViewModel, bool?>(value, customHandler, propertyName, key, null, shouldSaveAsWord);
            if (title != null)
            {
                cell.SetTitle(title);
            }

            return cell;
        }

        /// <summary>
        /// With the bypass on, the custom action runs instead of the default setup. That leaves the
        /// entity id, type and AutoPatch unset, and a blank key leaves the info untouched.
        /// </summary>
        public EntityBoolCellViewModel GetBoolWithSubtitle(string propertyName = null, bool? value = null, bool shouldSaveAsWord = false, string key = null, string subtitle = null, bool shouldByPassEntityInfoSet = false, ValueHandler<bool?> customHandler = null)
        {
            //by passing this changes the entity type to noupdate, this causes the localization key to not be reset on the model
            var infoAction = GetInfoAction<bool?>(!shouldByPassEntityInfoSet, info =>
                {
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        info.EntityType = "NOUPDATE";
                        info.LocalizationKey = key;
                    }
                });
            var cell = GetProperty<EntityBoolCellViewModel, bool?>(value, customHandler, propertyName, key, infoAction, shouldSaveAsWord);
            if (!string.IsNullOrWhiteSpace(subtitle))
            {
                cell.Subtitle = subtitle;
            }

            return cell;
        }

        /// <summary>
        /// Extras reach the constructor in the order source, source color, then centring.
        /// </summary>
        public EntityCheckBoxSettingCellViewModel GetCheckBox(string propertyName, bool value, string source = null, string sourceColor = null, bool shouldCenterText = true, string key = null, ValueHandler<bool> customHandler = null) =>
            GetProperty<EntityCheckBoxSettingCellViewModel, bool>(value, customHandler, propertyName, key, null, source, sourceColor, shouldCenterText);

        public EntityDateCellViewModel GetDate(string propertyName, DateTime? value, string key = null, ValueHandler<DateTime?> customHandler = null) =>
            GetProperty<EntityDateCellViewModel, DateTime?>(value, customHandler, propertyName, key);

        public EntityDateTimeCellViewModel GetDateTime(string propertyName, DateTime? value, string key = null, ValueHandler<DateTime?> customHandler = null) =>
           GetProperty<EntityDateTimeCellViewModel, DateTime?>(value, customHandler, propertyName, key);

        /// <summary>
        /// Interval and isClearable are appended as extra constructor arguments.
        /// </summary>
        public EntityDateTimeCellViewModel GetDateTimeWithInterval(string propertyName, DateTime? value, string key = null, int interval = 1, bool isClearable = true, ValueHandler<DateTime?> customHandler = null)
            => GetProperty<EntityDateTimeCellViewModel, DateTime?>(value, customHandler, propertyName, key, null, interval, isClearable);

        public EntityDecimalCellViewModel GetDecimal(string propertyName, decimal? value, string key = null, ValueHandler<decimal?> customHandler = null)
            => GetProperty<EntityDecimalCellViewModel, decimal?>(value, customHandler, propertyName, key);

        /// <summary>
        /// The double is converted with Convert.ToDecimal, which throws for values decimal cannot
        /// hold. The dialoger goes before the three options.
        /// </summary>
        public EntityDecimalCellViewModel GetDecimal(string propertyName, double? value, bool onlyAllowHigherNewValue, bool allowNegativeValues = true, uint digitsToDisplayAfterDecimalPoint = 17, string key = null, ValueHandler<decimal?> customHandler = null)
            => GetProperty<EntityDecimalCellViewModel, decimal?>(value == null ? (decimal?)null : Convert.ToDecimal(value), customHandler, propertyName, key, null, _di, onlyAllowHigherNewValue, allowNegativeValues, digitsToDisplayAfterDecimalPoint);

        public EntityDecimalCellViewModel GetDecimal(string propertyName, double? value, bool allowNegativeValues = true, uint digitsToDisplayAfterDecimalPoint = 17, string key = null, ValueHandler<decimal?> customHandler = null)
            => GetProperty<EntityDecimalCellViewModel, decimal?>(value == null ? (decimal?)null : Convert.ToDecimal(value), customHandler, propertyName, key, null, allowNegativeValues, digitsToDisplayAfterDecimalPoint);

        [Obsolete]
        public EntityDoubleCellViewModel GetDouble(string propertyName, double? value, bool allowNegativeValues = true, uint digitsToDisplayAfterDecimalPoint = 17, string key = null, ValueHandler<double?> customHandler = null)
            => GetProperty<EntityDoubleCellViewModel, double?>(value, customHandler, propertyName, key, null, allowNegativeValues, digitsToDisplayAfterDecimalPoint);

        [Obsolete]
        public EntityDoubleCellViewModel GetDouble(string propertyName, double? value, bool onlyAllowHigherNewValue, bool allowNegativeValues = true, uint digitsToDisplayAfterDecimalPoint = 17, string key = null, ValueHandler<double?> customHandler = null)
            => GetProperty<EntityDoubleCellViewModel, double?>(value, customHandler, propertyName, key, null, _di, onlyAllowHigherNewValue, allowNegativeValues, digitsToDisplayAfterDecimalPoint);

        public EntityFloatCellViewModel GetFloat(string propertyName, float? value, string key = null, ValueHandler<float?> customHandler = null)
            => GetProperty<EntityFloatCellViewModel, float?>(value, customHandler, propertyName, key);

        public EntityIntegerCellViewModel GetInteger(string propertyName, int? value, string key = null, ValueHandler<int?> customHandler = null) =>
         GetProperty<EntityIntegerCellViewModel, int?>(value, customHandler, propertyName, key);

        /// <summary>
        /// Text and command follow value, handler and info in the constructor call.
        /// </summary>
        public EntityImageCellViewModel GetImage(string propertyName, string source, string text, ICommand command, string key = null, ValueHandler<string> customHandler = null) =>
            GetProperty<EntityImageCellViewModel, string>(source, customHandler, propertyName, key, null, text, command);

        public EntityImageCellViewModel GetImage(string propertyName, string source, string text, ICommand command, bool displayAnnotation, bool displayRevert, ICommand annotate, ICommand revert, string key = null, ValueHandler<string> customHandler = null) => GetProperty<EntityImageCellViewModel, string>(source, customHandler, propertyName, key, null, text, command, displayAnnotation, displayRevert, annotate, revert);

        /// <summary>
        /// Picks the item whose Id equals value, or default when items is null or none match. A
        /// null value passes id 0 to the missing-data mark.
        /// </summary>
        public EntityPickerViewModel<T> GetPicker<T>(string propertyName, int? value, IEnumerable<T> items, bool clearable = false, bool enableNavigationToItemDetailFromPicker = false, bool onlyDisplayValue = false, string key = null, PickerValueHandler<T> customHandler = null, Func<bool> isMissingDataCheck = null) where T : class, IIdentifiableObject => GetPickerProperty<EntityPickerViewModel<T>, T>(
                items == null ? default(T) : items.FirstOrDefault(x => x.Id == value), items, value.GetValueOrDefault(), customHandler, propertyName, key, onlyDisplayValue, enableNavigationToItemDetailFromPicker, null, isMissingDataCheck, clearable);

        /// <summary>
        /// A null value preselects the first item instead of none, and items must be non-null.
        /// </summary>
        public EntityFilteredPickerViewModel<T> GetFilteredPicker<T>(string propertyName, int? value, IEnumerable<T> items, bool onlyDisplayValue = false, string key = null, PickerValueHandler<T> customHandler = null, Func<bool> isMissingDataCheck = null) where T : class, IIdentifiableObject =>
            GetPickerProperty<EntityFilteredPickerViewModel<T>, T>(
                value != null ? items.FirstOrDefault(x => x.Id == value) : items.FirstOrDefault(), items, value.GetValueOrDefault(), customHandler, propertyName, key, onlyDisplayValue, false, null, isMissingDataCheck);

        public EntityRequiredStringCellViewModel GetRequiredString(string propertyName, string value, string key = null, ValueHandler<string> customHandler = null) => GetProperty<EntityRequiredStringCellViewModel, string>(value, customHandler, propertyName, key);

        /// <summary>
        /// maxLength is passed through; -1 is the default when no limit is given.
        /// </summary>
        public EntityStringCellViewModel GetString(string propertyName, string value, int maxLength = -1, string key = null, ValueHandler<string> customHandler = null) => GetProperty<EntityStringCellViewModel, string>(value, customHandler, propertyName, key, null, maxLength);

        public EntityParsableStringCellViewModel GetParsableString(string propertyName, string value, string regex, int maxLength = -1, string key = null, ValueHandler<string> customHandler = null) => GetProperty<EntityParsableStringCellViewModel, string>(value, customHandler, propertyName, key, null, regex, maxLength);

        public EntitySliderCellViewModel GetSlider(string propertyName, double value, double max = 10, double min = 0, string key = null, ValueHandler<double?> customHandler = null)
            => GetProperty<EntitySliderCellViewModel, double?>(value, customHandler, propertyName, key, null, max, min);

        /// <summary>
        /// Default value is a single space rather than empty.
        /// </summary>
        public EntityStringDisplayCellViewModel GetDisplayString(string propertyName, string value = " ", string key = null, ValueHandler<string> customHandler = null) =>
            GetProperty<EntityStringDisplayCellViewModel, string>(value, customHandler, propertyName, key);

        public EntityUpdateableStringDisplayCellViewModel GetUpdateableStringDisplay(string propertyName, string value = " ", string key = null, ValueHandler<string> customHandler = null) =>
            GetProperty<EntityUpdateableStringDisplayCellViewModel, string>(value, customHandler, propertyName, key);

        /// <summary>
        /// The hours value becomes a TimeSpan, with null as zero; for example, 1.5 gives 1:30:00.
        /// </summary>
        public EntityTimeSpanCellViewModel GetTimeSpan(string propertyName, double? value, int interval = 1, string key = null, ValueHandler<TimeSpan?> customHandler = null)
        {
            var cell = GetProperty<EntityTimeSpanCellViewModel, TimeSpan?>(TryFromHours(value.GetValueOrDefault()), customHandler, propertyName, key, null, interval);
            cell.ShouldFirePropertyChangedOnUpdate = true;
            return cell;
        }

        #endregion

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Puts text in the first free display line. Because LineFive is checked first, a cell with
        /// LineFour set and LineThree empty gets LineFive, and a full LineFive gets the text after
        /// a newline. Blank text is ignored.
        /// </summary>
        private void AppendToLastLine(EntityCellViewModel ecvm, string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return;
            }

            if (string.IsNullOrEmpty(ecvm.LineFive))
            {
                if (string.IsNullOrEmpty(ecvm.LineFour))
                {
                    if (string.IsNullOrEmpty(ecvm.LineThree))
                    {
                        ecvm.LineThree = str;
                    }
                    else
                    {
                        ecvm.LineFour = str;
                    }
                }
                else
                {
                    ecvm.LineFive = str;
                }
            }
            else
            {
                ecvm.LineFive += $"\n{str}";
            }
        }

        /// <summary>
        /// Try to pull a TimeSpan from the given value. If the hours is too great then send back max value.
        /// </summary>
        private TimeSpan TryFromHours(double hours)
        {
            var ts = default(TimeSpan);
            try
            {
                // Hours beyond TimeSpan's range throw OverflowException, which becomes
                // TimeSpan.MaxValue.
                ts = TimeSpan.FromHours(hours);
            }
            catch (OverflowException)
            {
                ts = TimeSpan.MaxValue;
            }

            return ts;
        }

        /// <summary>
        /// Builds a web-view property cell with the input string as its value.
        /// </summary>
        public EntityWebViewCellViewModel GetWebCell(string input, string propertyName = null, string key = null, ValueHandler<string> customHandler = null) =>
            GetProperty<EntityWebViewCellViewModel, string>(input, customHandler, propertyName, null);
        #endregion

        #endregion
    }
}
