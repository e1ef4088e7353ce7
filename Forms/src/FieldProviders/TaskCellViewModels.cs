/*
 * An extension entry point builds a task order line's cells by forwarding every argument unchanged
 * to the ITaskFieldProvider registered with DependencyService, which is looked up once when the
 * class is first used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ViewModels;
using Common.Models.Generated;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class TaskCellViewModels
    {
        private static readonly ITaskFieldProvider Provider = DependencyService.Get<ITaskFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> TaskLineCellViewModels(
            this OrderLine obj,
            int orderId,
            Common.Models.Generated.Task task,
            List<FieldVisibilitySettings> visibilitySettings,
            bool allowEditWithRights)
        {
            return Provider.GetCellViewModels(obj, orderId, task, visibilitySettings, allowEditWithRights);
        }
    }
}
