/*
 * Shows a customer contact as a list cell with the person's name, the customer, the ship-to or
 * site, and phone and email text. Three async commands are created on first use and hand the phone
 * text, the email text or a no-contact request to ContactHelper. The protected constructor sets
 * the shared icon and colours, and the public one chains to it before filling in the texts.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Models;
using Common.Helpers;
using Common.Factory;
using Forms.Helpers;

using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class CustomerContactCellViewModel : EntityCellViewModel
    {
        private string _phoneLabelText;
        private string _emailLabelText;

        private IAsyncCommand _phoneCommand;

        private IAsyncCommand _emailCommand;

        public IAsyncCommand _noContactCommand;

        protected CustomerContactCellViewModel(int id, IAppSettings appSettings) : base(DependencyManager.GetInfo<CellInfo>((Common.Factory.IInfoFactory x) => x.CreateCell(null)), id, appSettings)
        {
            Icon = ImagesHelper.Instance.ContactMenu;
            ImageColor = ((Xamarin.Forms.Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
            TitleColor = ((Xamarin.Forms.Color)MobileApp.CurrentApp.Resources["ServiceProBlack"]).ToHex();
        }

        public CustomerContactCellViewModel(ContactData c, IAppSettings appSettings) : this(c.Id, appSettings)
        {
            // string.Join treats a null part as empty, so a first name "Ann" with a null last name
            // gives "Ann " with a trailing space.
            SetTitle(string.Join(" ", c.FirstName, c.LastName));
            Subtitle = string.Join(" - ", c.CustomerNumber, c.CustomerName);
            // Blank parts are removed before joining, so ship-to "12" with no site name gives "12"
            // rather than "12 - ".
            LineThree = string.Join(" - ", new string[] { c.ShipToNumber, c.SiteName}.Where(x => !string.IsNullOrWhiteSpace(x)));
            // A null or empty phone becomes string.Empty, so this constructor never leaves
            // PhoneText null for the phone command.
            PhoneText = !string.IsNullOrEmpty(c.Phone) ? c.Phone : string.Empty;
            EmailText = !string.IsNullOrEmpty(c.Email) ? c.Email : string.Empty;
        }

        public string PhoneLabelText => _phoneLabelText;
        public string EmailLabelText => _emailLabelText;

        public string PhoneText { get; }

        public string EmailText { get; }

        /// <summary>
        /// The command is built on first read and cached in the field, so every binding gets the
        /// same instance.
        /// </summary>
        public IAsyncCommand PhoneCommand => _phoneCommand ?? (_phoneCommand = new AsyncRelayCommand(ExecutePhoneCommand));

        public IAsyncCommand EmailCommand => _emailCommand ?? (_emailCommand = new AsyncRelayCommand(ExecuteEmailCommand));

        public IAsyncCommand NoContactCommand => _noContactCommand ?? (_noContactCommand = new AsyncRelayCommand(ExecuteNoContactCommand));


        /// <summary>
        /// The token is accepted to fit the command's delegate but is not passed on. The returned
        /// task is whatever the helper returns.
        /// </summary>
        private Task ExecutePhoneCommand(CancellationToken token = default)
        {
            return ContactHelper.Instance.DisplayPhoneNumber(PhoneText);
        }

        private Task ExecuteEmailCommand(CancellationToken token = default)
        {
            return ContactHelper.Instance.ExecuteEmailCommand(EmailText);
        }

        private Task ExecuteNoContactCommand(CancellationToken token = default)
        {
            return ContactHelper.Instance.ExecuteNoContactCommand();
        }
    }
}
