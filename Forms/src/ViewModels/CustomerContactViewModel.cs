/*
 * Shows one customer contact as a list: its standard field cells, then its user-defined cells,
 * then one cell per contact-info row. LoadData reads the contact by id and applies the contact's
 * field visibility settings to both groups of field cells. It runs a raw join query for the info
 * rows, then replaces the list in one step. Selecting an info cell acts on its type code.
 * Phone-type codes display the number, EMAIL runs the email command, and any other code shows the
 * title and value in an alert.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using ViewModels;
using ViewModels.Infos;
using AsyncTask = System.Threading.Tasks.Task;

namespace Forms.ViewModels
{
    [ViewType(typeof(Views.EntityListPage))]
    public class CustomerContactViewModel : ListViewModel<ICellViewModel>
    {
        private int _customerContactId;
        /// <summary>
        /// The single ? placeholder takes the contact id, and rows come back ordered by their
        /// type's SortOrder. The AS aliases name the columns read into ContactInfoData.
        /// </summary>
        private readonly string _contactInfoQuery =
            @"SELECT ci.Id as Id, ci.Value as Value, ci.CustomerContactId as CustomerContactId, 
                cit.CodeNumber as CodeNumber, cit.Value as TypeValue, cit.SortOrder as SortOrder 
            FROM ContactInfo as ci
            INNER JOIN ContactInfoType as cit ON ci.ContactInfoTypeId = cit.Id
            WHERE ci.CustomerContactId = ? 
            ORDER BY cit.SortOrder";
        
        public CustomerContactViewModel(int customerContactId) : base(
            DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            // Header ordering and search are both turned off for this page.
            DisplayOrderHeader = false;
            _customerContactId = customerContactId;
            SearchEnabled = false;
        }

        public override async AsyncTask LoadData()
        {
            // Times the whole load under an analytics key; the timer is disposed when the using
            // block ends, including when a step throws.
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderTask"))
            {
                var contact = await DM.CDB.GetByIdAsync<CustomerContact>(_customerContactId);
                var info = await DM.CDB.QueryAsync<ContactInfoData>(_contactInfoQuery, _customerContactId);
                var visibilitySettings = await contact.GetFieldVisibilitySettingsForModel("CustomerContact");
                
                var list = new List<ICellViewModel>();

                var cvms = (await Forms.FieldProviders.CustomerContactCellViewModels
                    .ContactCellViewModels(contact, visibilitySettings)).ToList();
                // Standard contact cells come first and user-defined cells follow, both built with
                // the same visibility settings.
                cvms.AddRange(await contact.UserDefinedCellViewModels("", "", false, visibilitySettings));
                list.AddRange(cvms);

                var c = info.Select(x => new ContactInfoCellViewModel(x, AppSettings));
                list.AddRange(c);

                // Reset swaps in the finished list only after every cell has been built.
                Reset(list);
            }
        }

        protected override async AsyncTask OnBaseViewModelSelected(ICellViewModel o)
        {
            await base.OnBaseViewModelSelected(o);

            // Only contact-info cells get an action; any other selected cell stops after the base
            // handling.
            if (!(o is ContactInfoCellViewModel model)) return;
            
            // In each branch the cell's Subtitle is the value acted on, and the title is used only
            // in the fallback alert.
            switch (model.CodeNumber)
            {
                case @"PHONE":
                case @"CELL":
                case @"ALT":
                    await ContactHelper.Instance.DisplayPhoneNumber(model.Subtitle);
                    break;
                case @"EMAIL":
                    await ContactHelper.Instance.ExecuteEmailCommand(model.Subtitle);
                    break;
                default:
                    await FormsDialoger.Instance.DisplayAlert(model.Title, model.Subtitle, LLR.Instance.Ok);
                    break;
            }
        }
    }
}
