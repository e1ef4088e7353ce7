/*
 * Collects static helpers for the generated entity model: two hand-kept lists of the entity
 * classes, one delete statement that clears rows from an entity table except for given ids, and a
 * conversion from field text to typed JSON values. The conversion path runs in two steps.
 * GetValueType looks up an "Entity.Field" pair in a type dictionary that is loaded once from an
 * embedded resource and then cached. GetJValue turns a raw string into a JValue according to that
 * type name. The only shared state is the cached dictionary, which is filled on first access and
 * reused after that.
 */
namespace Common.Models.Generated
{
    using static Common.Database.DM;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    /// <summary>
    /// Every member is static and the class holds no instance state, so it is used only through its
    /// type name and creating an instance gains nothing.
    /// </summary>
    public class EntityHelpers
    {
        /// <summary>
        /// Hard-coded to false with no setter, so the value never changes at run time and any code
        /// that branches on it always takes the non-debug path.
        /// </summary>
        public static bool IsDebug { get { return false; } }

        #region "base type"

        #region static type property
        #endregion

        #region Object's properties
        #endregion

        #region "const"
        #endregion

        #region "Local Variable"
        #endregion

        #region "Constructor/Destructor"
        #endregion

        #region "recordset"
        #endregion

        #region "Methods & support functions"

        #region "static type method"
        #endregion

        #region "internal methods & support function"
        #endregion

        #region "private methods & support function"
        #endregion

        #region "Events"
        #endregion

        #region "Event handler"
        #endregion

        #endregion

        #endregion


