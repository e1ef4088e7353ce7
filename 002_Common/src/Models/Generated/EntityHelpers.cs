namespace Common.Models.Generated
{
    using Common.Database.DM;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    /// <summary>
    /// Static helpers shared by the local database layer. They list the stored model types, prune
    /// rows by Id, map entity fields to value types and build typed JSON values from text.
    /// </summary>
    public class EntityHelpers
    {
        /// <summary>
        /// Always false. Any branch guarded by this flag is dead code in this build.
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
        /// Returns a new array on every call, so callers may change it freely. This list and the
        /// one in GetCodeTypesForTableCreation currently hold the same types in the same order. A
        /// new model type must be added to each list it should appear in.
        /// </summary>
        public static Type[] GetTypes()
        {
            return new Type[] {
typeof(Common.Models.ActualTime),
typeof(Common.Models.Appointment),
typeof(Common.Models.AppointmentAttachment),
typeof(Common.Models.AppointmentStatus),
typeof(Common.Models.AppointmentStatusProgression),
typeof(Common.Models.AppointmentSurveyResult),
typeof(Common.Models.AppointmentTravelLog),
typeof(Common.Models.AssetCostType),
typeof(Common.Models.Attachment),
typeof(Common.Models.Call),
typeof(Common.Models.CallAttachment),
typeof(Common.Models.CallItemAttachment),
typeof(Common.Models.CallLine),
typeof(Common.Models.CallNote),
typeof(Common.Models.CallPriority),
typeof(Common.Models.CallResolution),
typeof(Common.Models.CallType),
typeof(Common.Models.CaseSensitivity),
typeof(Common.Models.CellButton),
typeof(Common.Models.CellButtonActionCondition),
typeof(Common.Models.CellButtonActionType),
typeof(Common.Models.Code),
typeof(Common.Models.CommunicationType),
typeof(Common.Models.Company),
typeof(Common.Models.CompanyGroup),
typeof(Common.Models.CompanyNote),
typeof(Common.Models.CompanyNoteType),
typeof(Common.Models.CompanySystemVersion),
typeof(Common.Models.CompanyUser),
typeof(Common.Models.CompanyUserRole),
typeof(Common.Models.Component),
typeof(Common.Models.ContactInfo),
typeof(Common.Models.ContactInfoType),
typeof(Common.Models.Contract),
typeof(Common.Models.ContractAttachment),
typeof(Common.Models.ContractStatus),
typeof(Common.Models.ContractType),
typeof(Common.Models.Craft),
typeof(Common.Models.CreatedOrigin),
typeof(Common.Models.Customer),
typeof(Common.Models.CustomerAttachment),
typeof(Common.Models.CustomerContact),
typeof(Common.Models.CustomerContactAttachment),
typeof(Common.Models.CustomerType),
typeof(Common.Models.DefaultEquipmentMeter),
typeof(Common.Models.Details),
typeof(Common.Models.Device),
typeof(Common.Models.DeviceSession),
typeof(Common.Models.Division),
typeof(Common.Models.DocumentType),
typeof(Common.Models.Employee),
typeof(Common.Models.EmployeeRegion),
typeof(Common.Models.EMRR),
typeof(Common.Models.Equipment),
typeof(Common.Models.EquipmentAttachment),
typeof(Common.Models.EquipmentClass),
typeof(Common.Models.EquipmentContract),
typeof(Common.Models.EquipmentMeter),
typeof(Common.Models.EquipmentMeterLocationReading),
typeof(Common.Models.EquipmentMeterReading),
typeof(Common.Models.EquipmentPMLine),
typeof(Common.Models.EquipmentPricing),
typeof(Common.Models.EquipmentStatus),
typeof(Common.Models.Executing),
typeof(Common.Models.Explore),
typeof(Common.Models.FieldVisibilitySettings),
typeof(Common.Models.GeolocationSource),
typeof(Common.Models.Inspection),
typeof(Common.Models.InspectionPage),
typeof(Common.Models.InspectionPageResult),
typeof(Common.Models.InspectionQuestion),
typeof(Common.Models.InspectionQuestionChoice),
typeof(Common.Models.InspectionQuestionChoiceList),
typeof(Common.Models.InspectionQuestionChoiceResult),
typeof(Common.Models.InspectionQuestionResult),
typeof(Common.Models.InspectionResult),
typeof(Common.Models.InspectionSection),
typeof(Common.Models.InspectionSectionResult),
typeof(Common.Models.Inventory),
typeof(Common.Models.InventoryAttachment),
typeof(Common.Models.InventoryCostBasis),
typeof(Common.Models.InventoryWarehouse),
typeof(Common.Models.JCCostType),
typeof(Common.Models.Job),
typeof(Common.Models.JobPhase),
typeof(Common.Models.JobPhaseJCCostType),
typeof(Common.Models.LaborClass),
typeof(Common.Models.LaborCode),
typeof(Common.Models.LaborType),
typeof(Common.Models.LocalizedLanguage),
typeof(Common.Models.MeterType),
typeof(Common.Models.Modifier),
typeof(Common.Models.NoteType),
typeof(Common.Models.Options),
typeof(Common.Models.Order),
typeof(Common.Models.OrderAttachment),
typeof(Common.Models.OrderLine),
typeof(Common.Models.OrderLineAppointment),
typeof(Common.Models.OrderLineAttachment),
typeof(Common.Models.OrderLineStatus),
typeof(Common.Models.OrderLineStatusProgression),
typeof(Common.Models.OrderLocation),
typeof(Common.Models.OrderNote),
typeof(Common.Models.OrderSegment),
typeof(Common.Models.OrderSegmentAppointment),
typeof(Common.Models.OrderSegmentAttachment),
typeof(Common.Models.OrderSegmentStatus),
typeof(Common.Models.OrderSegmentStatusProgression),
typeof(Common.Models.OrderSegmentTask),
typeof(Common.Models.OrderStatus),
typeof(Common.Models.OrderTaxCode),
typeof(Common.Models.OrderTemplateNote),
typeof(Common.Models.OrderTemplateSegmentTask),
typeof(Common.Models.PartCausingFailure),
typeof(Common.Models.Payment),
typeof(Common.Models.PaymentLine),
typeof(Common.Models.PaymentMethod),
typeof(Common.Models.PaymentStatus),
typeof(Common.Models.PayType),
typeof(Common.Models.PONumberFormat),
typeof(Common.Models.ProductCategory),
typeof(Common.Models.ProductSubProductCategory),
typeof(Common.Models.PurchaseOrder),
typeof(Common.Models.PurchaseOrderAttachment),
typeof(Common.Models.PurchaseOrderItem),
typeof(Common.Models.PurchaseOrderPayTerms),
typeof(Common.Models.QuestionType),
typeof(Common.Models.QuoteAttachment),
typeof(Common.Models.QuoteLineAttachment),
typeof(Common.Models.QuoteSegmentAttachment),
typeof(Common.Models.Reason),
typeof(Common.Models.Region),
typeof(Common.Models.RepairItem),
typeof(Common.Models.Resource),
typeof(Common.Models.ResourceCategory),
typeof(Common.Models.RevenueCode),
typeof(Common.Models.Right),
typeof(Common.Models.Role),
typeof(Common.Models.RoleRight),
typeof(Common.Models.SegmentCallType),
typeof(Common.Models.SerialNumber),
typeof(Common.Models.ServiceCenter),
typeof(Common.Models.ServiceCenterDivision),
typeof(Common.Models.ServiceLevelAgreement),
typeof(Common.Models.ServiceTech),
typeof(Common.Models.Settings),
typeof(Common.Models.ShipTo),
typeof(Common.Models.ShipToTaxCode),
typeof(Common.Models.ShipVia),
typeof(Common.Models.Signature),
typeof(Common.Models.Site),
typeof(Common.Models.SiteAttachment),
typeof(Common.Models.SiteDetails),
typeof(Common.Models.SMCostType),
typeof(Common.Models.Specialty),
typeof(Common.Models.StatementFrequency),
typeof(Common.Models.SubProductCategory),
typeof(Common.Models.SystemUnitOfMeasure),
typeof(Common.Models.Task),
typeof(Common.Models.TaskType),
typeof(Common.Models.TaxCode),
typeof(Common.Models.TechEventType),
typeof(Common.Models.TechLocation),
typeof(Common.Models.TechLocationHistory),
typeof(Common.Models.Terms),
typeof(Common.Models.UnitOfMeasure),
typeof(Common.Models.User),
typeof(Common.Models.UserDefinedField),
typeof(Common.Models.UserDefinedList),
typeof(Common.Models.UserDefinedListValue),
typeof(Common.Models.UserDefinedType),
typeof(Common.Models.UserDefinedValueAccessory),
typeof(Common.Models.UserDefinedValueAction),
typeof(Common.Models.UserDefinedValueActivity),
typeof(Common.Models.UserDefinedValueActualTime),
typeof(Common.Models.UserDefinedValueAppointment),
typeof(Common.Models.UserDefinedValueCall),
typeof(Common.Models.UserDefinedValueCallItem),
typeof(Common.Models.UserDefinedValueCallLine),
typeof(Common.Models.UserDefinedValueContract),
typeof(Common.Models.UserDefinedValueContractVisit),
typeof(Common.Models.UserDefinedValueContractVisitAppointment),
typeof(Common.Models.UserDefinedValueContractVisitLine),
typeof(Common.Models.UserDefinedValueContractVisitSegment),
typeof(Common.Models.UserDefinedValueCustomer),
typeof(Common.Models.UserDefinedValueCustomerContact),
typeof(Common.Models.UserDefinedValueEmployee),
typeof(Common.Models.UserDefinedValueEquipment),
typeof(Common.Models.UserDefinedValueEquipmentMeter),
typeof(Common.Models.UserDefinedValueEquipmentMeterReading),
typeof(Common.Models.UserDefinedValueInspection),
typeof(Common.Models.UserDefinedValueInventory),
typeof(Common.Models.UserDefinedValueInventoryWarehouse),
typeof(Common.Models.UserDefinedValueOrder),
typeof(Common.Models.UserDefinedValueOrderLine),
typeof(Common.Models.UserDefinedValueOrderSegment),
typeof(Common.Models.UserDefinedValueOrderTemplate),
typeof(Common.Models.UserDefinedValueOrderTemplateAppointment),
typeof(Common.Models.UserDefinedValueOrderTemplateLine),
typeof(Common.Models.UserDefinedValueOrderTemplateSegment),
typeof(Common.Models.UserDefinedValuePartCausingFailure),
typeof(Common.Models.UserDefinedValueQuote),
typeof(Common.Models.UserDefinedValueQuoteLine),
typeof(Common.Models.UserDefinedValueQuoteSegment),
typeof(Common.Models.UserDefinedValueServiceTech),
typeof(Common.Models.UserDefinedValueShipTo),
typeof(Common.Models.UserDefinedValueSite),
typeof(Common.Models.UserDefinedValueSiteDetails),
typeof(Common.Models.UserDefinedValueTask),
typeof(Common.Models.UserDefinedValueWarehouse),
typeof(Common.Models.Vendor),
typeof(Common.Models.VistaCompanyInfo),
typeof(Common.Models.VolumeIndicator),
typeof(Common.Models.Warehouse),
typeof(Common.Models.Warranty),
typeof(Common.Models.WarrantyType),
typeof(Common.Models.Widget),
typeof(Common.Models.WidgetType)
}; 
        }

        /// <summary>
        /// Deletes every row of the table named entityType whose Id is positive and not in ids.
        /// Rows with an Id of zero or below are never touched. Example: with ids {3, 7}, the
        /// statement ends in "WHERE Id &gt; 0 AND Id NOT IN (3,7)", so rows 1, 2 and 5 go and rows
        /// 3, 7 and -4 stay. ids must not be null, because Select throws before any SQL is built.
        /// </summary>
        public static Task RemoveAllButThese(string entityType, IEnumerable<int> ids)
        {
            // Backticks in the table name are doubled so the name cannot close its quotes early,
            // e.g. a`b becomes `a``b`. The ids are ints, so joining them needs no quoting. An
            // empty ids gives "NOT IN ()", which SQLite accepts as always true, so every row with
            // a positive Id is deleted.
            var q = string.Format("DELETE FROM `{0}` WHERE Id > 0 AND Id NOT IN ({1})",
                entityType?.Replace("`", "``"),
                string.Join(",", ids.Select(x => x.ToString()))
            );

            // The returned task is not awaited here. The caller observes completion and any SQL
            // error.
            return CDB.ExecuteAsync(q);
        }

        /// <summary>
        /// Types whose tables are created. Each call returns a fresh list.
        /// </summary>
        public static IEnumerable<Type> GetCodeTypesForTableCreation()
        {
            return new List<Type>() {
typeof(Common.Models.ActualTime),
typeof(Common.Models.Appointment),
typeof(Common.Models.AppointmentAttachment),
typeof(Common.Models.AppointmentStatus),
typeof(Common.Models.AppointmentStatusProgression),
typeof(Common.Models.AppointmentSurveyResult),
typeof(Common.Models.AppointmentTravelLog),
typeof(Common.Models.AssetCostType),
typeof(Common.Models.Attachment),
typeof(Common.Models.Call),
typeof(Common.Models.CallAttachment),
typeof(Common.Models.CallItemAttachment),
typeof(Common.Models.CallLine),
typeof(Common.Models.CallNote),
typeof(Common.Models.CallPriority),
typeof(Common.Models.CallResolution),
typeof(Common.Models.CallType),
typeof(Common.Models.CaseSensitivity),
typeof(Common.Models.CellButton),
typeof(Common.Models.CellButtonActionCondition),
typeof(Common.Models.CellButtonActionType),
typeof(Common.Models.Code),
typeof(Common.Models.CommunicationType),
typeof(Common.Models.Company),
typeof(Common.Models.CompanyGroup),
typeof(Common.Models.CompanyNote),
typeof(Common.Models.CompanyNoteType),
typeof(Common.Models.CompanySystemVersion),
typeof(Common.Models.CompanyUser),
typeof(Common.Models.CompanyUserRole),
typeof(Common.Models.Component),
typeof(Common.Models.ContactInfo),
typeof(Common.Models.ContactInfoType),
typeof(Common.Models.Contract),
typeof(Common.Models.ContractAttachment),
typeof(Common.Models.ContractStatus),
typeof(Common.Models.ContractType),
typeof(Common.Models.Craft),
typeof(Common.Models.CreatedOrigin),
typeof(Common.Models.Customer),
typeof(Common.Models.CustomerAttachment),
typeof(Common.Models.CustomerContact),
typeof(Common.Models.CustomerContactAttachment),
typeof(Common.Models.CustomerType),
typeof(Common.Models.DefaultEquipmentMeter),
typeof(Common.Models.Details),
typeof(Common.Models.Device),
typeof(Common.Models.DeviceSession),
typeof(Common.Models.Division),
typeof(Common.Models.DocumentType),
typeof(Common.Models.Employee),
typeof(Common.Models.EmployeeRegion),
typeof(Common.Models.EMRR),
typeof(Common.Models.Equipment),
typeof(Common.Models.EquipmentAttachment),
typeof(Common.Models.EquipmentClass),
typeof(Common.Models.EquipmentContract),
typeof(Common.Models.EquipmentMeter),
typeof(Common.Models.EquipmentMeterLocationReading),
typeof(Common.Models.EquipmentMeterReading),
typeof(Common.Models.EquipmentPMLine),
typeof(Common.Models.EquipmentPricing),
typeof(Common.Models.EquipmentStatus),
typeof(Common.Models.Executing),
typeof(Common.Models.Explore),
typeof(Common.Models.FieldVisibilitySettings),
typeof(Common.Models.GeolocationSource),
typeof(Common.Models.Inspection),
typeof(Common.Models.InspectionPage),
typeof(Common.Models.InspectionPageResult),
typeof(Common.Models.InspectionQuestion),
typeof(Common.Models.InspectionQuestionChoice),
typeof(Common.Models.InspectionQuestionChoiceList),
typeof(Common.Models.InspectionQuestionChoiceResult),
typeof(Common.Models.InspectionQuestionResult),
typeof(Common.Models.InspectionResult),
typeof(Common.Models.InspectionSection),
typeof(Common.Models.InspectionSectionResult),
typeof(Common.Models.Inventory),
typeof(Common.Models.InventoryAttachment),
typeof(Common.Models.InventoryCostBasis),
typeof(Common.Models.InventoryWarehouse),
typeof(Common.Models.JCCostType),
typeof(Common.Models.Job),
typeof(Common.Models.JobPhase),
typeof(Common.Models.JobPhaseJCCostType),
typeof(Common.Models.LaborClass),
typeof(Common.Models.LaborCode),
typeof(Common.Models.LaborType),
typeof(Common.Models.LocalizedLanguage),
typeof(Common.Models.MeterType),
typeof(Common.Models.Modifier),
typeof(Common.Models.NoteType),
typeof(Common.Models.Options),
typeof(Common.Models.Order),
typeof(Common.Models.OrderAttachment),
typeof(Common.Models.OrderLine),
typeof(Common.Models.OrderLineAppointment),
typeof(Common.Models.OrderLineAttachment),
typeof(Common.Models.OrderLineStatus),
typeof(Common.Models.OrderLineStatusProgression),
typeof(Common.Models.OrderLocation),
typeof(Common.Models.OrderNote),
typeof(Common.Models.OrderSegment),
typeof(Common.Models.OrderSegmentAppointment),
typeof(Common.Models.OrderSegmentAttachment),
typeof(Common.Models.OrderSegmentStatus),
typeof(Common.Models.OrderSegmentStatusProgression),
typeof(Common.Models.OrderSegmentTask),
typeof(Common.Models.OrderStatus),
typeof(Common.Models.OrderTaxCode),
typeof(Common.Models.OrderTemplateNote),
typeof(Common.Models.OrderTemplateSegmentTask),
typeof(Common.Models.PartCausingFailure),
typeof(Common.Models.Payment),
typeof(Common.Models.PaymentLine),
typeof(Common.Models.PaymentMethod),
typeof(Common.Models.PaymentStatus),
typeof(Common.Models.PayType),
typeof(Common.Models.PONumberFormat),
typeof(Common.Models.ProductCategory),
typeof(Common.Models.ProductSubProductCategory),
typeof(Common.Models.PurchaseOrder),
typeof(Common.Models.PurchaseOrderAttachment),
typeof(Common.Models.PurchaseOrderItem),
typeof(Common.Models.PurchaseOrderPayTerms),
typeof(Common.Models.QuestionType),
typeof(Common.Models.QuoteAttachment),
typeof(Common.Models.QuoteLineAttachment),
typeof(Common.Models.QuoteSegmentAttachment),
typeof(Common.Models.Reason),
typeof(Common.Models.Region),
typeof(Common.Models.RepairItem),
typeof(Common.Models.Resource),
typeof(Common.Models.ResourceCategory),
typeof(Common.Models.RevenueCode),
typeof(Common.Models.Right),
typeof(Common.Models.Role),
typeof(Common.Models.RoleRight),
typeof(Common.Models.SegmentCallType),
typeof(Common.Models.SerialNumber),
typeof(Common.Models.ServiceCenter),
typeof(Common.Models.ServiceCenterDivision),
typeof(Common.Models.ServiceLevelAgreement),
typeof(Common.Models.ServiceTech),
typeof(Common.Models.Settings),
typeof(Common.Models.ShipTo),
typeof(Common.Models.ShipToTaxCode),
typeof(Common.Models.ShipVia),
typeof(Common.Models.Signature),
typeof(Common.Models.Site),
typeof(Common.Models.SiteAttachment),
typeof(Common.Models.SiteDetails),
typeof(Common.Models.SMCostType),
typeof(Common.Models.Specialty),
typeof(Common.Models.StatementFrequency),
typeof(Common.Models.SubProductCategory),
typeof(Common.Models.SystemUnitOfMeasure),
typeof(Common.Models.Task),
typeof(Common.Models.TaskType),
typeof(Common.Models.TaxCode),
typeof(Common.Models.TechEventType),
typeof(Common.Models.TechLocation),
typeof(Common.Models.TechLocationHistory),
typeof(Common.Models.Terms),
typeof(Common.Models.UnitOfMeasure),
typeof(Common.Models.User),
typeof(Common.Models.UserDefinedField),
typeof(Common.Models.UserDefinedList),
typeof(Common.Models.UserDefinedListValue),
typeof(Common.Models.UserDefinedType),
typeof(Common.Models.UserDefinedValueAccessory),
typeof(Common.Models.UserDefinedValueAction),
typeof(Common.Models.UserDefinedValueActivity),
typeof(Common.Models.UserDefinedValueActualTime),
typeof(Common.Models.UserDefinedValueAppointment),
typeof(Common.Models.UserDefinedValueCall),
typeof(Common.Models.UserDefinedValueCallItem),
typeof(Common.Models.UserDefinedValueCallLine),
typeof(Common.Models.UserDefinedValueContract),
typeof(Common.Models.UserDefinedValueContractVisit),
typeof(Common.Models.UserDefinedValueContractVisitAppointment),
typeof(Common.Models.UserDefinedValueContractVisitLine),
typeof(Common.Models.UserDefinedValueContractVisitSegment),
typeof(Common.Models.UserDefinedValueCustomer),
typeof(Common.Models.UserDefinedValueCustomerContact),
typeof(Common.Models.UserDefinedValueEmployee),
typeof(Common.Models.UserDefinedValueEquipment),
typeof(Common.Models.UserDefinedValueEquipmentMeter),
typeof(Common.Models.UserDefinedValueEquipmentMeterReading),
typeof(Common.Models.UserDefinedValueInspection),
typeof(Common.Models.UserDefinedValueInventory),
typeof(Common.Models.UserDefinedValueInventoryWarehouse),
typeof(Common.Models.UserDefinedValueOrder),
typeof(Common.Models.UserDefinedValueOrderLine),
typeof(Common.Models.UserDefinedValueOrderSegment),
typeof(Common.Models.UserDefinedValueOrderTemplate),
typeof(Common.Models.UserDefinedValueOrderTemplateAppointment),
typeof(Common.Models.UserDefinedValueOrderTemplateLine),
typeof(Common.Models.UserDefinedValueOrderTemplateSegment),
typeof(Common.Models.UserDefinedValuePartCausingFailure),
typeof(Common.Models.UserDefinedValueQuote),
typeof(Common.Models.UserDefinedValueQuoteLine),
typeof(Common.Models.UserDefinedValueQuoteSegment),
typeof(Common.Models.UserDefinedValueServiceTech),
typeof(Common.Models.UserDefinedValueShipTo),
typeof(Common.Models.UserDefinedValueSite),
typeof(Common.Models.UserDefinedValueSiteDetails),
typeof(Common.Models.UserDefinedValueTask),
typeof(Common.Models.UserDefinedValueWarehouse),
typeof(Common.Models.Vendor),
typeof(Common.Models.VistaCompanyInfo),
typeof(Common.Models.VolumeIndicator),
typeof(Common.Models.Warehouse),
typeof(Common.Models.Warranty),
typeof(Common.Models.WarrantyType),
typeof(Common.Models.Widget),
typeof(Common.Models.WidgetType)
}; 
        }

        /// <summary>
        /// Cache for GetTypeDictionary. It stays null until the first read.
        /// </summary>
        private static Dictionary<string, List<string>> _dict;
        /// <summary>
        /// Maps a value type name to the "Entity.Field" names that use it. The embedded resource is
        /// loaded and deserialized on first access only, and later reads return the same instance.
        /// The check-then-assign has no lock, so concurrent first reads may each load the resource,
        /// and the last assignment is the one kept.
        /// </summary>
        public static Dictionary<string, List<string>> GetTypeDictionary
        {
            get
            {
                if (_dict == null)
                {
                    // Any type from this assembly would work here. Appointment only serves to
                    // locate the assembly that embeds the resource.
                    var assembly = typeof(Common.Models.Appointment).GetTypeInfo().Assembly;
                    // The resource name has to match the default namespace plus the file's folder
                    // path exactly. Renaming or moving the file changes the name this lookup
                    // needs.
                    var stream = assembly.GetManifestResourceStream("Common.Models.Generated.SerializedTypeDictionary.txt");
                    _dict = WebService.RENTADEXService.Instance.Serializer.GetObjectFromStream<Dictionary<string, List<string>>>(stream);
                }

                return _dict;
            }
        }

        /// <summary>
        /// Returns the key of the first list that contains "et.ef". If no list contains it, returns
        /// "string". The match is exact and case-sensitive: Appointment.Status and
        /// appointment.status are different fields. Every call scans all lists, so cost grows with
        /// the dictionary size.
        /// </summary>
        public static string GetValueType(string et, string ef)
        {
            var d = GetTypeDictionary;

            // If the same field name sits under two keys, the result depends on the dictionary's
            // enumeration order.
            foreach (var kvp in d)
                if (kvp.Value.Contains(et + "." + ef))
                    return kvp.Key;

            // The fallback is lowercase. GetJValue matches only uppercase names, so "string" lands
            // in its default branch and is kept as text.
            return "string";
        }

        /// <summary>
        /// Builds a JSON value from text according to type. Blank or whitespace text, and text that
        /// fails to parse for its type, all give a JSON null rather than an exception, so callers
        /// cannot tell "empty" from "bad" by the result.
        /// </summary>
        public static JValue GetJValue(string type, string val)
        {
            // This check runs before the switch, so a blank value is null for every type,
            // including STRING. A string of spaces is not kept as text.
            if (string.IsNullOrWhiteSpace(val))
                return new JValue((string)null);

            // Type names are matched case-sensitively. Any name not listed, in any casing, falls
            // to the default and is kept as the original text.
            switch (type)
            {
                // Default shares the STRING branch, so unknown types keep the raw text.
                default:
                case "STRING":
                    return new JValue(val);

                // All three names parse the same way and keep both the date and the time parts.
                // DATE and TIME are not trimmed. Parsing follows the current culture's formats.
                case "DATE":
                case "TIME":
                case "DATETIME":
                    // The initial value is overwritten by TryParse in every case and never reaches
                    // the result.
                    var dtime = DateTime.MinValue;
                    if (!DateTime.TryParse(val, out dtime))
                        return new JValue((string)null);

                    return new JValue(dtime);

                // Enums are expected as their numeric text. A name such as "Open" fails to parse
                // and becomes null. Values outside the int range, e.g. "3000000000", also give
                // null.
                case "ENUM":
                case "INT":
                    var ival = int.MinValue;
                    if (!int.TryParse(val, out ival))
                        return new JValue((string)null);

                    return new JValue(ival);

                // DECIMAL goes through double, so values with more precision than a double holds
                // are rounded. Example: "0.1" becomes the nearest double rather than an exact 0.1.
                // Decimal and group separators follow the current culture.
                case "FLOAT":
                case "DECIMAL":
                    var dval = double.MinValue;
                    if (!double.TryParse(val, out dval))
                        return new JValue((string)null);

                    return new JValue(dval);

            }
        }
    }
}
