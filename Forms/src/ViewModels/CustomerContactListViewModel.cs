/*
 * Builds a grouped contact list for one order. LoadData initializes the repository once for the
 * order id, puts each contact into labeled buckets by how it relates to the order and its site,
 * and passes the cells to PerformGrouping. PerformGrouping turns each GroupID into a section, puts
 * this-site and customer-level sections at the top, and resets the list with them. Tapping a
 * contact cell opens its detail page when the tap right check passes, and going back pops the
 * current page.
 */
using Common.Database.Repositories;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Views;
using Pelravel.MobileServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [Common.Attributes.ViewType(typeof(EntityListPage), typeof(ContactCell))]
    public class CustomerContactListViewModel
        : GroupedListViewModel<global::ViewModels.SectionViewModel<global::ViewModels.ICellViewModel, global::ViewModels.Infos.SectionInfo<global::ViewModels.ICellViewModel>>, global::ViewModels.Infos.SectionInfo<global::ViewModels.ICellViewModel>, global::ViewModels.ICellViewModel, global::ViewModels.Infos.CollectionPageInfo<global::ViewModels.SectionViewModel<global::ViewModels.ICellViewModel, global::ViewModels.Infos.SectionInfo<global::ViewModels.ICellViewModel>>>>
    {
        /// <summary>
        /// Starts as the constructor argument and is replaced by the repository's order id after
        /// initialization when the two differ.
        /// </summary>
        int _orderId;
        ICustomerContactListRepository _repository;

        public CustomerContactListViewModel(int orderId, ICustomerContactListRepository repository = null)
            : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(null)), null)
        {
            LocalizationKey = LLR.Instance.ContactsKey;
            Icon = ImagesHelper.Instance.ContactMenu;
            _orderId = orderId;
            // A repository passed in is used as is; otherwise a CustomerContactListRepository is
            // created here.
            _repository = repository ?? new CustomerContactListRepository();
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_CustomerContactList"))
            {
                // The whole load is skipped once the repository is initialized, so later calls
                // leave the existing sections as they are.
                if (!_repository.IsInitialized)
                {
                    await _repository.Initialize(_orderId);
                    if (_repository.Order.Id != _orderId)
                    {
                        //We must have created a new contact for a new location
                        _orderId = _repository.Order.Id;
                    }
                    Order order = _repository.Order;

                    // The buckets below filter the same list independently, so one contact can
                    // land in more than one group. For example, the orderer whose SiteId matches
                    // the order's site appears under both the name-on-order label and the
                    // this-site label.
                    List<ContactData> contacts = _repository.Contacts;

                    //construct the contact data cells
                    List<EntityCellViewModel> items = new List<EntityCellViewModel>();
                    //Name on order at the top
                    items.AddRange(
                       contacts
                       .Where(x => x.Id == order.OrderedById)
                       .Select(x => new CustomerContactCellViewModel(x, this.AppSettings)
                        {
                            GroupID = LLR.Instance.NameOnOrder ?? ""
                        })
                    );
                    //then contacts added when ordering but not linked
                    items.AddRange(
                        contacts
                        .Where(x => !string.IsNullOrEmpty(x.OrderedBy) && x.CustomerId == null)
                        .Select(x => new CustomerContactCellViewModel(x, this.AppSettings)
                        {
                            GroupID = LLR.Instance.NameOnOrder ?? ""
                        })
                    );

                    //Contacts at this site
                    items.AddRange(
                        contacts
                        .Where(x => x.SiteId == order.SiteId)
                        .Select(x => new CustomerContactCellViewModel(x, this.AppSettings)
                        {
                            GroupID = LLR.Instance.MobileContactsAtThisSite + " (" + x.SiteName + ")"
                        })
                    );

                    //Contacts at other sites
                    items.AddRange(
                        contacts
                        .Where(x => x.SiteId != null && x.SiteId != order.SiteId)
                        .Select(x => new CustomerContactCellViewModel(x, this.AppSettings)
                        {
                            GroupID = LLR.Instance.MobileContactsAtOtherSites + " " + x.SiteName
                        })
                    );

                    //Contacts at the customer level
                    items.AddRange(
                        contacts
                        .Where(x => x.SiteId == null && x.CustomerId != null)
                        .Select(x => new CustomerContactCellViewModel(x, this.AppSettings)
                        {
                            GroupID = LLR.Instance.MobileCustomerContacts
                        })
                    );

                    // The text search is applied only after grouping has reset the sections,
                    // following a 100 ms pause.
                    await PerformGrouping(items);
                    await Task.Delay(100);
                    await PerformTextSearch();
                }
            }
        }

        /// <summary>
        /// Keys are the GroupID strings, so the this-site and other-sites labels split into one
        /// section per site name. The name-on-order and customer-level labels each form a single
        /// section.
        /// </summary>
        protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            //Group by GroupID
            var gs = cells.ToLookupForGrouping(x => x as EntityCellViewModel,
                                               x => x.Title,
                                               x => x.GroupID);

            var sectionCollection = CreateSectionCollection().ToList();
            bool hasPlaceHolder = false;
            // Placement depends on lookup order, assuming the collection starts empty. For keys
            // arriving as name on order, customer contacts, then this site (X), the list goes [N],
            // then [C, N], then [S, C, N]. This-site sections end up first and customer contacts
            // next in either arrival order.
            foreach (IGrouping<string, EntityCellViewModel> g in gs)
            {
                // Matched with Contains because the this-site key carries the site name in
                // parentheses; each such section goes to index 0.
                if (g.Key.Contains(LLR.Instance.MobileContactsAtThisSite))
                {
                    hasPlaceHolder = true;
                    sectionCollection.Insert(0, CreateSection(g.Key, g));
                }
                else if (g.Key.Equals(LLR.Instance.MobileCustomerContacts))
                {
                    // Puts Customer Contacts section right after the Contacts at this Site section, or at the top of the list if there is none yet
                    sectionCollection.Insert(hasPlaceHolder ? 1 : 0, CreateSection(g.Key, g));
                }
                else
                {
                    sectionCollection.Add(CreateSection(g.Key, g));
                }
            }
            await ResetAsync(sectionCollection);
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Only customer contact cells navigate and any other selected cell is ignored. The
            // detail page is built from the cell's EntityId only when the tap right check for
            // CustomerContact succeeds.
            if (o is CustomerContactCellViewModel cccvm)
            {
                if (await this.CheckHasTapRight<Common.Models.Generated.CustomerContact>())
                {
                    var page = ViewFactory.CreatePage(new CustomerContactViewModel(cccvm.EntityId));
                    await FormsNavigator.Instance.PushAsync(page);
                }
            }
        }

        public override async Task OnBackPressed()
        {
            // The base handling runs first, then the navigator pops a page.
            await base.OnBackPressed();
            await FormsNavigator.Instance.PopAsync(true);
        }
    }
}
