/*
 * Turns one ServiceTech record into a list cell: its Id becomes the base entity id, read back as
 * ServiceTechId; the name is the title and the number the subtitle, shown with a user icon and a
 * disclosure indicator.
 */
using Common.Database;
using Common.Models.Generated;
using Common.Helpers;
using ViewModels.Infos;
using Common.Factory;

namespace Forms.ViewModels {
    public class ServiceTechCellViewModel : EntityCellViewModel {
        public int ServiceTechId { get { return base.EntityId; } }

        public ServiceTechCellViewModel(ServiceTech serviceTech, IAppSettings appSettings)
            : base(DependencyManager.GetInfo<CellInfo>(x => x.CreateCell()), serviceTech.Id, appSettings) {
            SetTitle(serviceTech.ServiceTechName);
            Subtitle = serviceTech.ServiceTechNumber;
            Icon = ImagesHelper.Instance.User;
            Disclosure = true;
        }
    }
}
