/*
 * Builds a flat string-to-string map of analytics properties. Every instance starts with two
 * correlation identifiers, read when it is created, and can also record the caller's member, file
 * and line. Callers then pass model objects to the Add*Data methods, and each one writes a fixed
 * set of that object's properties under keys of the form "Prefix.Property". A null object is
 * skipped entirely. Every model value passes through ConvertToString, so a null value is stored as
 * an empty string. Every write uses Dictionary.Add, so each key can be written only once per
 * instance: calling the same method twice on one instance throws, while different methods use
 * distinct prefixes and can be combined.
 */
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System.Collections.Generic;

namespace Common.Helpers
{
    /// <summary>
    /// Because an instance is itself a Dictionary&lt;string, string&gt;, it can be passed wherever
    /// such a map is expected, and all inherited members stay available. That includes the indexer,
    /// which overwrites an existing key where Add would throw. The default comparer matches strings
    /// ordinally and case-sensitively, so "Order.Id" and "order.id" would be two separate entries.
    /// </summary>
    public class AnalyticsDataCollection : Dictionary<string, string>
    {
        #region Constructors
        /// <summary>
        /// Chaining to base() gives an empty dictionary, which AddBaseData then fills. Every
        /// instance, whichever constructor builds it, therefore already holds GroupCorrelationId
        /// and CorrelationId. A later call to AddBaseData on the same instance throws
        /// ArgumentException on the first duplicate key.
        /// </summary>
        public AnalyticsDataCollection() : base()
        {
            AddBaseData();
        }

        /// <summary>
        /// The ": this()" chain runs the parameterless constructor first, so the correlation keys
        /// are added before the caller keys. After this constructor the instance holds five
        /// entries, and calling AddDefaultData on it again throws because "Member Name" already
        /// exists.
        /// </summary>
        public AnalyticsDataCollection(string memberName, string filePath, string lineNumber)
            : this()
        {
            // These three values skip ConvertToString and are stored exactly as given. A null
            // argument therefore becomes a null value in the map, not an empty string.
            AddDefaultData(memberName, filePath, lineNumber);
        }
        #endregion Constructors

        #region Add/Update Methods
        /// <summary>
        /// Adds the default analytics data about the caller and its location to the analytic data collection.
        /// </summary>
        /// <param name="memberName">The name of the member.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="lineNumber">The line number.</param>
        public void AddDefaultData(string memberName, string filePath, string lineNumber)
        {
            // These keys contain spaces and have no "Type." prefix, so they can never collide with
            // the keys written by the model methods. The line number already arrives as a string,
            // so no conversion takes place.
            Add("Member Name", memberName);
            Add("File Name", filePath);
            Add("Line Number", lineNumber);
        }

        /// <summary>
        /// Adds the base data to the analytic data collection.
        /// </summary>
        public void AddBaseData()
        {
            // The static value is read once, during this call. If GroupCorrelationId changes
            // later, this instance keeps the old text. A null is replaced with an empty string, so
            // the entry is always present and never null.
            Add("GroupCorrelationId", ServiceProHttpClient.GroupCorrelationId ?? "");
            // String interpolation turns a null CorrelationId into an empty string and any other
            // value into its ToString text, so this entry is also never null. The member access
            // does require RENTADEXService.Instance to be non-null; otherwise construction throws
            // NullReferenceException.
            Add("CorrelationId", $"{RENTADEXService.Instance.CorrelationId}");
        }

        /// <summary>
        /// Adds the site data to the analytic data collection.
        /// </summary>
        /// <param name="site">The site.</param>
        public void AddSiteData(Site site)
        {
            // A null site returns before any Add, so the instance is unchanged and no empty
            // "Site.*" keys appear. Every model method below opens with the same early return, so
            // passing null to any of them does nothing.
            if (site == null)
                return;

            // If "Site.Id" already exists from an earlier call, this first Add throws and none of
            // the new site's values are stored. The instance then holds only the first site, so a
            // second site needs its own collection.
            Add("Site.Id", ConvertToString(site?.Id));
            Add("Site.OwningCustomerId", ConvertToString(site?.OwningCustomerId));
            Add("Site.ShipToId", ConvertToString(site?.ShipToId));
            Add("Site.SiteName", ConvertToString(site?.SiteName));
            Add("Site.SiteNumber", ConvertToString(site?.SiteNumber));
        }

