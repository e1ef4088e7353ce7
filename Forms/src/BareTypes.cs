using Common.Helpers;

namespace Forms
{
    /// <summary>
    /// Field visibility settings' EntityType values (the entity's type name).
    /// </summary>
    public static class EntityType
    {
        public const string Customer = nameof(Customer);
        public const string CustomerContact = nameof(CustomerContact);
    }

    /// <summary>
    /// Module rights as the permission manager checks them: access is the view right, update the
    /// edit right.
    /// </summary>
    public static class RightActions
    {
        public const RightAction Access_module = RightAction.View;
        public const RightAction Update_module = RightAction.Edit;
    }

    /// <summary>
    /// Order states of the labour (order time) form's rights: the form in any state, and the
    /// creation of new lines.
    /// </summary>
    public static class RightStates
    {
        public const RightState FormOrderTime = RightState.Any;
        public const RightState FormOrderTimeCreate = RightState.New;
    }

    /// <summary>
    /// How the app connects when it asks for the authentication configuration; the request takes
    /// the value as its retry count, which keeps the default two retries.
    /// </summary>
    public enum ConnectType
    {
        MOBILE = 2
    }

    /// <summary>
    /// Page view modes named in tap-right checks.
    /// </summary>
    public enum PageViewMode
    {
        Checklist
    }

    /// <summary>
    /// Order line types other than parts (OrderLine.LineType holds the name).
    /// </summary>
    public enum NonPartLineType
    {
        ServiceTech
    }

    /// <summary>
    /// Entity type names as tables and rights name them.
    /// </summary>
    public static class ModelsFullName
    {
        public const string Checklist = nameof(Checklist);
        public const string Equipment = nameof(Common.Models.Generated.Equipment);
        public const string EquipmentAttachment = nameof(Common.Models.Generated.EquipmentAttachment);
        public const string EquipmentMeter = nameof(Common.Models.Generated.EquipmentMeter);
        public const string EquipmentMeterReading = nameof(Common.Models.Generated.EquipmentMeterReading);
        public const string MeterType = nameof(Common.Models.Generated.MeterType);
        public const string OrderLine = nameof(Common.Models.Generated.OrderLine);
        public const string PurchaseOrderAttachment = nameof(Common.Models.Generated.PurchaseOrderAttachment);
    }
}
