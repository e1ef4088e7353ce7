/*
 * A base cell for notes that forwards its id and settings, and exposes CreatedUserId.
 */
using Common.Helpers;

namespace Forms.ViewModels
{
    public class NoteCellViewModel : EntityCellViewModel
    {
        public int CreatedUserId { get; set; }

        public NoteCellViewModel(int id, IAppSettings appSettings) : base(DependencyManager.GetInfo(x => x.CreateCell()), id, appSettings)
        {
        }
    }
}