        /// <summary>
        /// Adds the order data to the analytic data collection.
        /// </summary>
        /// <param name="order">The order.</param>
        public void AddOrderData(Order order)
        {
            if (order == null)
                return;

            // "Order." differs from the "OrderSegment.", "OrderLine." and "OrderNote." prefixes,
            // so an order and its segment, line and note can all be recorded on one instance.
            Add("Order.Id", ConvertToString(order?.Id));
            Add("Order.OrderNumber", ConvertToString(order?.OrderNumber));
            // ConvertToString returns whatever ToString gives for the value's runtime type. For a
            // DateTime that is the current culture's general format, so the same moment can
            // produce different text on devices with different culture settings. A nullable value
            // with no value boxes to null and is stored as an empty string.
            Add("Order.OrderDate", ConvertToString(order?.OrderDate));
            Add("Order.OrderStatusId", ConvertToString(order?.OrderStatusId));
            Add("Order.AssignedToId", ConvertToString(order?.AssignedToId));
            Add("Order.CustomerId", ConvertToString(order?.CustomerId));
            Add("Order.SiteId", ConvertToString(order?.SiteId));
        }

        /// <summary>
        /// Adds the appointment data to the analytic data collection.
        /// </summary>
        /// <param name="appointment">The appointment.</param>
        public void AddAppointmentData(Appointment appointment)
        {
            // For a non-null appointment, all twelve keys below are written even when some values
            // are null. Consumers therefore see the same key set for every appointment, with an
            // empty string wherever a value was null.
            if (appointment == null)
                return;

            Add("Appointment.Id", ConvertToString(appointment?.Id));
            Add("Appointment.OrderId", ConvertToString(appointment?.OrderId));
            Add("Appointment.AppointmentStatusId", ConvertToString(appointment?.AppointmentStatusId));
            // Date and time values are stored as their ToString text rather than a fixed
            // round-trip format, so these strings need not sort in time order when compared as
            // text.
            Add("Appointment.ScheduledDateTime", ConvertToString(appointment?.ScheduledDateTime));
            Add("Appointment.AssignedTechId", ConvertToString(appointment?.AssignedTechId));
            Add("Appointment.AppointmentName", ConvertToString(appointment?.AppointmentName));
            Add("Appointment.AppointmentNumber", ConvertToString(appointment?.AppointmentNumber));
            Add("Appointment.AcknowledgedDateTime", ConvertToString(appointment?.AcknowledgedDateTime));
            Add("Appointment.ArrivedOnSiteDateTime", ConvertToString(appointment?.ArrivedOnSiteDateTime));
            Add("Appointment.WorkStartedDateTime", ConvertToString(appointment?.WorkStartedDateTime));
            Add("Appointment.WorkCompletedDateTime", ConvertToString(appointment?.WorkCompletedDateTime));
            Add("Appointment.ClosedDateTime", ConvertToString(appointment?.ClosedDateTime));
        }

        /// <summary>
        /// Adds the order segment data to the analytic data collection.
        /// </summary>
        /// <param name="segment">The order segment.</param>
        public void AddOrderSegmentData(OrderSegment segment)
        {
            // Like the other methods, this one records one segment per instance; a second non-null
            // segment throws on "OrderSegment.Id".
            if (segment == null)
                return;

            Add("OrderSegment.Id", ConvertToString(segment?.Id));
            Add("OrderSegment.OrderId", ConvertToString(segment?.OrderId));
            Add("OrderSegment.CustomerId", ConvertToString(segment?.CustomerId));
            Add("OrderSegment.SegmentNumber", ConvertToString(segment?.SegmentNumber));
        }

