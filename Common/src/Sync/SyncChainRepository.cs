/*
 * Builds a dictionary of sync chain objects keyed by identifier, filled once in the constructor,
 * and picks an ordered subset of them for a sync run. GetChain does the picking from app settings
 * and user permissions, then can narrow the result to chains that carry order data and to the
 * requested identifiers. A lookup of a missing key is reported to analytics and yields null
 * instead of throwing, and the result filtering drops those nulls. Dispose disposes every
 * contained chain and then empties the dictionary; a flag makes repeat calls do nothing.
 */
using Autofac;
using Common.Models.Generated;
using Pelravel.MobileServices;
using Common.Helpers;
using Common.Extensions;
using System.Linq;
using Common.Models;
using System;
using System.Collections.Generic;

namespace Common.Sync
{
    /// <summary>
    /// The repository is itself the dictionary, so the full Dictionary API is available on it; the
    /// entries it starts with are created in Initialize.
    /// </summary>
    public class SyncChainRepository : Dictionary<SyncChainIdentifier, SyncChain>, IDisposable
    {
        public SyncChainRepository()
            : base()
        {
            // The constructor is the only caller of Initialize, so a new instance always starts
            // with one chain per identifier registered there.
            Initialize();
        }

        /// <summary>
        /// Set once the first Dispose completes, so a second Dispose call neither re-disposes the
        /// chains nor clears again.
        /// </summary>
        protected bool IsDisposed { get; private set; }
        
