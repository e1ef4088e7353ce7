using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Database;
using Common.Models.Generated;
using Common.Services;
using Microsoft.Extensions.Caching.Memory;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using SQLite;

namespace Common.Helpers
{
    public partial class LocalizedLabelRepository : ILLR, IViewModelLocalization, ICommonLocalization, IMediaLocalization, IDoubleCellLocalization, IViewLocalization, IOSSettingsLocalization
    {
        private IMemoryCache _memoryCache;
        private readonly Func<IMemoryCache> _cacheFunc;
        private const string DirtyPrefix = "Dirty";
        private const string DefaultPrefix = "Default";
        private const string enUsCode = "en-us";

        public double CacheTimeLimitInSeconds { get; set; }

        /// <summary>
        /// The factory is kept, not just its first result, because ClearCache calls it again to
        /// swap in a fresh cache. With no time limit given, entries slide for 30 minutes (1800
        /// seconds). CacheTimeLimitInSeconds is read each time an entry is created, so changing it
        /// later only affects entries created after the change.
        /// </summary>
        public LocalizedLabelRepository(Func<IMemoryCache> cacheFunc, double? timeLimitInSeconds = null)
        {
            // Json.NET rebuilds a repository that a dialog carries as its localization (its Android
            // fragment reads it back from the bundle) through this constructor with no factory: that
            // one keeps a cache of its own.
            _cacheFunc = cacheFunc ?? (() => new MemoryCache(new MemoryCacheOptions()));
            _memoryCache = _cacheFunc.Invoke();
            CacheTimeLimitInSeconds = timeLimitInSeconds ?? TimeSpan.FromMinutes(30).TotalSeconds;
        }

        private bool? GetIsDirtyValueFromCache(string key)
        {
            if (!_memoryCache.TryGetValue(key, out bool? val))
            {
                return null;
            }

            return val;
        }
        private bool CheckCacheWithIsDirtyKey(string key, Func<string, bool> factory, Func<string, string> keyModification = null)
        {
            // Entries are keyed by the label name without a trailing "Key", so "ServiceTechKey"
            // and "ServiceTech" share one flag. The flag then lives under "Dirty" + name, e.g.
            // "DirtyServiceTech", so it cannot clash with the text entry for the same label.
            key = key.EndsWith("Key", StringComparison.InvariantCulture) ? key.Substring(0, key.Length - 3) : key;
            key = DirtyPrefix + key;
            // A flag already cached is returned at once. Only a missing entry reaches the factory,
            // so a flag read once stays as it is until its sliding time runs out or ClearCache
            // replaces the cache.
            if (_memoryCache.TryGetValue(key, out bool? value) && value.HasValue)
            {
                return value.Value;
            }

            // GetOrCreate stores the factory's answer, false as well as true, so a label with no
            // database row is not queried again until the entry expires.
            return _memoryCache.GetOrCreate(keyModification != null ? keyModification(key) : key, entry =>
            {
                entry.SlidingExpiration = TimeSpan.FromSeconds(CacheTimeLimitInSeconds);

                return factory(key);
            });
        }
        private string GetValueFromCache(string key)
        {
            if (!_memoryCache.TryGetValue(key, out string val))
            {
                return null;
            }

            return val;
        }
        /// <summary>
        /// Returns the name a label is cached under, not its text. keyModification decides where
        /// the default text is stored. When it is set, the stripped name is returned and the text
        /// goes under the modified key. When it is null, the cached text itself is returned.
        /// </summary>
        private string CheckCacheWithKey(string key, Func<string, string> factory, Func<string, string> keyModification = null)
        {
            // "ServiceTechKey" becomes "ServiceTech". Names that do not end in "Key", such as
            // nameof(CallType), pass through unchanged.
            key = key.EndsWith("Key", StringComparison.InvariantCulture) ? key.Substring(0, key.Length - 3) : key;
            // The factory runs on every call, even when an entry already exists, because a blank
            // result must skip caching entirely.
            string valueToCache = factory == null ? string.Empty : factory(key);

            // I know that it is a little odd but, the cache has to be created first to then decide on the key
            // that will be used
            if (string.IsNullOrWhiteSpace(valueToCache))
            {
                // A null, empty or blank default is never cached. The caller still gets the
                // stripped name, and GetLabel then builds text from that name.
                return key;
            }
            // GetOrCreate keeps an existing entry, so the first default cached for a name stays
            // until it expires. A second call with different default text does not replace it.
            string val = _memoryCache.GetOrCreate(keyModification != null ? keyModification(key) : key, entry =>
            {
                entry.SlidingExpiration = TimeSpan.FromSeconds(CacheTimeLimitInSeconds);

                return valueToCache;
            });

            return keyModification == null ? val : key;
        }