        /// <summary>
        /// Adds the order line data to the analytic data collection.
        /// </summary>
        /// <param name="line">The line.</param>
        public void AddOrderLineData(OrderLine line)
        {
            // This writes seventeen keys in order, and the null check is the only early exit. A
            // duplicate call throws on the first key, so a given line is recorded completely or
            // not at all.
            if (line == null)
                return;

            Add("OrderLine.Id", ConvertToString(line?.Id));
            Add("OrderLine.OrderSegmentId", ConvertToString(line?.OrderSegmentId));
            Add("OrderLine.OrderLineStatusId", ConvertToString(line?.OrderLineStatusId));
            Add("OrderLine.RepairItemId", ConvertToString(line?.RepairItemId));
            Add("OrderLine.ServiceTechId", ConvertToString(line?.ServiceTechId));
            Add("OrderLine.SourceWarehouseId", ConvertToString(line?.SourceWarehouseId));
            Add("OrderLine.InspectionId", ConvertToString(line?.InspectionId));
            Add("OrderLine.InspectionResultId", ConvertToString(line?.InspectionResultId));
            Add("OrderLine.InventoryId", ConvertToString(line?.InventoryId));
            Add("OrderLine.TaskId", ConvertToString(line?.TaskId));
            // If Quantity is a decimal or floating-point value, ToString uses the current
            // culture's decimal separator, so one device may store "1.5" and another "1,5".
            Add("OrderLine.Quantity", ConvertToString(line?.Quantity));
            Add("OrderLine.ItemNumber", ConvertToString(line?.ItemNumber));
            Add("OrderLine.LineNumber", ConvertToString(line?.LineNumber));
            // LineType is converted with ToString like every other value; if it is an enum, the
            // stored text is the member's name rather than its number.
            Add("OrderLine.LineType", ConvertToString(line?.LineType));
            Add("OrderLine.CompletedByUserId", ConvertToString(line?.CompletedByUserId));
            Add("OrderLine.CompletedDateTime", ConvertToString(line?.CompletedDateTime));
            Add("OrderLine.CreatedDateTime", ConvertToString(line?.CreatedDateTime));
        }

        /// <summary>
        /// Adds the order note data to the analytic data collection.
        /// </summary>
        /// <param name="orderNote">The order note.</param>
        public void AddOrderNoteData(OrderNote orderNote)
        {
            if (orderNote == null)
                return;

            Add("OrderNote.Id", ConvertToString(orderNote?.Id));
            Add("OrderNote.OrderId", ConvertToString(orderNote?.OrderId));
            Add("OrderNote.NoteTypeId", ConvertToString(orderNote?.NoteTypeId));
            Add("OrderNote.AttachmentId", ConvertToString(orderNote?.AttachmentId));
            // The whole note text is stored as it is; ConvertToString does not trim, shorten or
            // escape it, so long or multi-line notes reach the map unchanged.
            Add("OrderNote.Contents", ConvertToString(orderNote?.Contents));
        }

        /// <summary>
        /// Adds the equipment data to the analytic data collection.
        /// </summary>
        /// <param name="equipment">The equipment.</param>
        public void AddEquipmentData(Equipment equipment)
        {
            if (equipment == null)
                return;

            // "Equipment." is a different string from "EquipmentMeter.", "EquipmentMeterReading."
            // and "EquipmentAttachment.", so a piece of equipment and its related objects can be
            // recorded together.
            Add("Equipment.Id", ConvertToString(equipment?.Id));
            Add("Equipment.SiteId", ConvertToString(equipment?.SiteId));
            Add("Equipment.ParentEquipmentId", ConvertToString(equipment?.ParentEquipmentId));
            Add("Equipment.SourceWarehouseId", ConvertToString(equipment?.SourceWarehouseId));
            Add("Equipment.InventoryId", ConvertToString(equipment?.InventoryId));
            Add("Equipment.InventoryNumber", ConvertToString(equipment?.InventoryNumber));
            Add("Equipment.EquipmentNumber", ConvertToString(equipment?.EquipmentNumber));
            Add("Equipment.Serial", ConvertToString(equipment?.Serial));
            Add("Equipment.SerialNumberId", ConvertToString(equipment?.SerialNumberId));
        }

        /// <summary>
        /// Adds the equipment meter data to the analytic data collection.
        /// </summary>
        /// <param name="meter">The meter.</param>
        public void AddEquipmentMeterData(EquipmentMeter meter)
        {
            if (meter == null)
                return;

            Add("EquipmentMeter.Id", ConvertToString(meter?.Id));
            Add("EquipmentMeter.EquipmentId", ConvertToString(meter?.EquipmentId));
            Add("EquipmentMeter.MeterTypeId", ConvertToString(meter?.MeterTypeId));
            Add("EquipmentMeter.UnitOfMeasureId", ConvertToString(meter?.UnitOfMeasureId));
            Add("EquipmentMeter.EquipmentMeterName", ConvertToString(meter?.EquipmentMeterName));
            Add("EquipmentMeter.EquipmentMeterNumber", ConvertToString(meter?.EquipmentMeterNumber));
            // A bool converts to "True" or "False" through Boolean.ToString. A nullable bool with
            // no value becomes an empty string, so "False" and an empty value mean different
            // things.
            Add("EquipmentMeter.IsDefaultMeter", ConvertToString(meter?.IsDefaultMeter));
            Add("EquipmentMeter.ActionInterval", ConvertToString(meter?.ActionInterval));
            Add("EquipmentMeter.ReadDaysInterval", ConvertToString(meter?.ReadDaysInterval));
        }

