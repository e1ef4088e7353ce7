/*
 * Builds a list cell for one piece of contact information. The constructor copies the type text
 * into the title, the value into the subtitle and the code into CodeNumber. It then picks an icon
 * from that code and tints it with the ServiceProBlue app resource.
 */
using Common.Database;
using Common.Helpers;
using Common.Factory;

using ViewModels;
using ViewModels.Infos;
using Common.Models.Generated;
using Forms.Helpers;

namespace Forms.ViewModels
{
    public class ContactInfoCellViewModel : EntityCellViewModel
    {
        public string CodeNumber { get; }

        public ContactInfoCellViewModel(ContactInfoData data, IAppSettings appSettings) : base(
            DependencyManager.GetInfo<CellInfo>((Common.Factory.IInfoFactory x) => x.CreateCell(null)),
            data.Id,
            appSettings)
        {
            SetTitle(data.TypeValue);
            Subtitle = data.Value;
            CodeNumber = data.CodeNumber;
            // CodeNumber is assigned on the line above because GetIcon reads it to choose the
            // icon.
            Icon = GetIcon();
            ImageColor = ((Xamarin.Forms.Color)MobileApp.CurrentApp.Resources["ServiceProBlue"]).ToHex();
        }

        private string GetIcon()
        {
            // Matching is exact and case-sensitive. ALT and PHONE share the phone icon, and any
            // other code, null included, falls through to the ContactMenu icon.
            switch (CodeNumber)
            {
                case "ALT":
                case "PHONE":
                    return ImagesHelper.Instance.Phone;

                case "CELL":
                    return ImagesHelper.Instance.CellPhone;

                case "FAX":
                    return ImagesHelper.Instance.Fax;

                case "EMAIL":
                    return ImagesHelper.Instance.Email;

                case "PIN":
                    return ImagesHelper.Instance.Numeric;

                case "TWITTER":
                    return ImagesHelper.Instance.Twitter;

                case "FACEBOOK":
                    return ImagesHelper.Instance.Facebook;

                default:
                    return ImagesHelper.Instance.ContactMenu;
            }
        }
    }
}