        /// <summary>
        /// Writes the same text under both the plain name and "Default" + name. GetLabel reads the
        /// plain entry first, and PrivateGetLabel falls back to the default one when the database
        /// has no row. A blank value removes both entries and adds nothing, so the next GetLabel
        /// rebuilds the text from the database or from the name.
        /// </summary>
        private void UpdateOrAddCache(string key, Func<string, string> factory, Func<string, string> keyModification = null)
        {
            key = key.EndsWith("Key", StringComparison.InvariantCulture) ? key.Substring(0, key.Length - 3) : key;

            // Removing the entry first is needed because GetOrCreate below never overwrites an
            // existing value.
            if (_memoryCache.TryGetValue(key, out string item))
            {
                _memoryCache.Remove(key);
            }

            // The factory runs after the removal, so it cannot see the stale text through this
            // cache.
            string valueToCache = factory(key);
            // I know that it is a little odd but, the cache has to be created first to then decide on the key
            // that will be used
            if (!string.IsNullOrWhiteSpace(valueToCache))
            {
                _memoryCache.GetOrCreate(key, entry =>
                {
                    entry.SlidingExpiration = TimeSpan.FromSeconds(CacheTimeLimitInSeconds);

                    return valueToCache;
                });
            }

            // From here the same steps repeat for the default entry. Without them, a stale default
            // text would come back whenever the database lookup misses.
            key = DefaultPrefix + key;

            if (_memoryCache.TryGetValue(key, out item))
            {
                _memoryCache.Remove(key);
            }

            // I know that it is a little odd but, the cache has to be created first to then decide on the key
            // that will be used
            if (!string.IsNullOrWhiteSpace(valueToCache))
            {
                _memoryCache.GetOrCreate(key, entry =>
                {
                    entry.SlidingExpiration = TimeSpan.FromSeconds(CacheTimeLimitInSeconds);

                    return valueToCache;
                });
            }
        }
        /// <summary>
        /// Returns the stripped name, e.g. "ServiceTech" for "ServiceTechKey", and caches
        /// defaultVal under "DefaultServiceTech". Properties pass this name to GetLabel to get the
        /// translated text.
        /// </summary>
        protected string GetKey(string key, string defaultVal = null) => CheckCacheWithKey(key, k => defaultVal, keyToModify => DefaultPrefix + keyToModify);

        /// <summary>
        /// Returns the empty string for a null or empty key. Otherwise the first text resolved for
        /// a key is cached under that exact key. It can only be replaced by ReplaceOrAddLabel, by
        /// expiry, or by ClearCache.
        /// </summary>
        public string GetLabel(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            if (_memoryCache.TryGetValue(key, out string val))
            {
                return val;
            }

            // Only this GetOrCreate caches what PrivateGetLabel returns. PrivateGetLabel itself
            // never writes to the cache.
            return _memoryCache.GetOrCreate(key, entry =>
            {
                entry.SlidingExpiration = TimeSpan.FromSeconds(CacheTimeLimitInSeconds);

                return PrivateGetLabel(key);
            });
        }
        /// <summary>
        /// Replaces cached text only. The database row is not touched, so once the entries expire
        /// or are cleared, the database value applies again.
        /// </summary>
        public void ReplaceOrAddLabel(LocalizedLanguage label) => UpdateOrAddCache(label.Name, k => label.Value);