        /// <summary>
        /// Adds the equipment meter reading data to the analytic data collection.
        /// </summary>
        /// <param name="reading">The reading.</param>
        public void AddEquipmentMeterReadingData(EquipmentMeterReading reading)
        {
            if (reading == null)
                return;

            Add("EquipmentMeterReading.Id", ConvertToString(reading?.Id));
            Add("EquipmentMeterReading.MeterId", ConvertToString(reading?.MeterId));
            Add("EquipmentMeterReading.OrderId", ConvertToString(reading?.OrderId));
            Add("EquipmentMeterReading.Reading", ConvertToString(reading?.Reading));
            Add("EquipmentMeterReading.DateMeterRead", ConvertToString(reading?.DateMeterRead));
        }

        /// <summary>
        /// This method records EquipmentMeterLocationReading objects under their own prefix. That
        /// prefix is distinct from "EquipmentMeterReading.", so both kinds of reading can go on one
        /// instance.
        /// </summary>
        public void AddEquipmentLocationMeterReadingData(EquipmentMeterLocationReading reading)
        {
            if (reading == null)
                return;

            Add("EquipmentMeterLocationReading.Id", ConvertToString(reading?.Id));
            Add("EquipmentMeterLocationReading.MeterId", ConvertToString(reading?.MeterId));
            // If the coordinates are floating-point values, ToString applies the current culture's
            // decimal separator, so a comma can appear where a point is expected.
            Add("EquipmentMeterLocationReading.Latitude", ConvertToString(reading?.Latitude));
            Add("EquipmentMeterLocationReading.Longitude", ConvertToString(reading?.Longitude));
            Add("EquipmentMeterLocationReading.DateMeterRead", ConvertToString(reading?.DateMeterRead));
        }

        /// <summary>
        /// Adds the actual time data to the analytic data collection.
        /// </summary>
        /// <param name="actualTime">The actual time.</param>
        public void AddActualTimeData(ActualTime actualTime)
        {
            if (actualTime == null)
                return;

            // This writes fourteen keys. TotalHours and RepairTime are copied as given and are not
            // recomputed from the start and end times; the method only copies values.
            Add("ActualTime.Id", ConvertToString(actualTime?.Id));
            Add("ActualTime.ActualOrderLineId", ConvertToString(actualTime?.ActualOrderLineId));
            Add("ActualTime.ServiceTechId", ConvertToString(actualTime?.ServiceTechId));
            Add("ActualTime.LaborTypeId", ConvertToString(actualTime?.LaborTypeId));
            Add("ActualTime.StartDateTime", ConvertToString(actualTime?.StartDateTime));
            Add("ActualTime.EndDateTime", ConvertToString(actualTime?.EndDateTime));
            Add("ActualTime.TotalHours", ConvertToString(actualTime?.TotalHours));
            Add("ActualTime.RepairTime", ConvertToString(actualTime?.RepairTime));
            Add("ActualTime.StartLatitude", ConvertToString(actualTime?.StartLatitude));
            Add("ActualTime.StartLongitude", ConvertToString(actualTime?.StartLongitude));
            Add("ActualTime.StartDistance", ConvertToString(actualTime?.StartDistance));
            Add("ActualTime.EndLatitude", ConvertToString(actualTime?.EndLatitude));
            Add("ActualTime.EndLongitude", ConvertToString(actualTime?.EndLongitude));
            Add("ActualTime.EndDistance", ConvertToString(actualTime?.EndDistance));
        }