        public void Dispose()
        {
            // All cleanup happens in Dispose(bool); this overload only starts it and then calls
            // GC.SuppressFinalize so the runtime skips finalization for this object.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool isDisposing)
        {
            // Chains are disposed before Clear because Clear drops the references to them, after
            // which they could no longer be reached and disposed.
            if (!IsDisposed)
            {
                PerformDisposeForCollection();
                Clear();
                IsDisposed = true;
            }
        }

        protected void PerformDisposeForCollection()
        {
            // An empty repository skips the loop entirely.
            if (this != null && this.Any())
            {
                foreach (var value in this.Values)
                {
                    // The null-conditional call skips entries whose value is null instead of
                    // throwing partway and leaving later chains undisposed.
                    value?.Dispose();
                }
            }
        }

        /// <summary>
        /// This private indexer is the one GetChain uses. A missing key returns null rather than
        /// throwing KeyNotFoundException, so that null can end up in the list GetChain builds.
        /// </summary>
        private SyncChain this[SyncChainIdentifier key] 
        {
            get 
            {
                SyncChain value = null;
                if (!this.TryGetValue(key, out value))
                {
                    // The event carries the missing key as a string, so a chain that was never
                    // registered shows up in analytics instead of failing the sync.
                    CrossAnalytics.Current.Track("MissingSyncChain", "SyncChainIdentifier", key.ToString());
                }
                return value;
            }
        }

        private void Initialize()
        {
            // Clearing first means that if Initialize were run on a filled repository, the Add
            // calls would start from empty instead of throwing on duplicate keys.
            Clear();

            //Order Data
            Add(SyncChainIdentifier.AppointmentAndOrder, new AppointmentAndOrderSyncChain(SyncChainIdentifier.AppointmentAndOrder, false));
            // Chains are registered under the same identifier they are constructed with; the
            // boolean arguments passed to some constructors are forwarded as is and not read
            // anywhere here.
            Add(SyncChainIdentifier.Attachment, new AttachmentSyncChain(SyncChainIdentifier.Attachment));
            Add(SyncChainIdentifier.Signature, new SignatureSyncChain(SyncChainIdentifier.Signature));
            Add(SyncChainIdentifier.OrderSegments, new OrderSegmentsSyncChain(SyncChainIdentifier.OrderSegments, false));
            Add(SyncChainIdentifier.OrderNote, new OrderNoteSyncChain(SyncChainIdentifier.OrderNote, false));
            Add(SyncChainIdentifier.EquipmentSending, new EquipmentSendingSyncChain(SyncChainIdentifier.EquipmentSending, false, false));
            Add(SyncChainIdentifier.OrderEquipmentRetrevial, new OrderEquipmentRetrevialSyncChain(SyncChainIdentifier.OrderEquipmentRetrevial));
            Add(SyncChainIdentifier.StaticEquipmentRetrieval, new StaticEquipmentRetrevialSyncChain(SyncChainIdentifier.StaticEquipmentRetrieval));
            Add(SyncChainIdentifier.RepairItem, new RepairItemSyncChain(SyncChainIdentifier.RepairItem));
            Add(SyncChainIdentifier.InspectionData, new InspectionResultSyncChain(SyncChainIdentifier.InspectionData, false));
            Add(SyncChainIdentifier.OrderLines, new OrderLinesSyncChain(SyncChainIdentifier.OrderLines, false));
            Add(SyncChainIdentifier.ActualTime, new ActualTimeSyncChain(SyncChainIdentifier.ActualTime, false));
            Add(SyncChainIdentifier.EquipmentMeter, new EquipmentMeterSyncChain(SyncChainIdentifier.EquipmentMeter, false));
            Add(SyncChainIdentifier.EquipmentMeterReading, new EquipmentMeterReadingsSyncChain(SyncChainIdentifier.EquipmentMeterReading, false));
            Add(SyncChainIdentifier.PurchaseOrder, new PurchaseOrderSyncChain(SyncChainIdentifier.PurchaseOrder, false));

            //Site Data
            Add(SyncChainIdentifier.TechLocation, new TechLocationSyncChain(SyncChainIdentifier.TechLocation));

            //Codes, Reference, History Data

            Add(SyncChainIdentifier.Codes, new CodeSyncChain(SyncChainIdentifier.Codes));
            Add(SyncChainIdentifier.InventoryWarehouse, new InventoryWarehouseSyncChain(SyncChainIdentifier.InventoryWarehouse));            
            Add(SyncChainIdentifier.Inventory, new InventorySyncChain(SyncChainIdentifier.Inventory));
            Add(SyncChainIdentifier.SerialNumber, new SerialNumberSyncChain(SyncChainIdentifier.SerialNumber, false));
            Add(SyncChainIdentifier.SerialNumberSending, new SerialNumberSendingSyncChain(SyncChainIdentifier.SerialNumberSending));
            Add(SyncChainIdentifier.History, new HistorySyncChain(SyncChainIdentifier.History));
            Add(SyncChainIdentifier.LocalizedLanguage, new LocalizedLanguageSyncChain(SyncChainIdentifier.LocalizedLanguage));
            Add(SyncChainIdentifier.FieldVisibilitySettings, new FieldVisibilitySettingsSyncChain(SyncChainIdentifier.FieldVisibilitySettings));
            Add(SyncChainIdentifier.Tax, new TaxSyncChain(SyncChainIdentifier.Tax));
            Add(SyncChainIdentifier.Widget, new WidgetSyncChain(SyncChainIdentifier.Widget));
            Add(SyncChainIdentifier.Payment, new PaymentSyncChain(SyncChainIdentifier.Payment));
            Add(SyncChainIdentifier.CellButton, new CellButtonSyncChain(SyncChainIdentifier.CellButton));
            Add(SyncChainIdentifier.Customer, new CustomerSyncChain(SyncChainIdentifier.Customer, false, false));
            Add(SyncChainIdentifier.OrderSegmentTask, new OrderSegmentTaskSyncChain(SyncChainIdentifier.OrderSegmentTask));
            
            //Static Data 

            Add(SyncChainIdentifier.EmployeeRegion, new EmployeeRegionSyncChain(SyncChainIdentifier.EmployeeRegion));
            Add(SyncChainIdentifier.InventoryAttachment, new InventoryAttachmentSyncChain(SyncChainIdentifier.InventoryAttachment));
            // StaticSyncChain is generic over the model type, so one class covers each plain
            // static table; Site at the end of this block is the only one constructed with true.
            Add(SyncChainIdentifier.Employee, new StaticSyncChain<Employee>(SyncChainIdentifier.Employee, false));
            Add(SyncChainIdentifier.ServiceTech, new StaticSyncChain<ServiceTech>(SyncChainIdentifier.ServiceTech, false));
            Add(SyncChainIdentifier.Inspection, new StaticSyncChain<Inspection>(SyncChainIdentifier.Inspection, false));
            Add(SyncChainIdentifier.InspectionPage, new StaticSyncChain<InspectionPage>(SyncChainIdentifier.InspectionPage, false));
            Add(SyncChainIdentifier.InspectionQuestion, new StaticSyncChain<InspectionQuestion>(SyncChainIdentifier.InspectionQuestion, false));
            Add(SyncChainIdentifier.InspectionQuestionChoice, new StaticSyncChain<InspectionQuestionChoice>(SyncChainIdentifier.InspectionQuestionChoice, false));
            Add(SyncChainIdentifier.InspectionQuestionChoiceList, new StaticSyncChain<InspectionQuestionChoiceList>(SyncChainIdentifier.InspectionQuestionChoiceList, false));
            Add(SyncChainIdentifier.InspectionSection, new StaticSyncChain<InspectionSection>(SyncChainIdentifier.InspectionSection, false));
            Add(SyncChainIdentifier.Task, new StaticSyncChain<Models.Generated.Task>(SyncChainIdentifier.Task, false));
            Add(SyncChainIdentifier.Warehouse, new StaticSyncChain<Models.Generated.Warehouse>(SyncChainIdentifier.Warehouse, false));
            Add(SyncChainIdentifier.Warranty, new StaticSyncChain<Warranty>(SyncChainIdentifier.Warranty, false));
            Add(SyncChainIdentifier.UserDefinedType, new StaticSyncChain<UserDefinedType>(SyncChainIdentifier.UserDefinedType, false));
            Add(SyncChainIdentifier.UserDefinedField, new StaticSyncChain<UserDefinedField>(SyncChainIdentifier.UserDefinedField, false));
            Add(SyncChainIdentifier.UserDefinedList, new StaticSyncChain<UserDefinedList>(SyncChainIdentifier.UserDefinedList, false));
            Add(SyncChainIdentifier.UserDefinedListValue, new StaticSyncChain<UserDefinedListValue>(SyncChainIdentifier.UserDefinedListValue, false));
            Add(SyncChainIdentifier.Site, new StaticSyncChain<Site>(SyncChainIdentifier.Site, true));
            Add(SyncChainIdentifier.ShipTo, new StaticSyncChain<ShipTo>(SyncChainIdentifier.ShipTo, false));
            Add(SyncChainIdentifier.SiteDetails, new StaticSyncChain<SiteDetails>(SyncChainIdentifier.SiteDetails, false));
            Add(SyncChainIdentifier.Resource, new StaticSyncChain<Models.Generated.Resource>(SyncChainIdentifier.Resource, false));
            Add(SyncChainIdentifier.Vendor, new StaticSyncChain<Vendor>(SyncChainIdentifier.Vendor, false));
            Add(SyncChainIdentifier.EquipmentPricing, new StaticSyncChain<EquipmentPricing>(SyncChainIdentifier.EquipmentPricing, false));
            Add(SyncChainIdentifier.Contracts, new StaticSyncChain<EquipmentContract>(SyncChainIdentifier.Contracts, false));
            Add(SyncChainIdentifier.AppointmentStatusProgression, new StaticSyncChain<AppointmentStatusProgression>(SyncChainIdentifier.AppointmentStatusProgression, false));
        }

        /// <summary>
        /// Returns chains in a fixed order: always-included chains, then ones enabled by settings
        /// or permissions, then a fixed tail. An empty ids array means no id filter. Example:
        /// GetChain(false, Attachment, Codes) adds Attachment because it was requested and Codes
        /// because it is unconditional, then keeps only those two. A requested id whose chain the
        /// settings did not add, such as History with history disabled, is silently absent.
        /// </summary>
        public IEnumerable<SyncChain> GetChain(bool onlyOrderData = false, params SyncChainIdentifier[] ids)
        {
            // These six chains are included no matter which settings or rights are active.
            var lst = new List<SyncChain>()
            {
                this[SyncChainIdentifier.AppointmentAndOrder],
                this[SyncChainIdentifier.OrderEquipmentRetrevial],
                this[SyncChainIdentifier.Signature],
                this[SyncChainIdentifier.OrderSegments],
                this[SyncChainIdentifier.Tax],
                this[SyncChainIdentifier.Warranty],
            };

            if (!SettingsAbstraction.Instance.RepairItemSkipContract)
            {
                // Contracts is added only when the RepairItemSkipContract setting is off.
                lst.Add(this[SyncChainIdentifier.Contracts]);
            }

            if(PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.View, RightState.Any))
            {
                lst.Add(this[SyncChainIdentifier.PurchaseOrder]);
                // Inventory is added here only when mobile inventory is off, because the
                // MobileInventoryEnabled block further down adds it in the other case; this way it
                // appears at most once in the list.
                if (!SettingsAbstraction.Instance.MobileInventoryEnabled)
                {
                    lst.Add(this[SyncChainIdentifier.Inventory]);
                }
                lst.Add(this[SyncChainIdentifier.Vendor]);
            }

            if (PermissionManager.Instance.HasRightAnyTarget<OrderSegmentTask>(RightAction.View, RightState.Any))
            {
                lst.Add(this[SyncChainIdentifier.OrderSegmentTask]);
            }

            // Attachment is the one chain added only when the caller names it in ids; no setting
            // brings it in.
            if (ids.Contains(SyncChainIdentifier.Attachment))
            {
                lst.Add(this[SyncChainIdentifier.Attachment]);
            }

            if (SettingsAbstraction.Instance.MobileOrderNotesEnabled)
                lst.Add(this[SyncChainIdentifier.OrderNote]);

            if (SettingsAbstraction.Instance.MobileHistoryEnabled)
                lst.Add(this[SyncChainIdentifier.History]);

            // Actual time is needed either for mobile labor or for the punch clock that starts and
            // stops on status changes.
            if (SettingsAbstraction.Instance.MobileLaborEnabled || SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange)
                lst.Add(this[SyncChainIdentifier.ActualTime]);

            // Repair items, equipment pricing and equipment sending are added together, and either
            // of the two settings is enough to include all three.
            if (SettingsAbstraction.Instance.MobileRepairItemsEnabled || SettingsAbstraction.Instance.MobileEquipmentEnabled)
            {
                lst.Add(this[SyncChainIdentifier.RepairItem]);
                lst.Add(this[SyncChainIdentifier.EquipmentPricing]);
                lst.Add(this[SyncChainIdentifier.EquipmentSending]);
            }

            // Order lines are used by several features, so any one of these four settings includes
            // them.
            if (SettingsAbstraction.Instance.MobileInventoryEnabled || SettingsAbstraction.Instance.MobileLaborEnabled || SettingsAbstraction.Instance.MobileTasksEnabled || SettingsAbstraction.Instance.MobileInspectionEnabled)
                lst.Add(this[SyncChainIdentifier.OrderLines]);

            if (SettingsAbstraction.Instance.MobileMeterReadingsEnabled)
            {
                lst.Add(this[SyncChainIdentifier.EquipmentMeter]);
                lst.Add(this[SyncChainIdentifier.EquipmentMeterReading]);
            }

            lst.Add(this[SyncChainIdentifier.Codes]);

            // CellButton needs both the roles-and-rights configuration and the BULK_INSPECT view
            // right; either alone is not enough.
            if (SettingsAbstraction.Instance.UseRolesAndRightsConfiguration && PermissionManager.Instance.HasRight(RightAction.View, null, "BULK_INSPECT", RightState.Any)) lst.Add(this[SyncChainIdentifier.CellButton]);

            if (SettingsAbstraction.Instance.MobileInventoryEnabled)
            {
                lst.Add(this[SyncChainIdentifier.Inventory]);
                lst.Add(this[SyncChainIdentifier.InventoryAttachment]);
                lst.Add(this[SyncChainIdentifier.InventoryWarehouse]);
                lst.Add(this[SyncChainIdentifier.Warehouse]);
            }

            if (SettingsAbstraction.Instance.MobileTasksEnabled)
                lst.Add(this[SyncChainIdentifier.Task]);

            if (SettingsAbstraction.Instance.MobileInspectionEnabled)
            {
                // Inspection results plus the six static inspection tables are added as one group,
                // so partial inspection data is never requested.
                lst.Add(this[SyncChainIdentifier.InspectionData]);
                lst.Add(this[SyncChainIdentifier.Inspection]);
                lst.Add(this[SyncChainIdentifier.InspectionQuestionChoice]);
                lst.Add(this[SyncChainIdentifier.InspectionQuestionChoiceList]);
                lst.Add(this[SyncChainIdentifier.InspectionPage]);
                lst.Add(this[SyncChainIdentifier.InspectionQuestion]);
                lst.Add(this[SyncChainIdentifier.InspectionSection]);
            }

            lst.Add(this[SyncChainIdentifier.AppointmentStatusProgression]);

            if(SettingsAbstraction.Instance.MobileCreateNewWorkOrder)
            {
                // Creating new work orders needs customers, sites, ship-to addresses and static
                // equipment on the device, so all four come in together.
                lst.Add(this[SyncChainIdentifier.Customer]);
                lst.Add(this[SyncChainIdentifier.Site]);
                lst.Add(this[SyncChainIdentifier.ShipTo]);
                lst.Add(this[SyncChainIdentifier.StaticEquipmentRetrieval]);
            }

            if (PermissionManager.Instance.HasRightAnyTarget<Models.Generated.Resource>(RightAction.View, RightState.Any))
            {
                lst.Add(this[SyncChainIdentifier.Resource]);
            }

            if(SettingsAbstraction.Instance.DivisionAndRegionEnabled)
            {
                lst.Add(this[SyncChainIdentifier.EmployeeRegion]);
            }

            // Comparing with true treats a null settings instance the same as the option being
            // off.
            if(SettingsAbstraction.Instance?.MobileAllowSyncSerialNumbers == true)
            {
                lst.Add(this[SyncChainIdentifier.SerialNumberSending]);
            }

            if(!string.IsNullOrWhiteSpace(SettingsAbstraction.Instance?.PaymentPartner))
            {
                // A partner value that is the text null in any letter case is treated as no
                // partner. For example "NULL" lowers to "null" and Payment is skipped, while
                // "Stripe" adds it.
                if (SettingsAbstraction.Instance?.PaymentPartner.ToLower() != "null")
                {
                    lst.Add(this[SyncChainIdentifier.Payment]);
                }
            }

            // From here on every chain is added unconditionally, in this order, after all the
            // conditional ones.
            lst.Add(this[SyncChainIdentifier.SerialNumber]);

            lst.Add(this[SyncChainIdentifier.FieldVisibilitySettings]);

            lst.Add(this[SyncChainIdentifier.UserDefinedType]);
            lst.Add(this[SyncChainIdentifier.UserDefinedField]);
            lst.Add(this[SyncChainIdentifier.UserDefinedList]);
            lst.Add(this[SyncChainIdentifier.UserDefinedListValue]);

            lst.Add(this[SyncChainIdentifier.TechLocation]);

            lst.Add(this[SyncChainIdentifier.Employee]);
            lst.Add(this[SyncChainIdentifier.ServiceTech]);

            lst.Add(this[SyncChainIdentifier.LocalizedLanguage]);
            lst.Add(this[SyncChainIdentifier.SiteDetails]);
            lst.Add(this[SyncChainIdentifier.Widget]);

            // With onlyOrderData, the test x?.ContainsOrderData == true drops null entries from
            // missing keys as well as chains that carry no order data.
            var allResults = onlyOrderData ? lst.Where(x => x?.ContainsOrderData == true) : lst.WhereNonNull();

            // When ids are given, the filtered result is copied into a list. Otherwise a deferred
            // query over lst is returned, and it is evaluated each time the caller enumerates it.
            return ids.Count() > 0 ? allResults.Where(x => ids.Contains(x.Id)).ToList() : allResults;
        }
    }
}