        /// <summary>
        /// Returns a new array on each call, so a caller may change or reorder its copy without
        /// affecting later calls. The list is maintained by hand, so a new entity class is not
        /// reported here until it is added to this list.
        /// </summary>
        public static Type[] GetTypes()
        {
            // Each entry uses its full namespace name. Inside this namespace a bare name such as
            // Task resolves to the generated entity and not to the System type, and the full names
            // keep every entry unambiguous.
            return new Type[] {
typeof(Common.Models.Generated.ActualTime),
typeof(Common.Models.Generated.Appointment),
typeof(Common.Models.Generated.AppointmentAttachment),
typeof(Common.Models.Generated.AppointmentStatus),
typeof(Common.Models.Generated.AppointmentStatusProgression),
typeof(Common.Models.Generated.AppointmentSurveyResult),
typeof(Common.Models.Generated.AppointmentTravelLog),
typeof(Common.Models.Generated.AssetCostType),
typeof(Common.Models.Generated.Attachment),
typeof(Common.Models.Generated.Call),
typeof(Common.Models.Generated.CallAttachment),
typeof(Common.Models.Generated.CallItemAttachment),
typeof(Common.Models.Generated.CallLine),
typeof(Common.Models.Generated.CallNote),
typeof(Common.Models.Generated.CallPriority),
typeof(Common.Models.Generated.CallResolution),
typeof(Common.Models.Generated.CallType),
typeof(Common.Models.Generated.CaseSensitivity),
typeof(Common.Models.Generated.CellButton),
typeof(Common.Models.Generated.CellButtonActionCondition),
typeof(Common.Models.Generated.CellButtonActionType),
typeof(Common.Models.Generated.Code),
typeof(Common.Models.Generated.CommunicationType),
typeof(Common.Models.Generated.Company),
typeof(Common.Models.Generated.CompanyGroup),
typeof(Common.Models.Generated.CompanyNote),
typeof(Common.Models.Generated.CompanyNoteType),
typeof(Common.Models.Generated.CompanySystemVersion),
typeof(Common.Models.Generated.CompanyUser),
typeof(Common.Models.Generated.CompanyUserRole),
typeof(Common.Models.Generated.Component),
typeof(Common.Models.Generated.ContactInfo),
typeof(Common.Models.Generated.ContactInfoType),
typeof(Common.Models.Generated.Contract),
typeof(Common.Models.Generated.ContractAttachment),
typeof(Common.Models.Generated.ContractStatus),
typeof(Common.Models.Generated.ContractType),
typeof(Common.Models.Generated.Craft),
typeof(Common.Models.Generated.CreatedOrigin),
typeof(Common.Models.Generated.Customer),
typeof(Common.Models.Generated.CustomerAttachment),
typeof(Common.Models.Generated.CustomerContact),
typeof(Common.Models.Generated.CustomerContactAttachment),
typeof(Common.Models.Generated.CustomerType),
typeof(Common.Models.Generated.DefaultEquipmentMeter),
typeof(Common.Models.Generated.Details),
typeof(Common.Models.Generated.Device),
typeof(Common.Models.Generated.DeviceSession),
typeof(Common.Models.Generated.Division),
typeof(Common.Models.Generated.DocumentType),
typeof(Common.Models.Generated.Employee),
typeof(Common.Models.Generated.EmployeeRegion),
typeof(Common.Models.Generated.EMRR),
typeof(Common.Models.Generated.Equipment),
typeof(Common.Models.Generated.EquipmentAttachment),
typeof(Common.Models.Generated.EquipmentClass),
typeof(Common.Models.Generated.EquipmentContract),
typeof(Common.Models.Generated.EquipmentMeter),
typeof(Common.Models.Generated.EquipmentMeterLocationReading),
typeof(Common.Models.Generated.EquipmentMeterReading),
typeof(Common.Models.Generated.EquipmentPMLine),
typeof(Common.Models.Generated.EquipmentPricing),
typeof(Common.Models.Generated.EquipmentStatus),
typeof(Common.Models.Generated.Executing),
typeof(Common.Models.Generated.Explore),
typeof(Common.Models.Generated.FieldVisibilitySettings),
typeof(Common.Models.Generated.GeolocationSource),
typeof(Common.Models.Generated.Inspection),
typeof(Common.Models.Generated.InspectionPage),
typeof(Common.Models.Generated.InspectionPageResult),
typeof(Common.Models.Generated.InspectionQuestion),
typeof(Common.Models.Generated.InspectionQuestionChoice),
typeof(Common.Models.Generated.InspectionQuestionChoiceList),
typeof(Common.Models.Generated.InspectionQuestionChoiceResult),
typeof(Common.Models.Generated.InspectionQuestionResult),
typeof(Common.Models.Generated.InspectionResult),
typeof(Common.Models.Generated.InspectionSection),
typeof(Common.Models.Generated.InspectionSectionResult),
typeof(Common.Models.Generated.Inventory),
typeof(Common.Models.Generated.InventoryAttachment),
typeof(Common.Models.Generated.InventoryCostBasis),
typeof(Common.Models.Generated.InventoryWarehouse),
typeof(Common.Models.Generated.JCCostType),
typeof(Common.Models.Generated.Job),
typeof(Common.Models.Generated.JobPhase),
typeof(Common.Models.Generated.JobPhaseJCCostType),
typeof(Common.Models.Generated.LaborClass),
typeof(Common.Models.Generated.LaborCode),
typeof(Common.Models.Generated.LaborType),
typeof(Common.Models.Generated.LocalizedLanguage),
typeof(Common.Models.Generated.MeterType),
typeof(Common.Models.Generated.Modifier),
typeof(Common.Models.Generated.NoteType),
typeof(Common.Models.Generated.Options),
typeof(Common.Models.Generated.Order),
typeof(Common.Models.Generated.OrderAttachment),
typeof(Common.Models.Generated.OrderLine),
typeof(Common.Models.Generated.OrderLineAppointment),
typeof(Common.Models.Generated.OrderLineAttachment),
typeof(Common.Models.Generated.OrderLineStatus),
typeof(Common.Models.Generated.OrderLineStatusProgression),
typeof(Common.Models.Generated.OrderLocation),
typeof(Common.Models.Generated.OrderNote),
typeof(Common.Models.Generated.OrderSegment),
typeof(Common.Models.Generated.OrderSegmentAppointment),
typeof(Common.Models.Generated.OrderSegmentAttachment),
typeof(Common.Models.Generated.OrderSegmentStatus),
typeof(Common.Models.Generated.OrderSegmentStatusProgression),
typeof(Common.Models.Generated.OrderSegmentTask),
typeof(Common.Models.Generated.OrderStatus),
typeof(Common.Models.Generated.OrderTaxCode),
typeof(Common.Models.Generated.OrderTemplateNote),
typeof(Common.Models.Generated.OrderTemplateSegmentTask),
typeof(Common.Models.Generated.PartCausingFailure),
typeof(Common.Models.Generated.Payment),
typeof(Common.Models.Generated.PaymentLine),
typeof(Common.Models.Generated.PaymentMethod),
typeof(Common.Models.Generated.PaymentStatus),
typeof(Common.Models.Generated.PayType),
typeof(Common.Models.Generated.PONumberFormat),
typeof(Common.Models.Generated.ProductCategory),
typeof(Common.Models.Generated.ProductSubProductCategory),
typeof(Common.Models.Generated.PurchaseOrder),
typeof(Common.Models.Generated.PurchaseOrderAttachment),
typeof(Common.Models.Generated.PurchaseOrderItem),
typeof(Common.Models.Generated.PurchaseOrderPayTerms),
typeof(Common.Models.Generated.QuestionType),
typeof(Common.Models.Generated.QuoteAttachment),
typeof(Common.Models.Generated.QuoteLineAttachment),
typeof(Common.Models.Generated.QuoteSegmentAttachment),
typeof(Common.Models.Generated.Reason),
typeof(Common.Models.Generated.Region),
typeof(Common.Models.Generated.RepairItem),
typeof(Common.Models.Generated.Resource),
typeof(Common.Models.Generated.ResourceCategory),
typeof(Common.Models.Generated.RevenueCode),
typeof(Common.Models.Generated.Right),
typeof(Common.Models.Generated.Role),
typeof(Common.Models.Generated.RoleRight),
typeof(Common.Models.Generated.SegmentCallType),
typeof(Common.Models.Generated.SerialNumber),
typeof(Common.Models.Generated.ServiceCenter),
typeof(Common.Models.Generated.ServiceCenterDivision),
typeof(Common.Models.Generated.ServiceLevelAgreement),
typeof(Common.Models.Generated.ServiceTech),
typeof(Common.Models.Generated.Settings),
typeof(Common.Models.Generated.ShipTo),
typeof(Common.Models.Generated.ShipToTaxCode),
typeof(Common.Models.Generated.ShipVia),
typeof(Common.Models.Generated.Signature),
typeof(Common.Models.Generated.Site),
typeof(Common.Models.Generated.SiteAttachment),
typeof(Common.Models.Generated.SiteDetails),
typeof(Common.Models.Generated.SMCostType),
typeof(Common.Models.Generated.Specialty),
typeof(Common.Models.Generated.StatementFrequency),
typeof(Common.Models.Generated.SubProductCategory),
typeof(Common.Models.Generated.SystemUnitOfMeasure),
typeof(Common.Models.Generated.Task),
typeof(Common.Models.Generated.TaskType),
typeof(Common.Models.Generated.TaxCode),
typeof(Common.Models.Generated.TechEventType),
typeof(Common.Models.Generated.TechLocation),
typeof(Common.Models.Generated.TechLocationHistory),
typeof(Common.Models.Generated.Terms),
typeof(Common.Models.Generated.UnitOfMeasure),
typeof(Common.Models.Generated.User),
typeof(Common.Models.Generated.UserDefinedField),
typeof(Common.Models.Generated.UserDefinedList),
typeof(Common.Models.Generated.UserDefinedListValue),
typeof(Common.Models.Generated.UserDefinedType),
typeof(Common.Models.Generated.UserDefinedValueAccessory),
typeof(Common.Models.Generated.UserDefinedValueAction),
typeof(Common.Models.Generated.UserDefinedValueActivity),
typeof(Common.Models.Generated.UserDefinedValueActualTime),
typeof(Common.Models.Generated.UserDefinedValueAppointment),
typeof(Common.Models.Generated.UserDefinedValueCall),
typeof(Common.Models.Generated.UserDefinedValueCallItem),
typeof(Common.Models.Generated.UserDefinedValueCallLine),
typeof(Common.Models.Generated.UserDefinedValueContract),
typeof(Common.Models.Generated.UserDefinedValueContractVisit),
typeof(Common.Models.Generated.UserDefinedValueContractVisitAppointment),
typeof(Common.Models.Generated.UserDefinedValueContractVisitLine),
typeof(Common.Models.Generated.UserDefinedValueContractVisitSegment),
typeof(Common.Models.Generated.UserDefinedValueCustomer),
typeof(Common.Models.Generated.UserDefinedValueCustomerContact),
typeof(Common.Models.Generated.UserDefinedValueEmployee),
typeof(Common.Models.Generated.UserDefinedValueEquipment),
typeof(Common.Models.Generated.UserDefinedValueEquipmentMeter),
typeof(Common.Models.Generated.UserDefinedValueEquipmentMeterReading),
typeof(Common.Models.Generated.UserDefinedValueInspection),
typeof(Common.Models.Generated.UserDefinedValueInventory),
typeof(Common.Models.Generated.UserDefinedValueInventoryWarehouse),
typeof(Common.Models.Generated.UserDefinedValueOrder),
typeof(Common.Models.Generated.UserDefinedValueOrderLine),
typeof(Common.Models.Generated.UserDefinedValueOrderSegment),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplate),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplateAppointment),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplateLine),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplateSegment),
typeof(Common.Models.Generated.UserDefinedValuePartCausingFailure),
typeof(Common.Models.Generated.UserDefinedValueQuote),
typeof(Common.Models.Generated.UserDefinedValueQuoteLine),
typeof(Common.Models.Generated.UserDefinedValueQuoteSegment),
typeof(Common.Models.Generated.UserDefinedValueServiceTech),
typeof(Common.Models.Generated.UserDefinedValueShipTo),
typeof(Common.Models.Generated.UserDefinedValueSite),
typeof(Common.Models.Generated.UserDefinedValueSiteDetails),
typeof(Common.Models.Generated.UserDefinedValueTask),
typeof(Common.Models.Generated.UserDefinedValueWarehouse),
typeof(Common.Models.Generated.Vendor),
typeof(Common.Models.Generated.VistaCompanyInfo),
typeof(Common.Models.Generated.VolumeIndicator),
typeof(Common.Models.Generated.Warehouse),
typeof(Common.Models.Generated.Warranty),
typeof(Common.Models.Generated.WarrantyType),
typeof(Common.Models.Generated.Widget),
typeof(Common.Models.Generated.WidgetType)
}; 
        }

        /// <summary>
        /// The return type is written in full because, inside Common.Models.Generated, the bare
        /// name Task would resolve to the generated entity class Task rather than the awaitable
        /// type. The method only builds the SQL and returns the task from ExecuteAsync without
        /// awaiting it, so the caller has to await the result to learn when the delete has finished
        /// or whether it failed. A null ids sequence throws from Select before any SQL is sent.
        /// </summary>
        public static System.Threading.Tasks.Task RemoveAllButThese(string entityType, IEnumerable<int> ids)
        {
            // The table name is placed between backticks, and each backtick inside it is doubled
            // so the name cannot end the quoted identifier early. For example, entityType "Order"
            // with ids {3, 7} gives DELETE FROM `Order` WHERE Id > 0 AND Id NOT IN (3,7), and a
            // name a`b becomes `a``b`. The Id > 0 condition means rows whose Id is zero or
            // negative are kept whatever the list holds.
            var q = string.Format("DELETE FROM `{0}` WHERE Id > 0 AND Id NOT IN ({1})",
                entityType?.Replace("`", "``"),
                string.Join(",", ids.Select(x => x.ToString()))
            );

            // CDB comes from the static import of Common.Database.DM. The statement text is passed
            // to it as one finished string, with no separate parameters.
            return CDB.ExecuteAsync(q);
        }

        /// <summary>
        /// Builds a new List on every call, so callers may add or remove entries without changing
        /// the result of later calls. This list is written out separately from GetTypes, so editing
        /// one of the two lists does not change the other.
        /// </summary>
        public static IEnumerable<Type> GetCodeTypesForTableCreation()
        {
            // The types appear in alphabetical order by class name. Code that creates tables from
            // this list receives them in this order.
            return new List<Type>() {
typeof(Common.Models.Generated.ActualTime),
typeof(Common.Models.Generated.Appointment),
typeof(Common.Models.Generated.AppointmentAttachment),
typeof(Common.Models.Generated.AppointmentStatus),
typeof(Common.Models.Generated.AppointmentStatusProgression),
typeof(Common.Models.Generated.AppointmentSurveyResult),
typeof(Common.Models.Generated.AppointmentTravelLog),
typeof(Common.Models.Generated.AssetCostType),
typeof(Common.Models.Generated.Attachment),
typeof(Common.Models.Generated.Call),
typeof(Common.Models.Generated.CallAttachment),
typeof(Common.Models.Generated.CallItemAttachment),
typeof(Common.Models.Generated.CallLine),
typeof(Common.Models.Generated.CallNote),
typeof(Common.Models.Generated.CallPriority),
typeof(Common.Models.Generated.CallResolution),
typeof(Common.Models.Generated.CallType),
typeof(Common.Models.Generated.CaseSensitivity),
typeof(Common.Models.Generated.CellButton),
typeof(Common.Models.Generated.CellButtonActionCondition),
typeof(Common.Models.Generated.CellButtonActionType),
typeof(Common.Models.Generated.Code),
typeof(Common.Models.Generated.CommunicationType),
typeof(Common.Models.Generated.Company),
typeof(Common.Models.Generated.CompanyGroup),
typeof(Common.Models.Generated.CompanyNote),
typeof(Common.Models.Generated.CompanyNoteType),
typeof(Common.Models.Generated.CompanySystemVersion),
typeof(Common.Models.Generated.CompanyUser),
typeof(Common.Models.Generated.CompanyUserRole),
typeof(Common.Models.Generated.Component),
typeof(Common.Models.Generated.ContactInfo),
typeof(Common.Models.Generated.ContactInfoType),
typeof(Common.Models.Generated.Contract),
typeof(Common.Models.Generated.ContractAttachment),
typeof(Common.Models.Generated.ContractStatus),
typeof(Common.Models.Generated.ContractType),
typeof(Common.Models.Generated.Craft),
typeof(Common.Models.Generated.CreatedOrigin),
typeof(Common.Models.Generated.Customer),
typeof(Common.Models.Generated.CustomerAttachment),
typeof(Common.Models.Generated.CustomerContact),
typeof(Common.Models.Generated.CustomerContactAttachment),
typeof(Common.Models.Generated.CustomerType),
typeof(Common.Models.Generated.DefaultEquipmentMeter),
typeof(Common.Models.Generated.Details),
typeof(Common.Models.Generated.Device),
typeof(Common.Models.Generated.DeviceSession),
typeof(Common.Models.Generated.Division),
typeof(Common.Models.Generated.DocumentType),
typeof(Common.Models.Generated.Employee),
typeof(Common.Models.Generated.EmployeeRegion),
typeof(Common.Models.Generated.EMRR),
typeof(Common.Models.Generated.Equipment),
typeof(Common.Models.Generated.EquipmentAttachment),
typeof(Common.Models.Generated.EquipmentClass),
typeof(Common.Models.Generated.EquipmentContract),
typeof(Common.Models.Generated.EquipmentMeter),
typeof(Common.Models.Generated.EquipmentMeterLocationReading),
typeof(Common.Models.Generated.EquipmentMeterReading),
typeof(Common.Models.Generated.EquipmentPMLine),
typeof(Common.Models.Generated.EquipmentPricing),
typeof(Common.Models.Generated.EquipmentStatus),
typeof(Common.Models.Generated.Executing),
typeof(Common.Models.Generated.Explore),
typeof(Common.Models.Generated.FieldVisibilitySettings),
typeof(Common.Models.Generated.GeolocationSource),
typeof(Common.Models.Generated.Inspection),
typeof(Common.Models.Generated.InspectionPage),
typeof(Common.Models.Generated.InspectionPageResult),
typeof(Common.Models.Generated.InspectionQuestion),
typeof(Common.Models.Generated.InspectionQuestionChoice),
typeof(Common.Models.Generated.InspectionQuestionChoiceList),
typeof(Common.Models.Generated.InspectionQuestionChoiceResult),
typeof(Common.Models.Generated.InspectionQuestionResult),
typeof(Common.Models.Generated.InspectionResult),
typeof(Common.Models.Generated.InspectionSection),
typeof(Common.Models.Generated.InspectionSectionResult),
typeof(Common.Models.Generated.Inventory),
typeof(Common.Models.Generated.InventoryAttachment),
typeof(Common.Models.Generated.InventoryCostBasis),
typeof(Common.Models.Generated.InventoryWarehouse),
typeof(Common.Models.Generated.JCCostType),
typeof(Common.Models.Generated.Job),
typeof(Common.Models.Generated.JobPhase),
typeof(Common.Models.Generated.JobPhaseJCCostType),
typeof(Common.Models.Generated.LaborClass),
typeof(Common.Models.Generated.LaborCode),
typeof(Common.Models.Generated.LaborType),
typeof(Common.Models.Generated.LocalizedLanguage),
typeof(Common.Models.Generated.MeterType),
typeof(Common.Models.Generated.Modifier),
typeof(Common.Models.Generated.NoteType),
typeof(Common.Models.Generated.Options),
typeof(Common.Models.Generated.Order),
typeof(Common.Models.Generated.OrderAttachment),
typeof(Common.Models.Generated.OrderLine),
typeof(Common.Models.Generated.OrderLineAppointment),
typeof(Common.Models.Generated.OrderLineAttachment),
typeof(Common.Models.Generated.OrderLineStatus),
typeof(Common.Models.Generated.OrderLineStatusProgression),
typeof(Common.Models.Generated.OrderLocation),
typeof(Common.Models.Generated.OrderNote),
typeof(Common.Models.Generated.OrderSegment),
typeof(Common.Models.Generated.OrderSegmentAppointment),
typeof(Common.Models.Generated.OrderSegmentAttachment),
typeof(Common.Models.Generated.OrderSegmentStatus),
typeof(Common.Models.Generated.OrderSegmentStatusProgression),
typeof(Common.Models.Generated.OrderSegmentTask),
typeof(Common.Models.Generated.OrderStatus),
typeof(Common.Models.Generated.OrderTaxCode),
typeof(Common.Models.Generated.OrderTemplateNote),
typeof(Common.Models.Generated.OrderTemplateSegmentTask),
typeof(Common.Models.Generated.PartCausingFailure),
typeof(Common.Models.Generated.Payment),
typeof(Common.Models.Generated.PaymentLine),
typeof(Common.Models.Generated.PaymentMethod),
typeof(Common.Models.Generated.PaymentStatus),
typeof(Common.Models.Generated.PayType),
typeof(Common.Models.Generated.PONumberFormat),
typeof(Common.Models.Generated.ProductCategory),
typeof(Common.Models.Generated.ProductSubProductCategory),
typeof(Common.Models.Generated.PurchaseOrder),
typeof(Common.Models.Generated.PurchaseOrderAttachment),
typeof(Common.Models.Generated.PurchaseOrderItem),
typeof(Common.Models.Generated.PurchaseOrderPayTerms),
typeof(Common.Models.Generated.QuestionType),
typeof(Common.Models.Generated.QuoteAttachment),
typeof(Common.Models.Generated.QuoteLineAttachment),
typeof(Common.Models.Generated.QuoteSegmentAttachment),
typeof(Common.Models.Generated.Reason),
typeof(Common.Models.Generated.Region),
typeof(Common.Models.Generated.RepairItem),
typeof(Common.Models.Generated.Resource),
typeof(Common.Models.Generated.ResourceCategory),
typeof(Common.Models.Generated.RevenueCode),
typeof(Common.Models.Generated.Right),
typeof(Common.Models.Generated.Role),
typeof(Common.Models.Generated.RoleRight),
typeof(Common.Models.Generated.SegmentCallType),
typeof(Common.Models.Generated.SerialNumber),
typeof(Common.Models.Generated.ServiceCenter),
typeof(Common.Models.Generated.ServiceCenterDivision),
typeof(Common.Models.Generated.ServiceLevelAgreement),
typeof(Common.Models.Generated.ServiceTech),
typeof(Common.Models.Generated.Settings),
typeof(Common.Models.Generated.ShipTo),
typeof(Common.Models.Generated.ShipToTaxCode),
typeof(Common.Models.Generated.ShipVia),
typeof(Common.Models.Generated.Signature),
typeof(Common.Models.Generated.Site),
typeof(Common.Models.Generated.SiteAttachment),
typeof(Common.Models.Generated.SiteDetails),
typeof(Common.Models.Generated.SMCostType),
typeof(Common.Models.Generated.Specialty),
typeof(Common.Models.Generated.StatementFrequency),
typeof(Common.Models.Generated.SubProductCategory),
typeof(Common.Models.Generated.SystemUnitOfMeasure),
typeof(Common.Models.Generated.Task),
typeof(Common.Models.Generated.TaskType),
typeof(Common.Models.Generated.TaxCode),
typeof(Common.Models.Generated.TechEventType),
typeof(Common.Models.Generated.TechLocation),
typeof(Common.Models.Generated.TechLocationHistory),
typeof(Common.Models.Generated.Terms),
typeof(Common.Models.Generated.UnitOfMeasure),
typeof(Common.Models.Generated.User),
typeof(Common.Models.Generated.UserDefinedField),
typeof(Common.Models.Generated.UserDefinedList),
typeof(Common.Models.Generated.UserDefinedListValue),
typeof(Common.Models.Generated.UserDefinedType),
typeof(Common.Models.Generated.UserDefinedValueAccessory),
typeof(Common.Models.Generated.UserDefinedValueAction),
typeof(Common.Models.Generated.UserDefinedValueActivity),
typeof(Common.Models.Generated.UserDefinedValueActualTime),
typeof(Common.Models.Generated.UserDefinedValueAppointment),
typeof(Common.Models.Generated.UserDefinedValueCall),
typeof(Common.Models.Generated.UserDefinedValueCallItem),
typeof(Common.Models.Generated.UserDefinedValueCallLine),
typeof(Common.Models.Generated.UserDefinedValueContract),
typeof(Common.Models.Generated.UserDefinedValueContractVisit),
typeof(Common.Models.Generated.UserDefinedValueContractVisitAppointment),
typeof(Common.Models.Generated.UserDefinedValueContractVisitLine),
typeof(Common.Models.Generated.UserDefinedValueContractVisitSegment),
typeof(Common.Models.Generated.UserDefinedValueCustomer),
typeof(Common.Models.Generated.UserDefinedValueCustomerContact),
typeof(Common.Models.Generated.UserDefinedValueEmployee),
typeof(Common.Models.Generated.UserDefinedValueEquipment),
typeof(Common.Models.Generated.UserDefinedValueEquipmentMeter),
typeof(Common.Models.Generated.UserDefinedValueEquipmentMeterReading),
typeof(Common.Models.Generated.UserDefinedValueInspection),
typeof(Common.Models.Generated.UserDefinedValueInventory),
typeof(Common.Models.Generated.UserDefinedValueInventoryWarehouse),
typeof(Common.Models.Generated.UserDefinedValueOrder),
typeof(Common.Models.Generated.UserDefinedValueOrderLine),
typeof(Common.Models.Generated.UserDefinedValueOrderSegment),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplate),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplateAppointment),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplateLine),
typeof(Common.Models.Generated.UserDefinedValueOrderTemplateSegment),
typeof(Common.Models.Generated.UserDefinedValuePartCausingFailure),
typeof(Common.Models.Generated.UserDefinedValueQuote),
typeof(Common.Models.Generated.UserDefinedValueQuoteLine),
typeof(Common.Models.Generated.UserDefinedValueQuoteSegment),
typeof(Common.Models.Generated.UserDefinedValueServiceTech),
typeof(Common.Models.Generated.UserDefinedValueShipTo),
typeof(Common.Models.Generated.UserDefinedValueSite),
typeof(Common.Models.Generated.UserDefinedValueSiteDetails),
typeof(Common.Models.Generated.UserDefinedValueTask),
typeof(Common.Models.Generated.UserDefinedValueWarehouse),
typeof(Common.Models.Generated.Vendor),
typeof(Common.Models.Generated.VistaCompanyInfo),
typeof(Common.Models.Generated.VolumeIndicator),
typeof(Common.Models.Generated.Warehouse),
typeof(Common.Models.Generated.Warranty),
typeof(Common.Models.Generated.WarrantyType),
typeof(Common.Models.Generated.Widget),
typeof(Common.Models.Generated.WidgetType)
}; 
        }

        /// <summary>
        /// Holds the type dictionary once it has been loaded. It stays null until GetTypeDictionary
        /// is first read, and after that the same instance is handed to every caller, so a change
        /// made through one caller is seen by all of them.
        /// </summary>
        private static Dictionary<string, List<string>> _dict;
        /// <summary>
        /// Each key is a value-type name and each value lists the "Entity.Field" strings of that
        /// type, which is the layout GetValueType expects when it searches the lists.
        /// </summary>
        public static Dictionary<string, List<string>> GetTypeDictionary
        {
            // The dictionary is loaded lazily, so the cost of reading and deserializing the
            // embedded resource is paid on the first read and not when the class is loaded.
            get
            {
                // The null check is the only guard on loading. If deserialization ever produces
                // null, the next read tries the load again.
                if (_dict == null)
                {
                    // Appointment is used only as a fixed type from this assembly, so the lookup
                    // finds the assembly that holds the embedded resource. Any type compiled into
                    // the same assembly would locate it equally well.
                    var assembly = typeof(Common.Models.Generated.Appointment).GetTypeInfo().Assembly;
                    // The manifest resource name must match exactly, including namespace and case.
                    // If the resource is renamed or moved, this call finds nothing.
                    var stream = assembly.GetManifestResourceStream("Common.Models.Generated.SerializedTypeDictionary.txt");
                    // Deserialization goes through the serializer held by the RENTADEXService
                    // singleton, so that service instance must be usable before this property is
                    // first read.
                    _dict = WebService.RENTADEXService.Instance.Serializer.GetObjectFromStream<Dictionary<string, List<string>>>(stream);
                }

                // Later reads skip straight to this line and return the cached dictionary without
                // opening the resource again.
                return _dict;
            }
        }

        /// <summary>
        /// Finds the value type of one field by searching every key's list for the exact,
        /// case-sensitive string et + "." + ef. For example, et "Order" and ef "Id" look for
        /// "Order.Id". The result is meant to be passed as the type argument of GetJValue.
        /// </summary>
        public static string GetValueType(string et, string ef)
        {
            // Reading the property here triggers the one-time load if no earlier caller has done
            // so.
            var d = GetTypeDictionary;

            // This is a linear scan over every entry and every list, with no index. The first key
            // whose list contains the pair wins. Dictionary enumeration order is not defined, so
            // if a pair were listed under two keys, which key is returned would not be fixed.
            foreach (var kvp in d)
                if (kvp.Value.Contains(et + "." + ef))
                    return kvp.Key;

            // The fallback is lowercase "string". GetJValue's labels are uppercase, so this value
            // matches none of them and reaches its default branch, which treats the text as a
            // string anyway.
            return "string";
        }

        /// <summary>
        /// Converts text into a JValue of the kind named by type. Text that is empty, or that fails
        /// to parse as the requested kind, yields a JValue holding null instead of throwing, so
        /// callers get a null value rather than an error for bad input.
        /// </summary>
        public static JValue GetJValue(string type, string val)
        {
            // Blank or whitespace-only text counts as no value for every type, so "   " gives null
            // even when type is STRING.
            if (string.IsNullOrWhiteSpace(val))
                return new JValue((string)null);

            // Labels are matched case-sensitively, so "int" in lowercase does not match INT. It
            // falls to default and comes back as the string "int"-typed text unchanged, for
            // example val "5" gives the string "5" and not the number 5.
            switch (type)
            {
                // default shares the STRING branch, so any unknown type name, including a null
                // type string, returns the raw text as a string value.
                default:
                // The text is wrapped unchanged, with no trimming, so leading or trailing spaces
                // around non-blank text are kept.
                case "STRING":
                    return new JValue(val);

                // All three date and time kinds parse the same way into a full DateTime. TIME text
                // such as "14:30" gets today's date attached by DateTime.TryParse, and DATE text
                // gets midnight as its time.
                case "DATE":
                case "TIME":
                case "DATETIME":
                    // The starting value is overwritten by TryParse in every case and is never
                    // returned, because a failed parse returns null first.
                    var dtime = DateTime.MinValue;
                    // TryParse uses the current culture, so text like "03/04/2024" can read as
                    // March 4 or April 3 depending on the machine's settings.
                    if (!DateTime.TryParse(val, out dtime))
                        return new JValue((string)null);

                    // The JValue carries a DateTime, so how it is written out later depends on the
                    // JSON serializer's date settings and not on the original text.
                    return new JValue(dtime);

                // ENUM values are handled like INT, so an enum field must arrive as its numeric
                // value. For example "2" gives 2, while an enum member name such as "Open" fails
                // to parse and gives null.
                case "ENUM":
                case "INT":
                    // As with the date branch, this start value is always replaced by TryParse and
                    // never reaches the result.
                    var ival = int.MinValue;
                    // Text outside the Int32 range, such as "3000000000", and decimal text such as
                    // "12.5" both fail here and produce null rather than a clipped or rounded
                    // number.
                    if (!int.TryParse(val, out ival))
                        return new JValue((string)null);

                    return new JValue(ival);

                // DECIMAL shares the double path, so the value is held as a binary double. For
                // example "0.1" becomes the nearest double, and long decimal digits beyond double
                // precision are not kept exactly.
                case "FLOAT":
                case "DECIMAL":
                    // The starting value has no effect, because TryParse always assigns the out
                    // variable.
                    var dval = double.MinValue;
                    // Parsing follows the current culture's decimal separator, so "1,5" may parse
                    // as 1.5 on one machine and fail or read differently on another.
                    if (!double.TryParse(val, out dval))
                        return new JValue((string)null);

                    // The value is stored as a double. For example "1.10" becomes 1.1, so trailing
                    // zeros in the input are not preserved in the JSON value.
                    return new JValue(dval);

            }
        }
    }
}
