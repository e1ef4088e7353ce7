/*
 * Declares factories that turn domain models such as orders, appointments, segments, lines, labor,
 * notes, equipment, readings and punch clocks into list-cell view models. Most return a cell
 * synchronously; the segment list, inspection, inspection line, part, task and both labor cells
 * come back as Tasks. AllowPricingInfoToBeDisplayed is a read-write property on the provider
 * rather than an argument, so it is set on the instance instead of being passed to each call.
 */
using Common.Models;
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.Providers
{
    public interface ICellProvider
    {
        bool AllowPricingInfoToBeDisplayed { get; set; }

        /// <summary>
        /// Appointment and order list cells both read from the same OrderListCellData row type,
        /// with the caller supplying isMissingData.
        /// </summary>
        ViewModels.AppointmentCellViewModel GetAppointmentCellViewModel(OrderListCellData t, bool isMissingData);

        ViewModels.EntityCellViewModel GetOrderCellViewModel(OrderListCellData o, bool isMissingData);

        /// <summary>
        /// Two overloads: one takes an Order paired with an Appointment in a Tuple, the other a
        /// bare Order.
        /// </summary>
        ViewModels.EntityCellViewModel GetOrderSelectCellViewModel(System.Tuple<Order, Common.Models.Generated.Appointment> t);

        ViewModels.EntityCellViewModel GetOrderSelectCellViewModel(Order o);

        ViewModels.EntityCellViewModel GetCustomerCellViewModel(Customer c);

        /// <summary>
        /// The plural method returns a Task of many segment cells; showButton defaults to false,
        /// and buttonAction takes a button cell view model and returns a Task, so it can be
        /// awaited.
        /// </summary>
        Task<IEnumerable<ViewModels.EntityButtonCellViewModel>> GetOrderSegmentCellViewModels(List<OrderSegment> orderSegments, bool showButton = false, System.Func<ViewModels.EntityButtonCellViewModel, System.Threading.Tasks.Task> buttonAction = null);

        /// <summary>
        /// The single-segment form has no defaults for job id and component id visibility,
        /// showButton or isMissingData, so callers must choose each.
        /// </summary>
        ViewModels.EntityButtonCellViewModel GetOrderSegmentCellViewModel(OrderSegment os, bool jobIdVisible, bool componentIdVisible, bool showButton, bool isMissingData, System.Func<ViewModels.EntityButtonCellViewModel, System.Threading.Tasks.Task> buttonAction = null);

        ViewModels.EntityCellViewModel GetSiteCellViewModel(Site s);

        ViewModels.EntityCellViewModel GetChecklistCellViewModel(OrderLine ol, bool isRequired = false, bool displayingOnDetailPage = false);

        ViewModels.SerialNumberCellViewModel GetSerialNumberCellViewModel(SerialNumber sn);

        ViewModels.EntityCellViewModel GetSerialNumberSelectCellViewModel(SerialNumber sn);

        /// <summary>
        /// ServiceTech cells come from a bare ServiceTech or from a Tuple pairing it with a bool.
        /// </summary>
        ViewModels.EntityCellViewModel GetServiceTechCellViewModel(System.Tuple<ServiceTech, bool> item);

        ViewModels.EntityCellViewModel GetServiceTechCellViewModel(ServiceTech t);

        Task<ViewModels.EntityCellViewModel> GetInspectionCellViewModel(Inspection i);

        Task<ViewModels.EntityCellViewModel> GetInspectionLineCellViewModel(OrderLine orderLine, string target = null, bool checkAnyTarget = false);

        Task<ViewModels.EntityCellViewModel> GetPartCellViewModel(OrderLine e, Inventory i, string target = null);

        /// <summary>
        /// userFieldAndValues maps an int key to a seven-item Tuple of five strings and two ints;
        /// repair item and equipment cells use a six-string Tuple instead, so the two shapes are
        /// not interchangeable.
        /// </summary>
        Task<ViewModels.EntityCellViewModel> GetTaskCellViewModel(OrderLine e, Common.Models.Generated.Task t, OrderSegment segment, Dictionary<int, System.Tuple<string, string, string, string, string, int, int>> userFieldAndValues = null, string target = null);

        /// <summary>
        /// The payment preview header takes plain title and subtitle strings rather than a model.
        /// </summary>
        ViewModels.EntityCellViewModel GetPaymentPreviewHeaderCellViewModel(string title, string subtitle);

        ViewModels.EntityCellViewModel GetPaymentPreviewServiceTechLineCellViewModel(OrderLine orderLine);

        Task<ViewModels.EntityCellViewModel> GetLaborCellViewModel(ActualTime e);

        /// <summary>
        /// Four required bool parameters follow the ActualTime before the optional ones, so
        /// argument order matters: a swapped pair still compiles.
        /// </summary>
        Task<ViewModels.EntityCellViewModel> GetGeneralLaborCellViewModel(ActualTime at, bool shouldDisplayAssociatedItem, bool shouldDisplayInTitle, bool displayOrderLineQuantity, bool useMultiDelete, bool displayActualTimeServiceTechName = false, string target = null);

        /// <summary>
        /// Note cells overload on OrderNote and CallNote; the compiler picks the overload by the
        /// argument's static type.
        /// </summary>
        ViewModels.EntityCellViewModel GetNoteCellViewModel(OrderNote note);

        ViewModels.EntityCellViewModel GetNoteCellViewModel(CallNote note);

        ViewModels.EntityCellViewModel GetHistoryCellViewModel(Order order);

        ViewModels.EntityCellViewModel GetRepairItemCellViewModel(RepairItem e, Equipment eq, bool isMissingData, Dictionary<int, System.Tuple<string, string, string, string, string, string>> userFieldAndValues = null);

        ViewModels.EntityCellViewModel GetEquipmentCellViewModel(Equipment e, bool isMissingData, Dictionary<int, System.Tuple<string, string, string, string, string, string>> userFieldAndValues = null);

        /// <summary>
        /// Reading and location reading cells take the meter name and code number as separate
        /// string arguments alongside the reading.
        /// </summary>
        ViewModels.EntityCellViewModel GetReadingCellViewModel(EquipmentMeterReading e, string meterName, string codeNumber);

        ViewModels.EntityCellViewModel GetLocationReadingCellViewModel(EquipmentMeterLocationReading e, string meterName, string codeNumber);

        /// <summary>
        /// showOrderNumber defaults to false; the wrap-up variant takes an AppointmentStatus
        /// instead.
        /// </summary>
        ViewModels.PunchClockCellViewModel GetPunchClockCellViewModel(PunchClock pc, bool showOrderNumber = false);

        ViewModels.PunchClockCellViewModel GetPunchClockCellViewModelForWrapUp(PunchClock pc, AppointmentStatus status);

        ViewModels.EntityCellViewModel GetInventoryCellViewModel(Inventory i);

        ViewModels.LabelCellViewModel GetLabelCellViewModel(LocalizedLanguage ll);

        ViewModels.EntityCellViewModel GetSiteDetailsViewModel(SiteDetailsData sd);

        ViewModels.EntityCellViewModel GetMeterTypesCellViewModel(MeterType mt);

        /// <summary>
        /// Takes exactly the same parameters as GetRepairItemCellViewModel: a RepairItem, an
        /// Equipment, isMissingData and optional six-string user fields.
        /// </summary>
        ViewModels.EntityCellViewModel GetMultiRepairItemCellViewModel(RepairItem e, Equipment eq, bool isMissingData, Dictionary<int, System.Tuple<string, string, string, string, string, string>> userFieldAndValues = null);
    }
}