        /// <summary>
        /// Adds the inspection result data to the analytic data collection.
        /// </summary>
        /// <param name="inspectionResult">The inspectionResult.</param>
        public void AddInspectionResultData(InspectionResult inspectionResult)
        {
            if (inspectionResult == null)
                return;

            // Each level of the inspection hierarchy (result, page, section, question, choice) has
            // its own method and prefix. One instance can hold one object from each level, but not
            // two objects from the same level.
            Add("InspectionResult.Id", ConvertToString(inspectionResult?.Id));
            Add("InspectionResult.MasterInspectionResultId", ConvertToString(inspectionResult?.MasterInspectionResultId));
            Add("InspectionResult.ParentInspectionResultId", ConvertToString(inspectionResult?.ParentInspectionResultId));
            Add("InspectionResult.InspectionId", ConvertToString(inspectionResult?.InspectionId));
            Add("InspectionResult.InspectionQuestionResultId", ConvertToString(inspectionResult?.InspectionQuestionResultId));
            Add("InspectionResult.InspectionQuestionChoiceResultId", ConvertToString(inspectionResult?.InspectionQuestionChoiceResultId));
            Add("InspectionResult.CompletedTechId", ConvertToString(inspectionResult?.CompletedTechId));
            Add("InspectionResult.CompletedDateTime", ConvertToString(inspectionResult?.CompletedDateTime));
        }

        /// <summary>
        /// Adds the inspection page result data to the analytic data collection.
        /// </summary>
        /// <param name="inspectionPageResult">The inspection paage result.</param>
        public void AddInspectionPageResultData(InspectionPageResult inspectionPageResult)
        {
            if (inspectionPageResult == null)
                return;

            Add("InspectionPageResult.Id", ConvertToString(inspectionPageResult?.Id));
            Add("InspectionPageResult.InspectionResultId", ConvertToString(inspectionPageResult?.InspectionResultId));
            Add("InspectionPageResult.InspectionPageId", ConvertToString(inspectionPageResult?.InspectionPageId));
            Add("InspectionPageResult.Added", ConvertToString(inspectionPageResult?.Added));
        }

        /// <summary>
        /// Adds the inspection section result data to the analytic data collection.
        /// </summary>
        /// <param name="inspectionSectionResult">The inspection section result.</param>
        public void AddInspectionSectionResultData(InspectionSectionResult inspectionSectionResult)
        {
            if (inspectionSectionResult == null)
                return;

            Add("InspectionSectionResult.Id", ConvertToString(inspectionSectionResult?.Id));
            Add("InspectionSectionResult.InspectionPageResultId", ConvertToString(inspectionSectionResult?.InspectionPageResultId));
            Add("InspectionSectionResult.InspectionSectionId", ConvertToString(inspectionSectionResult?.InspectionSectionId));
            Add("InspectionSectionResult.Added", ConvertToString(inspectionSectionResult?.Added));
        }

        /// <summary>
        /// Adds the inspection question result data to the analytic data collection.
        /// </summary>
        /// <param name="inspectionQuestionResult">The inspection question result.</param>
        public void AddInspectionQuestionResultData(InspectionQuestionResult inspectionQuestionResult)
        {
            if (inspectionQuestionResult == null)
                return;

            Add("InspectionQuestionResult.Id", ConvertToString(inspectionQuestionResult?.Id));
            Add("InspectionQuestionResult.InspectionResultId", ConvertToString(inspectionQuestionResult?.InspectionResultId));
            Add("InspectionQuestionResult.InspectionSectionResultId", ConvertToString(inspectionQuestionResult?.InspectionSectionResultId));
            Add("InspectionQuestionResult.InspectionQuestionId", ConvertToString(inspectionQuestionResult?.InspectionQuestionId));
            Add("InspectionQuestionResult.AttachmentId", ConvertToString(inspectionQuestionResult?.AttachmentId));
            Add("InspectionQuestionResult.Added", ConvertToString(inspectionQuestionResult?.Added));
            // Value is stored as its ToString text, whatever its runtime type; a null answer
            // becomes an empty string.
            Add("InspectionQuestionResult.Value", ConvertToString(inspectionQuestionResult?.Value));
        }

