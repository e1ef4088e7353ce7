/*
 * Reads a Settings object from JSON by stepping through its properties with Newtonsoft.Json's
 * JsonReader and assigning each recognised one to the model. Every recognised property is a scalar
 * read by a typed ReadAs helper. Strings, ints, doubles and booleans that the model holds as
 * nullable stay null when the JSON value is null, while a smaller group passes through
 * GetValueOrDefault and becomes 0, false or DateTime.MinValue. Names starting with UDF go into
 * UserDefinedValuesFromServer as strings, other unknown names are skipped, and CanConvert together
 * with CanWrite restricts the converter to reading the exact Settings type.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Common.Extensions;
using Common.Services;
using Newtonsoft.Json.Linq;
using Common.Constants;

namespace Common.Models.Generated
{
    /// <summary>
    /// Json.NET uses this converter for Settings when it is registered or attached and CanConvert
    /// agrees. Like the other generated converters in this namespace, reading has to finish on the
    /// object's closing EndObject.
    /// </summary>
    public class Settings_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Passes the value back to the serializer with Settings as the declared type, so it is
        /// written from that type's contract.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Settings));
        }

        /// <summary>
        /// Creates a Settings from the current JSON object. objectType and existingValue are not
        /// used, so a separate instance is returned on every call rather than filling one the
        /// caller already holds.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token or anything other than an object start gives back null and leaves the
            // reader where it was.
            if (reader.TokenType != JsonToken.StartObject) return null;

            // Any property the JSON leaves out keeps the default set up by the Settings
            // constructor.
            var model = new Settings(); 
            string propertyName = String.Empty;
            // Each pass advances to one property name. At the object's EndObject the condition
            // fails, leaving the reader positioned as Json.NET requires. Truncated input makes
            // Read return false and ends the loop with a partly filled model. A property that
            // appears twice is assigned twice, and the later value wins.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // The switch compares names ordinally and case-sensitively, so only the exact
                // spelling used in each case label is recognised.
                switch (propertyName = ((string)reader.Value).ToString())
                {
                    // AdminEnabled and the other feature flags take the bool? straight from
                    // ReadAsBoolean. A JSON null leaves the flag null, which is distinct from
                    // false. Callers reading these flags have to decide what null means.
                    case "AdminEnabled":
                        model.AdminEnabled = reader.ReadAsBoolean();
                        break;
                    // String settings are copied as given, with no trimming or validation. A JSON
                    // null leaves the property null, not an empty string.
                    case "APIKey":
                        model.APIKey = reader.ReadAsString();
                        break;
                    case "AWSAccessKey":
                        model.AWSAccessKey = reader.ReadAsString();
                        break;
                    case "AWSRegion":
                        model.AWSRegion = reader.ReadAsString();
                        break;
                    case "AWSSecretKey":
                        model.AWSSecretKey = reader.ReadAsString();
                        break;
                    case "BasedSystemURL":
                        model.BasedSystemURL = reader.ReadAsString();
                        break;
                    case "BinTransfer":
                        model.BinTransfer = reader.ReadAsBoolean();
                        break;
                    case "CallEnabled":
                        model.CallEnabled = reader.ReadAsBoolean();
                        break;
                    // Account ids, logo ids and other optional numeric settings are nullable ints,
                    // so "CashAccount": null keeps the account unset rather than pointing at id 0.
                    case "CashAccount":
                        model.CashAccount = reader.ReadAsInt32();
                        break;
                    case "CompanyDisplayName":
                        model.CompanyDisplayName = reader.ReadAsString();
                        break;
                    case "CompanyLogoId":
                        model.CompanyLogoId = reader.ReadAsInt32();
                        break;
                    case "CompanyName":
                        model.CompanyName = reader.ReadAsString();
                        break;
                    case "ContactEmailAddress":
                        model.ContactEmailAddress = reader.ReadAsString();
                        break;
                    case "ContactPhoneNumber":
                        model.ContactPhoneNumber = reader.ReadAsString();
                        break;
                    case "ContactWebPage":
                        model.ContactWebPage = reader.ReadAsString();
                        break;
                    case "ContractEnabled":
                        model.ContractEnabled = reader.ReadAsBoolean();
                        break;
                    // GetValueOrDefault turns a null CreatedDateTime into default(DateTime),
                    // 0001-01-01 00:00:00. Date strings are parsed according to the reader's date
                    // settings.
                    case "CreatedDateTime":
                        model.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        model.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CultureId":
                        model.CultureId = reader.ReadAsInt32();
                        break;
                    case "CustomerEnabled":
                        model.CustomerEnabled = reader.ReadAsBoolean();
                        break;
                    case "DateFormatId":
                        model.DateFormatId = reader.ReadAsInt32();
                        break;
                    case "DefaultLocale":
                        model.DefaultLocale = reader.ReadAsString();
                        break;
                    case "DivisionAndRegionEnabled":
                        model.DivisionAndRegionEnabled = reader.ReadAsBoolean();
                        break;
                    case "DuctTapePortal":
                        model.DuctTapePortal = reader.ReadAsString();
                        break;
                    case "EmailPassword":
                        model.EmailPassword = reader.ReadAsString();
                        break;
                    // ReadAsBytes decodes a base64 JSON string into a byte array. A null value
                    // leaves EmailPasswordBlob null. This is the only byte-array property in the
                    // model.
                    case "EmailPasswordBlob":
                        model.EmailPasswordBlob = reader.ReadAsBytes();
                        break;
                    // EmailPort is held as text, so a port such as 587 arrives as the string form
                    // and is not range-checked here.
                    case "EmailPort":
                        model.EmailPort = reader.ReadAsString();
                        break;
                    case "EmailServer":
                        model.EmailServer = reader.ReadAsString();
                        break;
                    // EmailSSL is read as a string, not a boolean, and is stored without
                    // interpretation.
                    case "EmailSSL":
                        model.EmailSSL = reader.ReadAsString();
                        break;
                    case "EmailUser":
                        model.EmailUser = reader.ReadAsString();
                        break;
                    case "FinancialEnabled":
                        model.FinancialEnabled = reader.ReadAsBoolean();
                        break;
                    case "FromAddress":
                        model.FromAddress = reader.ReadAsString();
                        break;
                    case "FromAlias":
                        model.FromAlias = reader.ReadAsString();
                        break;
                    // GenericRefreshInterval collapses null to 0. After reading, a refresh
                    // interval of 0 can mean either an explicit 0 or a JSON null.
                    case "GenericRefreshInterval":
                        model.GenericRefreshInterval = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "HostAuth":
                        model.HostAuth = reader.ReadAsString();
                        break;
                    case "HostExtra":
                        model.HostExtra = reader.ReadAsString();
                        break;
                    case "HostUrl":
                        model.HostUrl = reader.ReadAsString();
                        break;
                    case "HostUser":
                        model.HostUser = reader.ReadAsString();
                        break;
                    // Id uses GetValueOrDefault, so a Settings read from JSON without a usable Id
                    // carries 0.
                    case "Id":
                        model.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InspectionEnabled":
                        model.InspectionEnabled = reader.ReadAsBoolean();
                        break;
                    case "Integration":
                        model.Integration = reader.ReadAsString();
                        break;
                    case "InventoryCostBasisId":
                        model.InventoryCostBasisId = reader.ReadAsInt32();
                        break;
                    case "InventoryEnabled":
                        model.InventoryEnabled = reader.ReadAsBoolean();
                        break;
                    case "IsDeleted":
                        model.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    // Latitude and Longitude are non-nullable. "Latitude": null therefore reads as
                    // 0.0, the same value as a real latitude of zero.
                    case "Latitude":
                        model.Latitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "LogDetail":
                        model.LogDetail = reader.ReadAsString();
                        break;
                    case "Longitude":
                        model.Longitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "MaintenanceEnabled":
                        model.MaintenanceEnabled = reader.ReadAsBoolean();
                        break;
                    // MaximumRowsToAdd and MinimumSearchPrefix stay null when absent or null, so
                    // there is no limit value to compare against until one is supplied.
                    case "MaximumRowsToAdd":
                        model.MaximumRowsToAdd = reader.ReadAsInt32();
                        break;
                    case "MinimumSearchPrefix":
                        model.MinimumSearchPrefix = reader.ReadAsInt32();
                        break;
                    case "MobileAlertEnabled":
                        model.MobileAlertEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileAppointmentsEnabled":
                        model.MobileAppointmentsEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileContactsEnabled":
                        model.MobileContactsEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileCreateNewWorkOrder":
                        model.MobileCreateNewWorkOrder = reader.ReadAsBoolean();
                        break;
                    case "MobileEquipmentEnabled":
                        model.MobileEquipmentEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileInspectionEnabled":
                        model.MobileInspectionEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileInventoryEnabled":
                        model.MobileInventoryEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileLaborEnabled":
                        model.MobileLaborEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileMeterReadingsEnabled":
                        model.MobileMeterReadingsEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileOperationsEnabled":
                        model.MobileOperationsEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileOrdersEnabled":
                        model.MobileOrdersEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobilePunchClockEnabled":
                        model.MobilePunchClockEnabled = reader.ReadAsBoolean();
                        break;
                    // The punch-clock rounding interval and the mobile refresh interval are
                    // nullable ints, unlike GenericRefreshInterval, which is defaulted to 0.
                    case "MobilePunchClockRoundingInterval":
                        model.MobilePunchClockRoundingInterval = reader.ReadAsInt32();
                        break;
                    case "MobileRefreshInterval":
                        model.MobileRefreshInterval = reader.ReadAsInt32();
                        break;
                    case "MobileRepairItemsEnabled":
                        model.MobileRepairItemsEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileSegmentsEnabled":
                        model.MobileSegmentsEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileSummaryEnabled":
                        model.MobileSummaryEnabled = reader.ReadAsBoolean();
                        break;
                    case "MobileTasksEnabled":
                        model.MobileTasksEnabled = reader.ReadAsBoolean();
                        break;
                    // MobileTechGPSLocationInterval is defaulted, so a null here becomes 0 rather
                    // than staying unset like the neighbouring mobile intervals.
                    case "MobileTechGPSLocationInterval":
                        model.MobileTechGPSLocationInterval = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "OrderEnabled":
                        model.OrderEnabled = reader.ReadAsBoolean();
                        break;
                    case "OrderLocationId":
                        model.OrderLocationId = reader.ReadAsInt32();
                        break;
                    // This label starts with a lowercase q, and the JSON must match it exactly.
                    // "QUnitEnabled" would miss this case, reach the default branch and be
                    // skipped, leaving the flag at its constructor value.
                    case "qUnitEnabled":
                        model.qUnitEnabled = reader.ReadAsBoolean();
                        break;
                    case "QuoteEnabled":
                        model.QuoteEnabled = reader.ReadAsBoolean();
                        break;
                    case "RemitToAddress1":
                        model.RemitToAddress1 = reader.ReadAsString();
                        break;
                    case "RemitToAddress2":
                        model.RemitToAddress2 = reader.ReadAsString();
                        break;
                    case "RemitToAddress3":
                        model.RemitToAddress3 = reader.ReadAsString();
                        break;
                    case "RemitToCity":
                        model.RemitToCity = reader.ReadAsString();
                        break;
                    case "RemitToCountry":
                        model.RemitToCountry = reader.ReadAsString();
                        break;
                    case "RemitToName":
                        model.RemitToName = reader.ReadAsString();
                        break;
                    case "RemitToPostalCode":
                        model.RemitToPostalCode = reader.ReadAsString();
                        break;
                    case "RemitToRegion":
                        model.RemitToRegion = reader.ReadAsString();
                        break;
                    case "RemitToSubRegion":
                        model.RemitToSubRegion = reader.ReadAsString();
                        break;
                    case "ReportAuthToken":
                        model.ReportAuthToken = reader.ReadAsString();
                        break;
                    case "ReportHeaderBackgroundColor":
                        model.ReportHeaderBackgroundColor = reader.ReadAsString();
                        break;
                    case "ReportHeaderBackgroundColorPrinter":
                        model.ReportHeaderBackgroundColorPrinter = reader.ReadAsString();
                        break;
                    case "ReportHeaderFontColor":
                        model.ReportHeaderFontColor = reader.ReadAsString();
                        break;
                    case "ReportHeaderFontColorPrinter":
                        model.ReportHeaderFontColorPrinter = reader.ReadAsString();
                        break;
                    case "ReportingServerPassword":
                        model.ReportingServerPassword = reader.ReadAsString();
                        break;
                    case "ReportingServerURL":
                        model.ReportingServerURL = reader.ReadAsString();
                        break;
                    case "ReportingServerUserName":
                        model.ReportingServerUserName = reader.ReadAsString();
                        break;
                    case "ReportLogoId":
                        model.ReportLogoId = reader.ReadAsInt32();
                        break;
                    case "RMACOGSAccountId":
                        model.RMACOGSAccountId = reader.ReadAsInt32();
                        break;
                    case "RMAEnabled":
                        model.RMAEnabled = reader.ReadAsBoolean();
                        break;
                    case "RMASalesAccountId":
                        model.RMASalesAccountId = reader.ReadAsInt32();
                        break;
                    case "RMAScrapAccountId":
                        model.RMAScrapAccountId = reader.ReadAsInt32();
                        break;
                    case "RMASrvLaborAccountId":
                        model.RMASrvLaborAccountId = reader.ReadAsInt32();
                        break;
                    case "RMASrvOffsetAccountId":
                        model.RMASrvOffsetAccountId = reader.ReadAsInt32();
                        break;
                    case "RMASrvRevAccountId":
                        model.RMASrvRevAccountId = reader.ReadAsInt32();
                        break;
                    case "S3BucketName":
                        model.S3BucketName = reader.ReadAsString();
                        break;
                    case "ScheduleEnabled":
                        model.ScheduleEnabled = reader.ReadAsBoolean();
                        break;
                    case "ScheduleOnePointOEnabled":
                        model.ScheduleOnePointOEnabled = reader.ReadAsBoolean();
                        break;
                    // The scheduler coordinates follow the same rule as Latitude and Longitude,
                    // with null becoming 0.0.
                    case "SchedulerLatitude":
                        model.SchedulerLatitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "SchedulerLongitude":
                        model.SchedulerLongitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "SchedulerRefreshInterval":
                        model.SchedulerRefreshInterval = reader.ReadAsInt32();
                        break;
                    // SchedulerZoom is defaulted to 0 on null, while SchedulerRefreshInterval just
                    // above stays nullable.
                    case "SchedulerZoom":
                        model.SchedulerZoom = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "SCInstallmentTask":
                        model.SCInstallmentTask = reader.ReadAsInt32();
                        break;
                    case "SCNewContractTask":
                        model.SCNewContractTask = reader.ReadAsInt32();
                        break;
                    case "SCRenewContractTask":
                        model.SCRenewContractTask = reader.ReadAsInt32();
                        break;
                    case "ServiceProCDN":
                        model.ServiceProCDN = reader.ReadAsString();
                        break;
                    // ServiceTechWarehouseIds is kept as one string. Any list inside it is not
                    // split or parsed here.
                    case "ServiceTechWarehouseIds":
                        model.ServiceTechWarehouseIds = reader.ReadAsString();
                        break;
                    // Another lowercase-first label. Only the exact key
                    // "showDebugWarningsAndErrors" sets this flag.
                    case "showDebugWarningsAndErrors":
                        model.showDebugWarningsAndErrors = reader.ReadAsBoolean();
                        break;
                    case "SKey":
                        model.SKey = reader.ReadAsString();
                        break;
                    // The credit threshold percentage is a double defaulted to 0 on null. It is
                    // stored as given, with no range check against 0 to 100.
                    case "SMCreditThresholdWarningPercent":
                        model.SMCreditThresholdWarningPercent = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "SMPriceMethod1":
                        model.SMPriceMethod1 = reader.ReadAsInt32();
                        break;
                    case "SMPriceMethod2":
                        model.SMPriceMethod2 = reader.ReadAsInt32();
                        break;
                    case "SMPriceMethod3":
                        model.SMPriceMethod3 = reader.ReadAsInt32();
                        break;
                    case "SMPriceMethod4":
                        model.SMPriceMethod4 = reader.ReadAsInt32();
                        break;
                    case "SPCOGSAccountId":
                        model.SPCOGSAccountId = reader.ReadAsInt32();
                        break;
                    case "SPSalesAccountId":
                        model.SPSalesAccountId = reader.ReadAsInt32();
                        break;
                    // SPSoftAllocation is the one boolean in this model collapsed with
                    // GetValueOrDefault. A null becomes false, whereas every other flag here keeps
                    // null.
                    case "SPSoftAllocation":
                        model.SPSoftAllocation = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "SPSrvLaborAccountId":
                        model.SPSrvLaborAccountId = reader.ReadAsInt32();
                        break;
                    case "SPSrvOffsetAccountId":
                        model.SPSrvOffsetAccountId = reader.ReadAsInt32();
                        break;
                    case "SPSrvRevAccountId":
                        model.SPSrvRevAccountId = reader.ReadAsInt32();
                        break;
                    case "STARAccountId":
                        model.STARAccountId = reader.ReadAsInt32();
                        break;
                    case "STARCashAccountId":
                        model.STARCashAccountId = reader.ReadAsInt32();
                        break;
                    case "STARFreightAccountId":
                        model.STARFreightAccountId = reader.ReadAsInt32();
                        break;
                    case "STARMiscChargeAccountId":
                        model.STARMiscChargeAccountId = reader.ReadAsInt32();
                        break;
                    case "STInvAssetAccountId":
                        model.STInvAssetAccountId = reader.ReadAsInt32();
                        break;
                    case "SupressCFSuperscript":
                        model.SupressCFSuperscript = reader.ReadAsBoolean();
                        break;
                    case "ToAddress":
                        model.ToAddress = reader.ReadAsString();
                        break;
                    // TokenDurationInHours defaults to 0 when null. Any code using it to compute
                    // an expiry receives a zero-hour duration in that case.
                    case "TokenDurationInHours":
                        model.TokenDurationInHours = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    // WebSessionTimeout stays nullable, so an absent timeout remains null rather
                    // than 0.
                    case "WebSessionTimeout":
                        model.WebSessionTimeout = reader.ReadAsInt32();
                        break;
                    case "WOCOGSAccountId":
                        model.WOCOGSAccountId = reader.ReadAsInt32();
                        break;
                    case "WOScrapAccountId":
                        model.WOScrapAccountId = reader.ReadAsInt32();
                        break;
                    case "WOSrvLaborAccountId":
                        model.WOSrvLaborAccountId = reader.ReadAsInt32();
                        break;
                    case "WOSrvOffsetAccountId":
                        model.WOSrvOffsetAccountId = reader.ReadAsInt32();
                        break;
                    case "WOSrvRecAccountId":
                        model.WOSrvRecAccountId = reader.ReadAsInt32();
                        break;
                    case "WOVarAccountId":
                        model.WOVarAccountId = reader.ReadAsInt32();
                        break;
                    case "WOWIPAccountId":
                        model.WOWIPAccountId = reader.ReadAsInt32();
                        break;
                    // Reached for every name without a matching case label, including ones that
                    // differ only in letter case from a known property.
                    default:
                        // StartsWith(string) is case-sensitive here. A UDF value is read with
                        // ReadAsString and stored under its full property name, and a repeated
                        // name overwrites the earlier entry. Other unknown properties go through
                        // Skip, which passes over the whole value, including any nested object or
                        // array, so the next Read lands on a property name.
                        if (propertyName.StartsWith("UDF"))
                            model.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                    break;
    }
}

// The reader now sits on the object's EndObject, or on the last token read if the input ran out.
return model;
        }

        /// <summary>
        /// Only the exact Settings type is accepted. Subclasses are not routed here.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Settings);
        }

        /// <summary>
        /// Because this returns false, Json.NET serializes Settings with its default handling
        /// rather than through this converter.
        /// </summary>
        public override bool CanWrite { get { return false; } }
    }
}