        /// <summary>
        /// Order of lookup: database row for the device language or US English, then the built-in
        /// default cached by GetKey, then text made from the name itself.
        /// </summary>
        private string PrivateGetLabel(string key)
        {
            // With no database connection, the lookup goes straight to the cached default.
            if (DM.CDB != null && TryGetLL(DM.CDB, key, out LocalizedLanguage ll))
            {
                return ll.Value;
            }

            string val = GetValueFromCache(DefaultPrefix + key);
            if (!string.IsNullOrWhiteSpace(val))
            {
                return val;
            }

            // "Id" alone is returned as it is, because trimming the suffix below would leave an
            // empty string.
            if (key == "Id")
            {
                return key;
            }

            // One trailing "Id" is dropped, then a space goes before each capital. For example,
            // "CustomerTypeId" becomes "CustomerType" and then "Customer Type". Each capital is
            // split, so "SMCostType" becomes "S M Cost Type".
            var newVal = key.EndsWith("Id", StringComparison.InvariantCulture) ? key.Substring(0, key.Length - 2) : key;
            return Regex.Replace(newVal, "([A-Z])", " $1").Trim();
        }
        /// <summary>
        /// Runs the query under the connection's synchronous lock, so it does not overlap other
        /// work on that connection. Any exception, including a missing table, yields false with res
        /// left null.
        /// </summary>
        private bool TryGetLL(MobileSQLiteAsyncConnection conn, string key, out LocalizedLanguage res)
        {
            res = null;
            if (conn == null)
            {
                return false;
            }

            try
            {
                var lockobj = conn.SyncConnection;

                using (lockobj.Lock())
                {
                    // A dotted key such as "Order.Status" also matches rows named by its last
                    // part, "Status". The query sorts longer names first, so the full-name row
                    // wins over the last-part row.
                    var keys = key.Split('.');
                    // The language is compared in lower case, matching the "en-us" constant, e.g.
                    // "EN-US" is read as "en-us".
                    var lang = CrossGlobalization.Current.SystemLanguage.ToLower();
                    // We are going to use this as the last fall back incase all other attempts to pull the label fail
                    var enUsCondition = lang != enUsCode ? $" OR Culture = \"{enUsCode}\"" : string.Empty;
                    // Name and culture are bound as parameters. Only the fixed "en-us" literal is
                    // put into the SQL text itself.
                    string q = keys.Count() == 1 ?
                        "SELECT * FROM LocalizedLanguage WHERE Name = ? AND (Culture = ?" + enUsCondition + ")" :
                        "SELECT * FROM LocalizedLanguage WHERE (Name = ? OR Name = ?) AND (Culture = ?" + enUsCondition + ") ORDER BY length(Name) DESC";
                    object[] args = keys.Count() == 1 ?
                        new object[] { key, lang } :
                        new object[] { key, keys.Last(), lang };

                    var resultList = lockobj.Query<LocalizedLanguage>(q, args);

                    LocalizedLanguage result = null;
                    // This branch is taken only when the device language is US English, so every
                    // row already has the right culture. A row that is not a back-office
                    // definition is preferred, in the order the query returned the rows.
                    if (resultList.Count > 1 && string.IsNullOrWhiteSpace(enUsCondition))
                    {
                        result = resultList.FirstOrDefault(x => !x.IsBackofficeDefinition);
                        if (result == null)
                        {
                            result = resultList.FirstOrDefault(x => x.IsBackofficeDefinition);
                        }
                    }
                    else
                    {
                        // The priority order is device language without back-office flag, then any
                        // device-language row, then US English without the flag, then any US
                        // English row. With no match at any step, the result is false and
                        // PrivateGetLabel falls back to the default.
                        result = resultList.FirstOrDefault(x => x.Culture == lang && !x.IsBackofficeDefinition);
                        if (result == null)
                        {
                            result = resultList.FirstOrDefault(x => x.Culture == lang);
                            if (result == null)
                            {
                                result = resultList.FirstOrDefault(x => x.Culture == enUsCode && !x.IsBackofficeDefinition);
                                if (result == null)
                                {
                                    result = resultList.FirstOrDefault(x => x.Culture == enUsCode);
                                }
                            }
                        }
                    }

                    res = result;
                    if (res != null)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                //It seems that the label table does not exist, we will continue therefore to resolve it by adding spaces before every Capitalized letter
            }

            return false;
        }

        /// <summary>
        /// Does nothing when there is no database connection. Otherwise it clears every IsDirty
        /// flag, then disposes and rebuilds the whole cache after that statement finishes. Cached
        /// texts, defaults and dirty flags all go together. The call does not wait for the update,
        /// so the old cache still answers until the continuation runs.
        /// </summary>
        public void ClearCache() => DM.CDB?.ExecuteAsync("UPDATE LocalizedLanguage SET IsDirty = 0").ContinueWith(t =>
        {
            // The continuation runs whether the update succeeded or failed, so the cache is
            // rebuilt in either case.
            _memoryCache?.Dispose();
            _memoryCache = _cacheFunc.Invoke();
        }).ConfigureAwait(false);

        /// <summary>
        /// The flag is cached under "Dirty" + the stripped name. A label with no database row
        /// counts as not dirty, and that false answer is cached too.
        /// </summary>
        public bool IsDirty(string labelKey) => CheckCacheWithIsDirtyKey(labelKey, k => TryGetLL(DM.CDB, labelKey, out LocalizedLanguage ll) && ll.IsDirty);

        #region CommonLocalization
        /// <summary>
        /// Gets the translated label for service tech.
        /// </summary>
        /// <value>The service tech.</value>
        public virtual string ServiceTech => GetLabel(ServiceTechKey);
        /// <summary>
        /// Gets the service tech key.
        /// </summary>
        /// <value>The service tech key.</value>
        public virtual string ServiceTechKey => GetKey("ServiceTechKey", "Service Tech");
        /// <summary>
        /// Gets the translated label for time labor code.
        /// </summary>
        /// <value>The time labor code.</value>
        public virtual string LaborCode => GetLabel(LaborCodeKey);
        /// <summary>
        /// Gets the time labor code key.
        /// </summary>
        /// <value>The time labor code key.</value>
        public virtual string LaborCodeKey => GetKey("LaborCodeKey", "Labor Code");
        /// <summary>
        /// Gets the translated label for time labor class.
        /// </summary>
        /// <value>The time labor class.</value>
        public virtual string LaborClass => GetLabel(LaborClassKey);
        /// <summary>
        /// Gets the time labor class key.
        /// </summary>
        /// <value>The time labor class key.</value>
        public virtual string LaborClassKey => GetKey("LaborClassKey", "Labor Class");
        /// <summary>
        /// Gets the time exception craft.
        /// </summary>
        /// <value>The craft.</value>
        public virtual string Craft => GetLabel(CraftKey);
        /// <summary>
        /// Gets the time exception craft key.
        /// </summary>
        /// <value>The craft key.</value>
        public virtual string CraftKey => GetKey("CraftKey", "Craft");
        /// <summary>
        /// Gets the labels of the call resolution.
        /// </summary>
        /// <value>The call resolution.</value>
        public virtual string CallResolution => GetLabel(CallResolutionKey);
        /// <summary>
        /// Gets the key of the call resolution.
        /// </summary>
        /// <value>The call resolution key.</value>
        public virtual string CallResolutionKey => GetKey("CallResolutionKey", "Resolution");

        /// <summary>
        /// Gets the call type key.
        /// </summary>
        /// <value>The call type key.</value>
        public virtual string CallTypeKey => GetKey(nameof(CallTypeKey), "Call Type");
        /// <summary>
        /// Gets the localized label of call type.
        /// </summary>
        /// <value>The call type.</value>
        public virtual string CallType => GetLabel(CallTypeKey);
        /// <summary>
        /// Gets the communication type.
        /// </summary>
        /// <value>The communication type.</value>
        public virtual string CommunicationType => GetLabel(CommunicationTypeKey);
        /// <summary>
        /// Gets the communication type key.
        /// </summary>
        /// <value>The communication type key.</value>
        public virtual string CommunicationTypeKey => GetKey(nameof(CommunicationTypeKey), "Com Type");
        /// <summary>
        /// Gets the note type.
        /// </summary>
        /// <value>The note type.</value>
        public virtual string NoteType => GetLabel(NoteTypeKey);
        /// <summary>
        /// Gets the lable for the note type key.
        /// </summary>
        /// <value>The note type key.</value>
        public virtual string NoteTypeKey => GetKey(nameof(NoteTypeKey), "Note Type");
        /// <summary>
        /// Gets the customer type.
        /// </summary>
        /// <value>The customer type.</value>
        public virtual string CustomerType => GetLabel(CustomerTypeKey);
        /// <summary>
        /// Gets the customer type key.
        /// </summary>
        /// <value>The customer type key.</value>
        public virtual string CustomerTypeKey => GetKey(nameof(CustomerTypeKey), "Customer Type");
        /// <summary>
        /// Gets the completed tech.
        /// </summary>
        /// <value>The completed tech.</value>
        public virtual string CompletedTech => GetLabel(CompletedTechKey);
        /// <summary>
        /// Gets the completed tech key.
        /// </summary>
        /// <value>The completed tech key.</value>
        public virtual string CompletedTechKey => GetKey(nameof(CompletedTechKey), "Completed Tech");
        /// <summary>
        /// Gets the source warehouse.
        /// </summary>
        /// <value>The source warehouse.</value>
        public virtual string SourceWarehouse => GetLabel(SourceWarehouseKey);
        /// <summary>
        /// Gets the source warehouse key.
        /// </summary>
        /// <value>The source warehouse key.</value>
        public virtual string SourceWarehouseKey => GetKey(nameof(SourceWarehouseKey), "Source Warehouse");
        /// <summary>
        /// Gets the call reason.
        /// </summary>
        /// <value>The call reason.</value>
        public virtual string CallReason => GetLabel(CallReasonKey);
        /// <summary>
        /// Gets the call reason key.
        /// </summary>
        /// <value>The call reason key.</value>
        public virtual string CallReasonKey => GetKey(nameof(CallReasonKey), "Reason");
        /// <summary>
        /// The order segment status
        /// </summary>
        /// <value>The order segment status.</value>
        public virtual string OrderSegmentStatus => GetLabel(OrderSegmentStatusKey);
        /// <summary>
        /// Gets the order segment status key.
        /// </summary>
        /// <value>The order segment status key.</value>
        public virtual string OrderSegmentStatusKey => GetKey(nameof(OrderSegmentStatusKey), "Order Segment Status");
        /// <summary>
        /// Gets the order line.
        /// </summary>
        /// <value>The order line.</value>
        public virtual string OrderLine => GetLabel(OrderLineKey);
        /// <summary>
        /// Gets the order line key.
        /// </summary>
        /// <value>The order line key.</value>
        public virtual string OrderLineKey => GetKey(nameof(OrderLineKey), "Order Line");
        /// <summary>
        /// Gets the label of Job.
        /// </summary>
        /// <value>The job.</value>
        public virtual string Job => GetLabel(JobKey);
        /// <summary>
        /// Gets the job key.
        /// </summary>
        /// <value>The job key.</value>
        public virtual string JobKey => GetKey(nameof(JobKey), "Job");
        /// <summary>
        /// Gets the label of modifier.
        /// </summary>
        /// <value>The modifier.</value>
        public virtual string Modifier => GetLabel(ModifierKey);
        /// <summary>
        /// Gets the modifier key.
        /// </summary>
        /// <value>The modifier key.</value>
        public virtual string ModifierKey => GetKey(nameof(ModifierKey), "Modifier");
        /// <summary>
        /// Gets the localized label of segment call type.
        /// </summary>
        /// <value>The segment call type.</value>
        public virtual string SegmentCallType => GetLabel(SegmentCallTypeKey);
        /// <summary>
        /// Gets the segment call type key.
        /// </summary>
        /// <value>The segment call type key.</value>
        public virtual string SegmentCallTypeKey => GetKey(nameof(SegmentCallTypeKey), "Segment Call Type");
        /// <summary>
        /// Gets the label of pay terms.
        /// </summary>
        /// <value>The pay terms.</value>
        public virtual string PayTerms => GetLabel(PayTermsKey);
        /// <summary>
        /// Gets the label key of pay terms.
        /// </summary>
        /// <value>The pay terms key.</value>
        public virtual string PayTermsKey => GetKey(nameof(PayTermsKey), "Pay Terms");


        /// <summary>
        /// Gets the localized label of the service management cost type.
        /// </summary>
        /// <value>The service management cost type.</value>
        public virtual string SMCostType => GetLabel(SMCostTypeKey);
        /// <summary>
        /// Gets the localization key of service management cost type.
        /// </summary>
        /// <value>The service management cost type key.</value>
        public virtual string SMCostTypeKey => GetKey(nameof(SMCostTypeKey), "SM Cost Type");
        /// <summary>
        /// Gets the label of revenue code.
        /// </summary>
        /// <value>The revenue code.</value>
        public virtual string RevenueCode => GetLabel(RevenueCodeKey);
        /// <summary>
        /// Gets the revenue code key.
        /// </summary>
        /// <value>The revenue code key.</value>
        public virtual string RevenueCodeKey => GetKey(nameof(RevenueCodeKey), "Revenue Code");



        #endregion

        #region MobileAppointmentsViewModel

        /// <summary>
        /// Gets the localization key of transition.
        /// </summary>
        public virtual string MobileAppointmentTransitioningKey => GetKey(nameof(MobileAppointmentTransitioningKey), "Transitioning...");
        /// <summary>
        /// Gets the localization key of saving.
        /// </summary>
        public virtual string MobileAppointmentSavingKey => GetKey(nameof(MobileAppointmentSavingKey), "Saving...");
        /// <summary>
        /// Gets the label syncing key.
        /// </summary>
        /// <value>The syncing key.</value>
        public virtual string MobileAppointmentSyncingKey => GetKey(nameof(MobileAppointmentSyncingKey), "Syncing...");
        /// <summary>
        /// Gets the localization key of starting a punch clock.
        /// </summary>
        public virtual string MobileAppointmentStartPunchClockKey => GetKey(nameof(MobileAppointmentStartPunchClockKey), "Starting Punch Clock...");
        /// <summary>
        /// Gets the localization key of stopping a punch clock.
        /// </summary>
        public virtual string MobileAppointmentStopPunchClockKey => GetKey(nameof(MobileAppointmentStopPunchClockKey), "Stopping Punch Clock...");
        /// <summary>
        /// Gets the localization key of appointment status
        /// </summary>
        public virtual string AppointmentStatusKey => GetKey(nameof(AppointmentStatusKey), "Appointment Status");
        /// <summary>
        /// Gets the localization key of assigned Tech
        /// </summary>
        public virtual string AssignedTechKey => GetKey(nameof(AssignedTechKey), "Assigned Tech");
        #endregion

        #region MainMobileViewModel
        /// <summary>
        /// Gets the localization key for the alert title when there is an upcoming maintenance period
        /// </summary>
        public virtual string MaintenanceAlertKey => GetKey(nameof(MaintenanceAlertKey), "Maintenance Alert");
        /// <summary>
        /// Gets the localization key for the maintenance message when the mobile app is undergoing maintenance. 
        /// </summary>
        public virtual string MaintenanceDuringAlertMessageKey => GetKey(nameof(MaintenanceDuringAlertMessageKey), "{0} is currently undergoing planned maintenance. The application is unavailable at this time. The planned maintenance is scheduled to end on {1}.");
        /// <summary>
        /// Gets the localization key for the maintenance message when there is 15 minutes before maintenance is set to begin
        /// </summary>
        public virtual string Maintenance15MinUntilAlertMessageKey => GetKey(nameof(Maintenance15MinUntilAlertMessageKey), "{0} will be undergoing planned maintenance soon. Make sure to save any changes and exit, as the system will be unavailable from {1} to {2}.");
        /// <summary>
        /// Gets the localization key for the maintenance message when the maintenance period will occur later on the day of message
        /// </summary>
        public virtual string MaintenanceDayOfAlertMessageKey => GetKey(nameof(MaintenanceDayOfAlertMessageKey), "{0} will be undergoing planned maintenance today.  The planned maintenance is scheduled from {1} to {2}.");
        /// <summary>
        /// Gets the localization key for the maintenance message when the maintenance period will occur tomorrow.
        /// </summary>
        public virtual string MaintenanceDayBeforeAlertMessageKey => GetKey(nameof(MaintenanceDayBeforeAlertMessageKey), "{0} will be undergoing planned maintenance tomorrow.  The planned maintenance is scheduled from {1} to {2}");
        #endregion

        #region Banner Formats
        /// <summary>
        /// Gets the localization for service management company key
        /// </summary>
        public virtual string ServiceManagementCompanyKey => GetKey(nameof(ServiceManagementCompanyKey), "Service Management Company: {0}");
        /// <summary>
        /// Gets the localization for inventory company key
        /// </summary>
        public virtual string InventoryCompanyKey => GetKey(nameof(InventoryCompanyKey), "Inventory Company");

        /// <summary>
        /// Gets the localization for completing an inspection for false positive inspections.
        /// </summary>
        public virtual string VistaInspectionNotesDefaultValueKey => GetKey(nameof(VistaInspectionNotesDefaultValueKey), "Inspection completed by mobile technician");

        #endregion

        #region Warehouse Banner
        /// <summary>
        /// The name ends in "Key", so GetKey returns "EMCO" and caches "EMCO" as its default under
        /// "DefaultEMCO".
        /// </summary>
        public virtual string EMCOKey => GetKey(nameof(EMCOKey), "EMCO");
        public virtual string ScopeKey => GetKey(nameof(ScopeKey), "Scope");
        /// <summary>
        /// Text resolves from the database for "EMCO". When there is no row, it uses the cached
        /// default. Reading EMCOKey first is what puts that default into the cache.
        /// </summary>
        public virtual string EMCO => GetLabel(EMCOKey);
        /// <summary>
        /// Gets the localized scope field for the banner
        /// </summary>
        /// <value>The Scope banner field</value>
        public virtual string Scope => GetLabel(ScopeKey);

        #endregion

        /// <summary>
        /// The "Key" suffix is removed, so the database row must be named
        /// "MobileUnknownServiceTech" for this text to be translated.
        /// </summary>
        public virtual string MobileUnknownServiceTechKey => GetKey(nameof(MobileUnknownServiceTechKey), "Unknown Service Tech");
        /// <summary>
        /// The text has one {0} placeholder. A translated value needs the same placeholder so that
        /// formatting still works.
        /// </summary>
        public virtual string MobileAreYouSureDeleteAllTimeEntriesKey => GetKey(nameof(MobileAreYouSureDeleteAllTimeEntriesKey), "Are you sure you want to delete all labor for {0}?\n You can tap on the cell to view all of the time entries for this tech and to delete individual ones.");
        public virtual string MobileThisOrderKey => GetKey(nameof(MobileThisOrderKey), "This Order");
        public virtual string MobileStartTimeRequiredDialogTitleKey => GetKey(nameof(MobileStartTimeRequiredDialogTitleKey), "Start Time Value Required");
        public virtual string MobileStartTimeRequiredDialogBodyKey => GetKey(nameof(MobileStartTimeRequiredDialogBodyKey), "The Start Time is a required value, so clearing the value is not allowed.");      
        public virtual string StartTimeKey => GetKey(nameof(StartTimeKey), "Start Time");
        public virtual string EndTimeKey => GetKey(nameof(EndTimeKey), "End Time");
        public virtual string MobileInvalidTimeEntryKey => GetKey(nameof(MobileInvalidTimeEntryKey), "Invalid Time Entry");
        public virtual string MobileStartTimeLaterThanEndTimeKey => GetKey(nameof(MobileStartTimeLaterThanEndTimeKey), "Start time cannot be later than end time!");
        public virtual string MobileEndTimeEarlierThanStartTimeKey => GetKey(nameof(MobileEndTimeEarlierThanStartTimeKey), "End time cannot be earlier than start time!");      
        public virtual string MobileEndTimeRequiredDialogTitleKey => GetKey(nameof(MobileEndTimeRequiredDialogTitleKey), "End Time Value Required");
        public virtual string MobileEndTimeRequiredDialogBodyKey => GetKey(nameof(MobileEndTimeRequiredDialogBodyKey), "The End Time is a required value, so clearing the value is not allowed.");
        public virtual string MobileEndTimeConfirmationMessageKey => GetKey(nameof(MobileEndTimeConfirmationMessageKey), "Are you sure that you want to set the end time to: \n{0}?\n\nOnce the value is set, then you can not modify the field again.");
        public virtual string TotalTimeKey => GetKey(nameof(TotalTimeKey), "Total Time");
        /// <summary>
        /// This name has no "Key" suffix, so the returned name is "MobileActualTimeDeleted"
        /// unchanged, and the row must use that exact name.
        /// </summary>
        public virtual string MobileActualTimeDeleted => GetKey(nameof(MobileActualTimeDeleted), "Actual Time Deleted.");
        public virtual string MobileActualTimeDeletedExpanded => GetKey(nameof(MobileActualTimeDeletedExpanded), "The Actual Time that corresponds to this Punch Clock has been deleted");
        public virtual string StartedKey => GetKey(nameof(StartedKey), "Started");
        public virtual string PunchClockStartedKey => GetKey(nameof(PunchClockStartedKey), "Punch Clock has been started.");
        public virtual string UnableToFindPunchClockKey => GetKey(nameof(UnableToFindPunchClockKey), "Unable to find associated Punch Clock.");
        public virtual string NoOrderNoteTypeFoundKey => GetKey(nameof(NoOrderNoteTypeFoundKey), "No order note type found");
        public virtual string EmptyOrderNoteContentsKey => GetKey(nameof(EmptyOrderNoteContentsKey), "No data found for the order note contents.");
        public virtual string MobileAddNoteKey => GetKey(nameof(MobileAddNoteKey), "Add Note");
        public virtual string MobilePhotoNoteKey => GetKey(nameof(MobilePhotoNoteKey), "Photo");
        public virtual string MobileSketchNoteKey => GetKey(nameof(MobileSketchNoteKey), "Sketch");
        public virtual string MobileNoteDetailsKey => GetKey(nameof(MobileNoteDetailsKey), "Tap to see note details.");     
        public virtual string ShouldAllowProxyKey => GetKey(nameof(ShouldAllowProxyKey), "Should allow app to use proxy?");        
        public virtual string MobileMenuKey => GetKey(nameof(MobileMenuKey), "Menu");
        public virtual string MobileCompleteKey => GetKey(nameof(MobileCompleteKey), "Complete");
        public virtual string MobileIncompleteKey => GetKey(nameof(MobileIncompleteKey), "Incomplete");
        public virtual string MobileAddKey => GetKey(nameof(MobileAddKey), "Add");
        public virtual string MobileUnknownKey => GetKey(nameof(MobileUnknownKey), "Unknown");


        public virtual string MobileShortTechnicianKey => GetKey(nameof(MobileShortTechnicianKey), "Tech");
        /// <summary>
        /// Gets the localized item key.
        /// </summary>
        /// <value>The mobile item key</value>
        public virtual string MobileItemKey => GetKey(nameof(MobileItemKey), "Item");
        /// <summary>
        /// Gets the localized order line key.
        /// </summary>
        /// <value>The mobile order line key</value>
        public virtual string MobileOrderLineKey => GetKey(nameof(MobileOrderLineKey), "OrderLine");
        /// <summary>
        /// Gets the localized line key.
        /// </summary>
        /// <value>The mobile line key</value>
        public virtual string MobileLineKey => GetKey(nameof(MobileLineKey), "Line");

        /// <summary>
        /// Long verbatim default text. Whitespace-only text would not be cached, but this text is
        /// always kept.
        /// </summary>
        public virtual string MobileInsightsDescriptionKey => GetKey(nameof(MobileInsightsDescriptionKey),
            @"This application collects diagnostic information regarding application crashes and performance. This information is only used to improve the stability and speed of the app, and not for any tracking or solicitation purposes. If you do not wish to provide this information due to privacy concerns, please be aware that our ability to diagnose and correct any issues may be impaired.");

        public virtual string MobileEmailDataExportTitleKey => GetKey(nameof(MobileEmailDataExportTitleKey), "Data Export");
        public virtual string MobileEmailDataExportDescriptionKey => GetKey(nameof(MobileEmailDataExportDescriptionKey), "Please enter additional information here");
        /// <summary>
        /// Gets the localized label of technician.
        /// </summary>
        /// <value>The mobile technician.</value>
        public virtual string MobileTechnicianKey => GetKey(nameof(MobileTechnicianKey), "Technician");
        /// <summary>
        /// Gets the localized label of yesterday.
        /// </summary>
        /// <value>The mobile yesterday key.</value>
        public virtual string MobileYesterdayKey => GetKey(nameof(MobileYesterdayKey), "Yesterday");
        /// <summary>
        /// Gets the localized label of today.
        /// </summary>
        /// <value>The mobile today key.</value>
        public virtual string MobileTodayKey => GetKey(nameof(MobileTodayKey), "Today");
        /// <summary>
        /// Gets the localized label of tomorrow.
        /// </summary>
        /// <value>The mobile tomorrow key.</value>
        public virtual string MobileTomorrowKey => GetKey(nameof(MobileTomorrowKey), "Tomorrow");
        /// <summary>
        /// Gets the localized picture key.
        /// </summary>
        /// <value>The mobile picture key</value>
        public virtual string MobilePictureKey => GetKey(nameof(MobilePictureKey), "Picture");
        /// <summary>
        /// Gets the localized MapTypeKey.
        /// </summary>
        /// <value>The MapTypeKey key</value>
        public virtual string MapTypeKey => GetKey(nameof(MapTypeKey), "Map Type");
        /// <summary>
        /// Gets the localized unscheduled key.
        /// </summary>
        public virtual string UnscheduledKey => GetKey(nameof(UnscheduledKey), "Unscheduled");

        /// <summary>
        /// Gets the localized Deleted User key.
        /// </summary>
        /// <value>The mobile deleted user.</value>
        public virtual string MobileDeletedUserKey => GetKey(nameof(MobileDeletedUserKey), "Deleted User");
        /// <summary>
        /// Gets the localized created user key.
        /// </summary>
        /// <value>The created user label.</value>
        public virtual string CreatedUserKey => GetKey(nameof(CreatedUserKey), "Created User");
        /// <summary>
        /// Gets the localized text key.
        /// </summary>
        /// <value>The service mobile text key.</value>
        public virtual string MobileTextNoteKey => GetKey(nameof(MobileTextNoteKey), "Text");
        /// <summary>
        /// Gets the localized priority key.
        /// </summary>
        /// <value>The priority key.</value>
        public virtual string PriorityKey => GetKey(nameof(PriorityKey), "Priority");
        /// <summary>
        /// Gets the localized description key.
        /// </summary>
        /// <value>The description key.</value>
        public virtual string DescriptionKey => GetKey(nameof(DescriptionKey), "Description");
        /// <summary>
        /// Gets the localized comments key.
        /// </summary>
        /// <value>The note comments key.</value>
        public virtual string CommentsKey => GetKey(nameof(CommentsKey), "Comments");

        /// <summary>
        /// Gets the localized barcode scanning guidance label.
        /// </summary>
        public virtual string MobileBarcodeScannerPageBottomKey => GetKey(nameof(MobileBarcodeScannerPageBottomKey),
            "Hold your camera about \n3 to 6 inches away from the barcode");

        /// <summary>
        /// Gets the mobile copied key.
        /// </summary>
        /// <value>The mobile copied key.</value>
        public virtual string MobileCopiedKey => GetKey(nameof(MobileCopiedKey), "Copied");
        /// <summary>
        /// Gets the mobile copied phone number key.
        /// </summary>
        /// <value>The mobile copied phone number key.</value>
        public virtual string MobileCopiedPhoneNumberKey => GetKey(nameof(MobileCopiedPhoneNumberKey), "You have copied the number to your clipboard");
        /// <summary>
        /// Gets the mobile unable to copy phone number key.
        /// </summary>
        /// <value>The mobile unable to copy phone number key.</value>
        public virtual string MobileUnableToCopyPhoneNumberKey => GetKey(nameof(MobileUnableToCopyPhoneNumberKey), "Unable to copy the phone number");
        /// <summary>
        /// Gets the mobile segment flat rate key.
        /// </summary>
        /// <value>The mobile segment flat rate key.</value>
        public virtual string MobileSegmentFlatRateKey => GetKey(nameof(MobileSegmentFlatRateKey), "Segment Flat Rate");
        /// <summary>
        /// Gets the mobile inventory flat rate key.
        /// </summary>
        /// <value>The mobile inventory flat rate key.</value>
        public virtual string MobileInventoryFlatRateKey => GetKey(nameof(MobileInventoryFlatRateKey), "Inventory Flat Rate");
        /// <summary>
        /// Gets the mobile service tech flat rate key.
        /// </summary>
        /// <value>The mobile service tech flat rate key.</value>
        public virtual string MobileServiceTechFlatRateKey => GetKey(nameof(MobileServiceTechFlatRateKey), "ServiceTech Flat Rate");
        /// <summary>
        /// Gets the mobile inspection flat rate key.
        /// </summary>
        /// <value>The mobile inspection flat rate key.</value>
        public virtual string MobileInspectionFlatRateKey => GetKey(nameof(MobileInspectionFlatRateKey), "Inspection Flat Rate");
        /// <summary>
        /// Gets the mobile task flat rate key.
        /// </summary>
        /// <value>The mobile task flat rate key.</value>
        public virtual string MobileTaskFlatRateKey => GetKey(nameof(MobileTaskFlatRateKey), "Task Flat Rate");

        /// <summary>
        /// Gets the mobile update key.
        /// </summary>
        /// <value>The mobile update key.</value>
        public virtual string MobileNewDataKey => GetKey(nameof(MobileNewDataKey), "Appointment(s) Updated");

        /// <summary>
        /// Gets the mobile new data time to sync key.
        /// </summary>
        /// <value>The mobile new data time to sync key.</value>
        public virtual string MobileNewDataTimeToSyncKey => GetKey(nameof(MobileNewDataTimeToSyncKey), "Some changes have been made to your appointments, please sync to check it out.");
        /// <summary>
        /// Gets the contact home office key.
        /// </summary>
        /// <value>The contact home office key.</value>
        public virtual string ContactHomeOfficeKey => GetKey(nameof(ContactHomeOfficeKey), "Please contact your home office");

        /// <summary>
        /// Gets the mobile invalid URL key.
        /// </summary>
        /// <value>The mobile invalid URL key.</value>
        public virtual string MobileInvalidURLMessageKey => GetKey(nameof(MobileInvalidURLMessageKey), "You do not have a valid URL");
        /// <summary>
        /// The name returned is "RequestTimeout", and the default text is cached under
        /// "DefaultRequestTimeout".
        /// </summary>
        public virtual string RequestTimeoutKey => GetKey(nameof(RequestTimeoutKey), "The attempted operation was unable to complete within the allocated time");

        /// <summary>
        /// Message for being behind version
        /// </summary>
        public virtual string BehindVersionKey => GetKey(nameof(BehindVersionKey), "The version of {0} you are using is out of date. Please upgrade {0} to the latest version to stop seeing this message.");
        /// <summary>
        /// Title for being behind version
        /// </summary>
        public virtual string BehindVersionTitleKey => GetKey(nameof(BehindVersionTitleKey), "Version Out Of Date");

        /// <summary>
        /// Gets the label for creating a repair item from a piece of equipment
        /// </summary>
        public virtual string MakeRepairItemFromEquipmentButtonKey => GetKey(nameof(MakeRepairItemFromEquipmentButtonKey), "Save Repair Item");

        /// <summary>
        /// Gets the label of creating a repair item from a piece of equipment
        /// </summary>
        public virtual string MakeRepairItemFromEquipmentDialogKey => GetKey(nameof(MakeRepairItemFromEquipmentDialogKey), "Saving Repair Item.");

        /// <summary>
        /// The default needs three format arguments, {0} to {2}. A translation that drops one still
        /// formats, but leaves that value out of the message.
        /// </summary>
        public virtual string EquipmentNotFoundKey => GetKey(nameof(EquipmentNotFoundKey), "The {0} record was not able to be found with the ID of {1}, and here is the order ID = {2}");

        public virtual string ChooseAnActionKey => GetKey(nameof(ChooseAnActionKey), "Choose An Action");

        public virtual string MissingDataKey => GetKey(nameof(MissingDataKey), "Missing/Unknown Data");

        public virtual string MissingDataDetailsKey => GetKey(nameof(MissingDataDetailsKey), "This item cannot be opened due to missing data. Please sync or pull to refresh.");

        /// <summary>
        /// Reading BlockAddWhenMissingDataKey first caches the "Add Unavailable" default. That is
        /// why the label still has text when the database has no row for "BlockAddWhenMissingData".
        /// </summary>
        public virtual string BlockAddWhenMissingData => GetLabel(BlockAddWhenMissingDataKey);

        public virtual string BlockAddWhenMissingDataKey => GetKey(nameof(BlockAddWhenMissingDataKey), "Add Unavailable");

        /// <summary>
        /// The text comes from whatever name BlockAddWhenMissingDataDetailsKey returns. When no
        /// database row or cached default matches, the text is built from that name by splitting it
        /// at capitals.
        /// </summary>
        public virtual string BlockAddWhenMissingDataDetails => GetLabel(BlockAddWhenMissingDataDetailsKey);
    }
}
