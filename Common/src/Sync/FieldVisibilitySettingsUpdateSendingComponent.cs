/*
 * Narrows update sending for field visibility settings to entries whose EntityId is positive and
 * whose EntityType names FieldVisibilitySettings, by setting the inherited _filter.
 */
namespace Common.Sync
{
    using Common.Models;
    using Common.Models.Generated;
    using System.Linq.Expressions;

    public class FieldVisibilitySettingsUpdateSendingComponent : UpdateSendingComponent
    {
        public FieldVisibilitySettingsUpdateSendingComponent()
            : base(typeof(FieldVisibilitySettings))
        {
            _filter = x => x.EntityId > 0 && x.EntityType == nameof(FieldVisibilitySettings);
        }
    }
}