        /// <summary>
        /// Adds the inspection question choice result data to the analytic data collection.
        /// </summary>
        /// <param name="inspectionQuestionChoiceResult">The inspection question choice result.</param>
        public void AddInspectionQuestionChoiceResultData(InspectionQuestionChoiceResult inspectionQuestionChoiceResult)
        {
            if (inspectionQuestionChoiceResult == null)
                return;

            Add("InspectionQuestionChoiceResult.Id", ConvertToString(inspectionQuestionChoiceResult?.Id));
            Add("InspectionQuestionChoiceResult.InspectionQuestionResultId", ConvertToString(inspectionQuestionChoiceResult?.InspectionQuestionResultId));
            Add("InspectionQuestionChoiceResult.InspectionQuestionChoiceId", ConvertToString(inspectionQuestionChoiceResult?.InspectionQuestionChoiceId));
            Add("InspectionQuestionChoiceResult.CompletedTechId", ConvertToString(inspectionQuestionChoiceResult?.CompletedTechId));
            Add("InspectionQuestionChoiceResult.CompletedDateTime", ConvertToString(inspectionQuestionChoiceResult?.CompletedDateTime));
            Add("InspectionQuestionChoiceResult.Selected", ConvertToString(inspectionQuestionChoiceResult?.Selected));
        }

        /// <summary>
        /// Adds the attachment data to the analytic data collection.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        public void AddAttachmentData(Attachment attachment)
        {
            if (attachment == null)
                return;

            // The purchase-order and equipment attachment methods below record only their own Id
            // and AttachmentId. Calling this method on the same instance adds the file details,
            // because the key prefixes do not overlap.
            Add("Attachment.Id", ConvertToString(attachment?.Id));
            Add("Attachment.MimeType", ConvertToString(attachment?.MimeType));
            Add("Attachment.FileName", ConvertToString(attachment?.FileName));
            Add("Attachment.Description", ConvertToString(attachment?.Description));
        }

        /// <summary>
        /// Adds the purchase order attachment data to the analytic data collection.
        /// </summary>
        /// <param name="purchaseOrderAttachment">The purchase order attachment.</param>
        public void AddPurchaseOrderAttachmentData(PurchaseOrderAttachment purchaseOrderAttachment)
        {
            if (purchaseOrderAttachment == null)
                return;

            Add("PurchaseOrderAttachment.Id", ConvertToString(purchaseOrderAttachment?.Id));
            Add("PurchaseOrderAttachment.AttachmentId", ConvertToString(purchaseOrderAttachment?.AttachmentId));
        }

        /// <summary>
        /// Adds the equipment attachment data to the analytic data collection.
        /// </summary>
        /// <param name="equipmentAttachment">The equipment attachment.</param>
        public void AddEquipmentAttachmentData(EquipmentAttachment equipmentAttachment)
        {
            if (equipmentAttachment == null)
                return;

            Add("EquipmentAttachment.Id", ConvertToString(equipmentAttachment?.Id));
            Add("EquipmentAttachment.AttachmentId", ConvertToString(equipmentAttachment?.AttachmentId));
        }

        /// <summary>
        /// Adds the signature data to the analytic data collection.
        /// </summary>
        /// <param name="signature">The signature.</param>
        public void AddSignatureData(Signature signature)
        {
            // A null signature adds neither key.
            if (signature == null)
                return;

            // This key does not overlap with AddAttachmentData, so both methods can be used on
            // one instance.
            Add("Signature.AttachmentId", ConvertToString(signature?.AttachmentId));
            // If the instance already holds Signature keys from an earlier call, the Add above
            // throws and this line is never reached. The earlier signature's pair of keys then
            // stays as it was.
            Add("Signature.Id", ConvertToString(signature?.Id));
        }

        /// <summary>
        /// Adds the localized language data to the analytic data collection.
        /// </summary>
        /// <param name="localizedLanguage">The localized language.</param>
        public void AddLocalizedLanguageData(LocalizedLanguage localizedLanguage)
        {
            if (localizedLanguage == null)
                return;

            Add("LocalizedLanguage.Id", ConvertToString(localizedLanguage?.Id));
            Add("LocalizedLanguage.CompanyId", ConvertToString(localizedLanguage?.CompanyId));
            Add("LocalizedLanguage.Culture", ConvertToString(localizedLanguage?.Culture));
            Add("LocalizedLanguage.Name", ConvertToString(localizedLanguage?.Name));
            // Value holds the localized text itself and is stored whole, like the other free-text
            // fields.
            Add("LocalizedLanguage.Value", ConvertToString(localizedLanguage?.Value));
        }

