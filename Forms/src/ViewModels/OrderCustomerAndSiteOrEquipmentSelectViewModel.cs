/*
 * A pick-list view model for choosing customer sites, equipment, or both. The constructor flags
 * decide which kinds are listed. Each search runs a count query and a data query for every enabled
 * kind. The SQL is built from search words, the tech's regions and, in Vista mode, a company
 * filter, and each row is wrapped in an entity cell. Tapping a cell toggles IsAdded. The base
 * receives an IsAdded test and SelectorFunction, which maps a cell to a (site id, equipment id)
 * pair. CurrentTech is loaded lazily and shared by region lookups and customer creation, while
 * _isCustomerBeingCreated and the app's picker flag make the page skip its base appear and
 * disappear handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
    [ViewType(typeof(OrderCustomerAndSiteOrEquipmentSelectPage), typeof(EntityCell))]
    public class OrderCustomerAndSiteOrEquipmentSelectViewModel : PickListViewModel<Tuple<int, int>, ICellViewModel>
    {
        /// <summary>
        /// Null until RefreshCurrentTech first runs, which happens during the first search or the
        /// first customer creation. After that it is reused, and its regions are reset on every
        /// query.
        /// </summary>
        private ServiceTech CurrentTech;
        /// <summary>
        /// Set once in the constructor. It decides whether customer/site queries run, and whether
        /// the equipment query halves its row limit to share space with them.
        /// </summary>
        protected bool IsCustomerSelectionEnabled { get; set; }
        /// <summary>
        /// Set once in the constructor. It decides whether equipment queries run, whether barcode
        /// scanning is offered, and whether the customer/site query halves its limit.
        /// </summary>
        protected bool IsEquipmentSelectionEnabled { get; set; }
        private string _placeHolderText = LLR.Instance.Search;
        private string _resultsLabel = string.Empty;
        private bool _resultsLabelVisible;
        private string _newCustomerText;
        /// <summary>
        /// Set as soon as customer creation starts. It is cleared only when OnViewAppearing runs
        /// without a picker showing, and while it is set OnViewDisappearing skips the base call.
        /// </summary>
        private bool _isCustomerBeingCreated;
        private ICommand _newCustomerCommand;
        private bool _isNewCustomerCreationVisible;

        public OrderCustomerAndSiteOrEquipmentSelectViewModel(bool? allowCustomerSelection, bool? allowCustomerCreation, bool? allowEquipmentSelection, bool singleSelect = true) : 
            base(x => x != null && x.IsAdded, SelectorFunction)
        {
            // Null arguments fall back to: customer selection on, customer creation hidden,
            // equipment selection off.
            IsCustomerSelectionEnabled = allowCustomerSelection ?? true;
            IsNewCustomerCreationVisible = allowCustomerCreation ?? false;
            IsEquipmentSelectionEnabled = allowEquipmentSelection ?? false;

            // The title joins the enabled kinds. With both enabled it reads like "Customer/Site or
            // Equipment" (localized parts). With only equipment it is just the equipment text, and
            // with neither it is empty.
            this.SetTitle($"{(IsCustomerSelectionEnabled ? (LLR.Instance.Customer + "/" + LLR.Instance.Site) : string.Empty)}{(IsCustomerSelectionEnabled && IsEquipmentSelectionEnabled ? " or " : string.Empty)}{(IsEquipmentSelectionEnabled ? LLR.Instance.Equipment : string.Empty)}");
            ShowCancel = true;
            // Cancelling simply pops this page off the navigation stack.
            CancelActionWithToken = async t =>
            {
                await FormsNavigator.Instance.PopAsync();
            };

            // Scanning is offered only for equipment picking, and only on a device that reports a
            // rear camera.
            BarCodeScanEnabled = IsEquipmentSelectionEnabled && CrossHardwareInfo.Current.HasRearCamera;
            _newCustomerText = LLR.Instance.CreateCustomer;
        }

        /// <summary>
        /// Text searches go through the full search, so the item count, placeholder and results
        /// label are refreshed along with the list.
        /// </summary>
        protected override Task PerformTextSearch()
        {
            return ExecuteSearchCommand();
        }

        public string PlaceHolderText
        {
            get { return _placeHolderText; }
            set { SetProperty(ref _placeHolderText, value); }
        }

        public string ResultsLabel
        {
            get
            {
                return _resultsLabel;
            }
            set
            {
                // The change callback keeps ResultsLabelVisible in step with the text, so an empty
                // label hides itself.
                SetProperty(ref _resultsLabel, value, OnResultsLabelChanged);
                ;
            }
        }

        private void OnResultsLabelChanged(string newValue)
        {
            ResultsLabelVisible = !string.IsNullOrEmpty(newValue);
        }


        public bool ResultsLabelVisible
        {
            get { return _resultsLabelVisible; }
            set { SetProperty(ref _resultsLabelVisible, value); }
        }
        public string NewCustomerText
        {
            get { return _newCustomerText; }
            set { SetProperty(ref _newCustomerText, value); }
        }

        /// <summary>
        /// The command is created on first access and cached in the field, so bindings always see
        /// the same instance.
        /// </summary>
        public ICommand NewCustomerCommand => _newCustomerCommand ?? (_newCustomerCommand = new AsyncRelayCommand(CreateNewCustomer));

        public bool IsNewCustomerCreationVisible
        {
            get { return _isNewCustomerCreationVisible; }
            set { SetProperty(ref _isNewCustomerCreationVisible, value); }
        }

        

        /// <summary>
        /// The flag is set before any await, so if the page disappears while the creation screen
        /// opens, base teardown is skipped. On the missing-data path the method returns with the
        /// flag still set until the page next appears.
        /// </summary>
        private async Task CreateNewCustomer(CancellationToken token = default(CancellationToken))
        {
            _isCustomerBeingCreated = true;
            if(CurrentTech == null)
            {
                await RefreshCurrentTech();
            }

            if (await MissingDataHelper.IsCustomerMissingDataForAdd(CurrentTech))
            {
                await FormsDialoger.Instance.AlertMissingDataOnAdd();
                return;
            }

            await EntityCreator.CreateNewCustomer(CurrentTech);
        }

        /// <summary>
        /// Cells that are not EntityCellViewModel map to (-1, -1). An equipment cell with EntityId
        /// 42 maps to (0, 42). Any other entity cell, for example a customer/site cell built with
        /// SiteId 7, maps to (7, 0).
        /// </summary>
        private static Func<ICellViewModel, Tuple<int, int>> SelectorFunction = x =>
        {
            var cell = x as EntityCellViewModel;
            if (cell == null)
            {
                return new Tuple<int, int>(-1, -1);
            }

            var isEquipment = cell.ItemTypeString == "equipment";
            return new Tuple<int, int>(isEquipment ? 0 : cell.EntityId, isEquipment ? cell.EntityId : 0);
        };

        /// <summary>
        /// A tap only flips IsAdded on entity cells; any other cell type is ignored.
        /// </summary>
        protected override async Task OnBaseViewModelSelected(ICellViewModel e)
        {
            
           var item = e as EntityCellViewModel;

            if(item == null)
            {
                return;
            }

            item.IsAdded = !item.IsAdded;
        }

        /// <summary>
        /// The credit-hold gate applies only in Vista mode. Outside it, or when the customer is not
        /// on hold, control goes straight to the base.
        /// </summary>
        protected override async Task OnSelectedItemChangedAsync(ICellViewModel e)
        {
            if (SettingsAbstraction.Instance.IsVista)
            {
                var eCell = e as EntityCellViewModel;
                if (eCell == null)
                {
                    return;
                }

                var customerMessage = string.Empty;
                var customerNumber = string.Empty;
                var onCreditHold = false;
                // ItemTypeString decides how SourceObject is cast. Any value other than
                // "equipment" is read as a customer/site row.
                if (eCell.ItemTypeString == "equipment")
                {
                    var equip = eCell.SourceObject as EquipmentAndSiteAndCustomer;
                    onCreditHold =  equip?.CreditHold == true;
                    customerNumber = equip?.CustomerName;
                    if (onCreditHold)
                    {
                        customerMessage =
                            string.Format(LLR.Instance.MobileCreateOrderForCreditHoldCustomerEquipmentMessage,
                                equip?.CustomerName,
                                equip?.InventoryNumber);
                    }
                }
                else
                {
                    var site = eCell.SourceObject as CustomerAndSite;
                    onCreditHold = site?.CreditHold == true;
                    customerNumber = site?.CustomerName;
                    if (onCreditHold)
                    {
                        customerMessage =
                            string.Format(LLR.Instance.MobileCreateOrderForCreditHoldCustomerSiteMessage, site?.CustomerName, site?.SiteName);
                    }
                }

                // A user with the right to add orders gets a Yes/No prompt, and answering No stops
                // the selection. A user without that right sees an explanation that includes the
                // customer name, and the selection is always stopped.
                if (onCreditHold)
                {
                    if (PermissionManager.Instance.HasRight<Order>(RightAction.Add, RightState.Any))
                    {
                        if (!await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Confirm, customerMessage, LLR.Instance.Yes, LLR.Instance.No))
                        {
                            return;
                        }
                    }
                    else
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotCreateWorkOrder, string.Format(LLR.Instance.MobileCannotCreateWorkOrderCreditHoldMessage, customerNumber), LLR.Instance.Ok);
                        return;
                    }
                }

            }

            await base.OnSelectedItemChangedAsync(e);
        }

        /// <summary>
        /// Returning to this page from customer creation or a picker must not trigger the base
        /// disappear handling.
        /// </summary>
        public override Task OnViewDisappearing()
        {
            if (_isCustomerBeingCreated || MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }
            else
            {
                return base.OnViewDisappearing();
            }
        }

        /// <summary>
        /// Coming back from a picker only clears the picker flag. Any other appearance ends a
        /// pending customer creation and then runs the base handling.
        /// </summary>
        public override Task OnViewAppearing()
        {
            if(MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }
            else
            {
                _isCustomerBeingCreated = false;
                return base.OnViewAppearing();
            }
        }

        /// <summary>
        /// The count runs first, because it feeds both the placeholder and the results label. The
        /// count queries have no LIMIT, so count is the full match total across enabled kinds. The
        /// third argument is items.Count when fewer rows came back than matched, and otherwise the
        /// limit. Example: with limit 50, count 120 and 50 rows, 50 is passed; with count 10 and 10
        /// rows, 50 is passed.
        /// </summary>
        protected override async Task ExecuteSearchCommand(CancellationToken token = default(CancellationToken))
        {
            var limit = SettingsAbstraction.Instance.MobileCustomerSiteListLimit;
            var count = await CountItems(SearchText, limit);
            PlaceHolderText = string.Format("{0} {1} items", LLR.Instance.Search, count);
            var items = await SearchForItems(SearchText, limit);
            UpdateResultsLabel(SearchText, count, items.Count < count ? items.Count : limit);
            await ResetAsync(items);
        }

        /// <summary>
        /// With no search text: if count is below limit, all results are shown; otherwise the label
        /// says limit items are shown (count 50, limit 50 takes that branch). With search text: if
        /// count exceeds limit, the label reads like "limit of count"; otherwise a singular form is
        /// used for exactly one result and a plural form for anything else, zero included.
        /// </summary>
        private void UpdateResultsLabel(string searchText, int count, int limit)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                ResultsLabel = count < limit ? LLR.Instance.MobileShowingAllResults : string.Format(LLR.Instance.MobileShowingItems, limit);
            }
            else
            {
                if (count > limit)
                {
                    ResultsLabel = string.Format(LLR.Instance.MobileInventoryShowingLimitOfResults, limit, count);
                }
                else
                {
                    if (count == 1)
                    {
                        ResultsLabel = string.Format(LLR.Instance.MobileInventoryShowingResult, count);
                    }
                    else
                    {
                        ResultsLabel = string.Format(LLR.Instance.MobileInventoryShowingResults, count);
                    }
                }
            }
        }

        /// <summary>
        /// Adds together the totals of each enabled kind; with neither kind enabled it returns 0.
        /// The limit is passed through, but count queries do not use it.
        /// </summary>
        protected virtual async Task<int> CountItems(string searchString, int limit)
        {
            var retval = 0;
            //Get customer count
            if (IsCustomerSelectionEnabled)
            {
                retval += await CustomerAndSiteCountQuery(searchString, limit);
            }

            if (IsEquipmentSelectionEnabled)
            {
                retval += await EquipmentCountQuery(searchString, limit);
            }
            return retval;
        }

        /// <summary>
        /// Customer/site cells always come before equipment cells in the returned list. Each kind
        /// is capped separately by its own query.
        /// </summary>
        protected virtual async Task<List<ICellViewModel>> SearchForItems(string searchString, int limit)
        {
            var retval = new List<ICellViewModel>();

            if (IsCustomerSelectionEnabled)
            {
                var customers = await CustomerAndSiteDataQuery(searchString, limit);
                retval.AddRange(customers.Select(GetCustomerWithSiteCellViewModel));
            }

            if (IsEquipmentSelectionEnabled)
            {
                var equipment = await EquipmentDataQuery(searchString, limit);
                retval.AddRange(equipment.Select(GetEquipmentCellViewModel));
            }
            return retval;
        }

        /// <summary>
        /// Placeholders are positional. Search words append their values to args in the same order
        /// as the ? marks they add, so callers must pass a fresh list and run it with this exact
        /// query text.
        /// </summary>
        private string GetCustomerAndSiteQuery(string searchString, int limit, bool searchForData, IEnumerable<int> regions, List<object> args)
        {
            var columnsPulled = searchForData ? @"c.Id as CustomerId, c.CustomerName, c.CustomerNumber, c.CreditHold, cs.Id as SiteId, cs.SiteName, cs.ShipToId, cs.SiteNumber, st.ShipToRegionId " : @"COUNT(1) ";
            var companyQuery = "";
            var regionQuery = "";
            // Integer halving when both kinds are listed: a limit of 50 gives 25 rows here, and 51
            // gives 25 as well.
            var queryLimit =IsEquipmentSelectionEnabled ? limit / 2 : limit;
            var searchQuery = GetCustomerSearchQuerySection(searchString, args);


            // In Vista mode rows are restricted to the company code from IVistaCompanyFinder. Job
            // sites are excluded, as is any site whose id equals the customer's BillToId.
            if(SettingsAbstraction.Instance.IsVista)
            {
                var companyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
                companyQuery = $"AND c.{nameof(VistaCompanyInfo.VistaSMCo)} = {companyFinder.GetSMCo()} AND cs.{nameof(Site.IsJobSite)} = 0 AND cs.{nameof(Site.Id)} <> c.{nameof(Customer.BillToId)} ";
            }

            // The region filter applies only when the setting is on; the region ids are written
            // into the SQL text directly.
            if (regions != null && SettingsAbstraction.Instance.DivisionAndRegionEnabled)
            {
                regionQuery = @"AND st.ShipToRegionId IN (" + string.Join(", ", regions) + ") ";
            }

            // Only the data query is capped. The count query reports the full total that the
            // results label compares against.
            var limitQuery = searchForData ? string.Format("LIMIT {0}", queryLimit) : string.Empty;
            // The IsDeleted tests on cs and st also drop customers whose left joins found no site
            // or ship-to, because a NULL fails the comparison.
            var retval = "SELECT "
                         + columnsPulled
                         + " FROM Customer c "
                         + "LEFT JOIN Site cs ON cs.OwningCustomerId = c.Id "
                         + "LEFT JOIN ShipTo st ON cs.ShipToId = st.Id "
                         + "WHERE c.IsDeleted = 0 "
                         + "AND cs.IsDeleted = 0 "
                         + "AND st.IsDeleted = 0 "
                         + regionQuery
                         + companyQuery
                         + searchQuery
                         + limitQuery;
            return retval;
        }

        private async Task<List<CustomerAndSite>> CustomerAndSiteDataQuery(string searchString, int limit)
        {
            // Each data and count query reloads the tech's regions, so one search with both kinds
            // enabled does this four times.
            var regions = await GetCurrentTechRegionsAsync();      
            var args = new List<object>();
            var query = GetCustomerAndSiteQuery(searchString, limit, true, regions, args);
            System.Diagnostics.Debug.WriteLine(query);

            var customersAndSites = await DM.CDB.QueryAsync<CustomerAndSite>(query, args.ToArray());
            return customersAndSites;
        }

        /// <summary>
        /// Loads the tech if needed and links its employee record when missing. It then resets the
        /// regions for the current user and keeps only region ids that have a value.
        /// </summary>
        private async Task<List<int>> GetCurrentTechRegionsAsync()
        {
            if (CurrentTech == null)
            {
                await RefreshCurrentTech();
            }

            if(CurrentTech.Employee == null)
            {
                await ObjectLinkHelper.LinkSingleEmployeeToServiceTechAsync(CurrentTech);
            }
            await CurrentTech.SetTechRegions(MobileApp.CurrentApp.CurrentUserId);
            return CurrentTech.techRegions.Where(x => x.RegionId.HasValue).Select(x => x.RegionId.Value).ToList();
        }

        /// <summary>
        /// Replaces CurrentTech with a fresh read by the app's current tech id.
        /// </summary>
        private async Task RefreshCurrentTech()
        {
            CurrentTech = await DM.CDB.GetByIdAsync<ServiceTech>(MobileApp.CurrentApp.CurrentTechId);
        }

        private async Task<int> CustomerAndSiteCountQuery(string searchString, int limit)
        {          
            var regions = await GetCurrentTechRegionsAsync();          
            var args = new List<object>();
            var query = GetCustomerAndSiteQuery(searchString, limit, false, regions, args);
            var count = await DM.CDB.ExecuteScalarAsync<int>(query, args.ToArray());
            return count;
        }

        /// <summary>
        /// The text is lowercased, split on single spaces, and stripped of blank and repeated
        /// words. Each word adds an AND group of four LIKE tests, so every word must match at least
        /// one field. Example: "acme north" adds two groups and eight args, "%acme%" four times
        /// then "%north%" four times. Null or all-space text adds nothing.
        /// </summary>
        private string GetCustomerSearchQuerySection(string searchText, List<object> args)
        {
            if (searchText == null)
            {
                return string.Empty;
            }

            return searchText
                .ToLower()
                .Split(' ')
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Distinct()
                .Aggregate(string.Empty,
                    (current, s) =>
                    {
                        var pattern = "%" + s + "%";
                        args.AddRange(new object[] { pattern, pattern, pattern, pattern });
                        return current + ("AND (c.CustomerName LIKE ? " +
                                          "OR c.CustomerNumber LIKE ? " +
                                          "OR cs.SiteName LIKE ? " +
                                          "OR cs.SiteNumber LIKE ?) ");
                    });
        }

        /// <summary>
        /// Mirrors the customer/site query. Here the halving depends on customer selection, and
        /// rows come from equipment joined out to its site, customer and ship-to.
        /// </summary>
        private string GetEquipmentQuery(string searchString, int limit, bool searchForData, IEnumerable<int> regions, List<object> args)
        {
            var columnsPulled = searchForData ? @"e.Id AS EquipmentId, 
                    e.EquipmentNumber, 
                    e.Description AS EquipmentDescription,
                    e.Serial AS SerialNumber, 
                    e.InventoryNumber, 
                    c.Id AS CustomerId, 
                    c.CustomerName, 
                    c.CustomerNumber,
                    c.CreditHold, 
                    s.Id AS SiteId, 
                    s.SiteName, 
                    s.SiteNumber, 
                    st.ShipToRegionId " : "COUNT(1)";
            var companyQuery = "";
            var regionQuery = "";
            // Inactive equipment is filtered out unless the ShowInactiveEquipment setting is on.
            var showInActiveQuery = SettingsAbstraction.Instance.ShowInactiveEquipment ? string.Empty : "AND e.IsActive = 1 ";
            var queryLimit = IsCustomerSelectionEnabled ? limit / 2 : limit;
            var equipmentSearchCommand = GetEquipmentSearchQuerySection(searchString, args);

            if(SettingsAbstraction.Instance.IsVista)
            {
                var companyFinder = DependencyManager.GetService<IVistaCompanyFinder>();
                companyQuery = $"AND c.{nameof(VistaCompanyInfo.VistaSMCo)} = {companyFinder.GetSMCo()} AND s.{nameof(Site.IsJobSite)} = 0 AND s.{nameof(Site.Id)} <> c.{nameof(Customer.BillToId)} ";
            }

            if (regions != null && SettingsAbstraction.Instance.DivisionAndRegionEnabled)
            {
                regionQuery += @"AND st.ShipToRegionId IN (" + string.Join(", ", regions) +  ") ";
            }


            var limitCommand = searchForData ? string.Format("LIMIT {0}", queryLimit) : string.Empty;
            // Only e.IsDeleted is tested unconditionally. The region, company and search filters
            // that touch st, s or c still drop rows whose joins found nothing.
            var retval =
                @"SELECT " + columnsPulled + @" FROM Equipment AS e "
                + "LEFT JOIN Site AS s ON s.Id = e.SiteId "
                + "LEFT JOIN Customer AS c ON c.Id = s.OwningCustomerId "
                + "LEFT JOIN ShipTo st ON s.ShipToId = st.Id "
                + "WHERE e.IsDeleted = 0 "
                + showInActiveQuery
                + regionQuery
                + companyQuery
                + equipmentSearchCommand
                + limitCommand;
            return retval;
        }


        private async Task<List<EquipmentAndSiteAndCustomer>> EquipmentDataQuery(string searchString, int limit)
        {
           var regions = await GetCurrentTechRegionsAsync();          
            var args = new List<object>();
            var query = GetEquipmentQuery(searchString, limit, true, regions, args);
            System.Diagnostics.Debug.WriteLine(query);

            // Awaiting the single task through Task.WhenAll and then reading Result yields the
            // same list as awaiting the query directly.
            var query2 = DM.CDB.QueryAsync<EquipmentAndSiteAndCustomer>(query, args.ToArray());
            await Task.WhenAll(query2);
            return query2.Result;
        }

        private async Task<int> EquipmentCountQuery(string searchString, int limit)
        {
            var regions = await GetCurrentTechRegionsAsync(); 
            var args = new List<object>();
            var query = GetEquipmentQuery(searchString, limit, false, regions, args);
            var count = await DM.CDB.ExecuteScalarAsync<int>(query, args.ToArray());
            return count;
        }

        /// <summary>
        /// Works like the customer search section, but with five parameters per word. They cover
        /// equipment number, serial, inventory number, description and customer name, in that
        /// order.
        /// </summary>
        private string GetEquipmentSearchQuerySection(string searchText, List<object> args)
        {
            if (searchText == null)
            {
                return string.Empty;
            }

            return searchText
                .ToLower()
                .Split(' ')
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Distinct()
                .Aggregate(string.Empty,
                    (current, s) =>
                    {
                        var pattern = "%" + s + "%";
                        args.AddRange(new object[] { pattern, pattern, pattern, pattern, pattern });
                        return current + ("AND (e.EquipmentNumber LIKE ? " +
                                          "OR e.Serial LIKE ? " +
                                          "OR e.InventoryNumber LIKE ? " +
                                          "OR e.Description LIKE ? " +
                                          "OR c.CustomerName LIKE ?) ");
                    });
        }

        /// <summary>
        /// The initial load is the same search the text box triggers, timed under the analytics key
        /// shown.
        /// </summary>
        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderCustomerSelect"))
            {
                await ExecuteSearchCommand();
            }
        }

        /// <summary>
        /// The cell's entity id is SiteId, which SelectorFunction later places first in the pair.
        /// Title and subtitle join name and number with ": " and skip blank parts, so SiteName
        /// "Main" with no SiteNumber gives just "Main".
        /// </summary>
        protected EntityCellViewModel GetCustomerWithSiteCellViewModel(CustomerAndSite c)
        {
            var lines = new string[]
            {
                c.SiteName,
                c.SiteNumber
            };
            var lineText = string.Join(": ", lines.Where(x => !string.IsNullOrWhiteSpace(x)));

            var lines2 = new string[]
            {
                c.CustomerName,
                c.CustomerNumber
            };
            var lineText2 = string.Join(": ", lines2.Where(x => !string.IsNullOrWhiteSpace(x)));



            return CellProvider.Instance.GetEntityCellViewModel(
                c.SiteId,
                lineText,
                lineText2,
                ImagesHelper.Instance.Company,
                ecvm =>
                {
                    ecvm.TitleColor = ((Color)(MobileApp.CurrentApp.Resources["ServiceProBlue"])).ToHex();
                    // The credit-hold note appears only in Vista mode, where selection also checks
                    // credit hold.
                    ecvm.LineThree = SettingsAbstraction.Instance.IsVista && c.CreditHold == true
                                     ? LLR.Instance.MobileCustomerOnCreditHold :
                                     string.Empty;
                    ecvm.CanDelete = false;
                    // This type string is what SelectorFunction and OnSelectedItemChangedAsync
                    // compare against "equipment" to tell the two cell kinds apart.
                    ecvm.ItemTypeString = "customerAndsite";
                    ecvm.SourceObject = c;
                });
        }

        /// <summary>
        /// The title joins whichever of the equipment and inventory numbers are present with ", ",
        /// and is empty when both are missing. The serial label is never blank, so a missing serial
        /// leaves the subtitle as just the label.
        /// </summary>
        protected EntityCellViewModel GetEquipmentCellViewModel(Common.Models.EquipmentAndSiteAndCustomer e)
        {
            var line1 = new List<string>();
            if (!string.IsNullOrEmpty(e.EquipmentNumber))
            {
                line1.Add(LLR.Instance.Equipment + " " + LLR.Instance.MobileNumber + ": " + e.EquipmentNumber);
            }

            if (!string.IsNullOrEmpty(e.InventoryNumber))
            {
                line1.Add(LLR.Instance.Inventory + " " + LLR.Instance.MobileNumber + ": " + e.InventoryNumber);
            }

            var lines = new string[]
            {
                LLR.Instance.MobileSerialNumber,
                e.SerialNumber
            };
            var lineText = string.Join(": ", lines.Where(x => !string.IsNullOrWhiteSpace(x)));

            return CellProvider.Instance.GetEntityCellViewModel(
                e.EquipmentId,
                string.Join(", ", line1),
                lineText,
                ImagesHelper.Instance.AssetMenu,
                ecvm =>
                {
                    ecvm.TitleColor = ((Color)(MobileApp.CurrentApp.Resources["ServiceProBlue"])).ToHex();
                    ecvm.LineThree = e.CustomerName;
                    ecvm.LineFour = e.EquipmentDescription;
                    ecvm.LineFive = SettingsAbstraction.Instance.IsVista && e.CreditHold == true
                                     ? LLR.Instance.MobileCustomerOnCreditHold :
                                     string.Empty;
                    ecvm.CanDelete = false;
                    ecvm.ItemTypeString = "equipment";
                    // Set after the display lines are assigned, so the comparison string includes
                    // the title, subtitle, customer name and description.
                    ecvm.SetComparisonString(
                        ecvm.Title +
                        ecvm.Subtitle +
                        ecvm.LineThree +
                        ecvm.LineFour +
                        string.Empty
                    );
                    // OnSelectedItemChangedAsync reads this back as EquipmentAndSiteAndCustomer to
                    // check CreditHold.
                    ecvm.SourceObject = e;
                });
        }
    }
}