        /// <summary>
        /// Adds the field visibility settings data to the analytic data collection.
        /// </summary>
        /// <param name="fieldVisibilitySetting">The field visibility setting.</param>
        public void AddFieldVisibilitySettingsData(FieldVisibilitySettings fieldVisibilitySetting)
        {
            if (fieldVisibilitySetting == null)
                return;

            Add("FieldVisibilitySettings.Id", ConvertToString(fieldVisibilitySetting?.Id));
            Add("FieldVisibilitySettings.FieldName", ConvertToString(fieldVisibilitySetting?.FieldName));
            Add("FieldVisibilitySettings.EntityType", ConvertToString(fieldVisibilitySetting?.EntityType));
            Add("FieldVisibilitySettings.ScreenName", ConvertToString(fieldVisibilitySetting?.ScreenName));
            Add("FieldVisibilitySettings.Platform", ConvertToString(fieldVisibilitySetting?.Platform));
            // Each flag is stored as its own key rather than one combined value; a bool flag
            // renders as "True" or "False".
            Add("FieldVisibilitySettings.Required", ConvertToString(fieldVisibilitySetting?.Required));
            Add("FieldVisibilitySettings.MobileSortOrder", ConvertToString(fieldVisibilitySetting?.MobileSortOrder));
            Add("FieldVisibilitySettings.EditableOnMobile", ConvertToString(fieldVisibilitySetting?.EditableOnMobile));
            Add("FieldVisibilitySettings.ShowOnMobile", ConvertToString(fieldVisibilitySetting?.ShowOnMobile));
        }

        /// <summary>
        /// Adds the appointment status progression data to the analytic data collection.
        /// </summary>
        /// <param name="statusProgression">The status progression.</param>
        public void AddAppointmentStatusProgressionData(AppointmentStatusProgression statusProgression)
        {
            if (statusProgression == null)
                return;

            Add("AppointmentStatusProgression.Id", ConvertToString(statusProgression?.Id));
            Add("AppointmentStatusProgression.CreatedUserId", ConvertToString(statusProgression?.CreatedUserId));
            Add("AppointmentStatusProgression.AppointmentStatusId", ConvertToString(statusProgression?.AppointmentStatusId));
            Add("AppointmentStatusProgression.NextAppointmentStatusId", ConvertToString(statusProgression?.NextAppointmentStatusId));
        }

        /// <summary>
        /// Adds the option data to the analytic data collection.
        /// </summary>
        /// <param name="option">The option.</param>
        public void AddOptionsData(Options option)
        {
            if (option == null)
                return;

            Add("Options.Id", ConvertToString(option?.Id));
            Add("Options.CreatedUserId", ConvertToString(option?.CreatedUserId));
            Add("Options.CreatedDateTime", ConvertToString(option?.CreatedDateTime));
            Add("Options.OptionNumber", ConvertToString(option?.OptionNumber));
            Add("Options.Value", ConvertToString(option?.Value));
        }

        /// <summary>
        /// This method records a Settings object as 24 keys in four groups: identity and creation,
        /// culture and integration options, the per-feature mobile flags, and the mobile intervals
        /// together with MobileCreateNewWorkOrder. As with the other methods, a second Settings
        /// object on the same instance throws on "Settings.Id".
        /// </summary>
        public void AddSettingsData(Settings settings)
        {
            if (settings == null)
                return;

            Add("Settings.Id", ConvertToString(settings?.Id));
            Add("Settings.CreatedDateTime", ConvertToString(settings?.CreatedDateTime));
            Add("Settings.CreatedUserId", ConvertToString(settings?.CreatedUserId));

            Add("Settings.CultureId", ConvertToString(settings?.CultureId));
            Add("Settings.DivisionAndRegionEnabled", ConvertToString(settings?.DivisionAndRegionEnabled));
            Add("Settings.Integration", ConvertToString(settings?.Integration));

            // Each mobile feature flag gets its own key, so a consumer can filter on a single
            // feature without parsing a combined value.
            Add("Settings.MobileAlertEnabled", ConvertToString(settings?.MobileAlertEnabled));
            Add("Settings.MobileAppointmentsEnabled", ConvertToString(settings?.MobileAppointmentsEnabled));
            Add("Settings.MobileContactsEnabled", ConvertToString(settings?.MobileContactsEnabled));
            Add("Settings.MobileEquipmentEnabled", ConvertToString(settings?.MobileEquipmentEnabled));
            Add("Settings.MobileInspectionEnabled", ConvertToString(settings?.MobileInspectionEnabled));
            Add("Settings.MobileInventoryEnabled", ConvertToString(settings?.MobileInventoryEnabled));
            Add("Settings.MobileLaborEnabled", ConvertToString(settings?.MobileLaborEnabled));
            Add("Settings.MobileMeterReadingsEnabled", ConvertToString(settings?.MobileMeterReadingsEnabled));
            Add("Settings.MobileOperationsEnabled", ConvertToString(settings?.MobileOperationsEnabled));
            Add("Settings.MobileOrdersEnabled", ConvertToString(settings?.MobileOrdersEnabled));
            Add("Settings.MobilePunchClockEnabled", ConvertToString(settings?.MobilePunchClockEnabled));
            Add("Settings.MobileRepairItemsEnabled", ConvertToString(settings?.MobileRepairItemsEnabled));
            Add("Settings.MobileSegmentsEnabled", ConvertToString(settings?.MobileSegmentsEnabled));
            Add("Settings.MobileSummaryEnabled", ConvertToString(settings?.MobileSummaryEnabled));
            Add("Settings.MobileTasksEnabled", ConvertToString(settings?.MobileTasksEnabled));

            Add("Settings.MobilePunchClockRoundingInterval", ConvertToString(settings?.MobilePunchClockRoundingInterval));
            Add("Settings.MobileRefreshInterval", ConvertToString(settings?.MobileRefreshInterval));
            Add("Settings.MobileCreateNewWorkOrder", ConvertToString(settings?.MobileCreateNewWorkOrder));
        }

        /// <summary>
        /// This method records a TechLocation as thirteen keys covering the event, the technician,
        /// the coordinates and two timestamps. A null location adds nothing, and a second location
        /// on the same instance throws on "TechLocation.Id".
        /// </summary>
        public void AddTechLocationData(TechLocation techLocation)
        {
            if (techLocation == null)
                return;

            Add("TechLocation.Id", ConvertToString(techLocation?.Id));
            Add("TechLocation.OrderId", ConvertToString(techLocation?.OrderId));
            Add("TechLocation.ServiceTechId", ConvertToString(techLocation?.ServiceTechId));
            Add("TechLocation.ServiceTechName", ConvertToString(techLocation?.ServiceTechName));
            Add("TechLocation.TechEventTypeId", ConvertToString(techLocation?.TechEventTypeId));
            Add("TechLocation.EventId", ConvertToString(techLocation?.EventId));
            Add("TechLocation.EventName", ConvertToString(techLocation?.EventName));
            Add("TechLocation.EventType", ConvertToString(techLocation?.EventType));
            Add("TechLocation.EventValue", ConvertToString(techLocation?.EventValue));
            Add("TechLocation.Latitude", ConvertToString(techLocation?.Latitude));
            Add("TechLocation.Longitude", ConvertToString(techLocation?.Longitude));
            Add("TechLocation.LoggedLocationDateTime", ConvertToString(techLocation?.LoggedLocationDateTime));
            Add("TechLocation.MobileCreatedDateTime", ConvertToString(techLocation?.MobileCreatedDateTime));
        }

        /// <summary>
        /// Only three values are recorded here: the item's own Id, plus the EntityId and EntityType
        /// it points to.
        /// </summary>
        public void AddDeletedItemData(DeletedItem deletedItem)
        {
            if (deletedItem == null)
                return;

            Add("DeletedItem.Id", ConvertToString(deletedItem?.Id));
            Add("DeletedItem.EntityId", ConvertToString(deletedItem?.EntityId));
            Add("DeletedItem.EntityType", ConvertToString(deletedItem?.EntityType));
        }

        #endregion Add/Update Methods

        #region Utility Functions
        /// <summary>
        /// Converts the object parameter to a safe string to append to the analytics data collection.
        /// </summary>
        /// <param name="obj">The object to convert to string.</param>
        /// <returns>On success, a safe string value of the object. Otherwise, empty string.</returns>
        public static string ConvertToString(object obj)
        {
            // Because the parameter is object, value-type arguments are boxed at each call. An
            // int? holding 42 boxes to an int and returns "42", while an int? with no value boxes
            // to null and takes the empty-string path below.
            if (obj != null)
                return obj.ToString();

            // Returning an empty string instead of null keeps every value written through this
            // helper non-null. Only AddDefaultData, which skips this helper, can store a null
            // value.
            return string.Empty;
        }
        #endregion Utility Functions
    }
}
