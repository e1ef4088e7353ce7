using Pelravel.Common.Models;
namespace ViewModels
{
    /// <summary>
    /// Interface for the LocalChange class.
    /// </summary>
    public interface ILocalChange : IIdentifiableObject, IDatabaseModel
    {
        /// <summary>
        /// True if this change is ready to be sent and false if not.
        /// </summary>
        bool IsReadyToSend { get; set; }
        /// <summary>
        /// The ID of the entity being changed.
        /// </summary>
        int EntityId { get; set; }
        /// <summary>
        /// The entity type being changed.
        /// </summary>
        string EntityType { get; set; }
        /// <summary>
        /// The field being changed.
        /// </summary>
        string EntityField { get; set; }
        /// <summary>
        /// The value type of the property being changed.
        /// </summary>
        string ValueType { get; set; }
        /// <summary>
        /// The old value of this change.
        /// </summary>
        string OldValue { get; set; }
        /// <summary>
        /// The new value of this change.
        /// </summary>
        string NewValue { get; set; }
        /// <summary>
        /// True if this is a UDF change.
        /// </summary>
        bool IsUDFChange { get; set; }
        /// <summary>
        /// True if this change is to bypass syncmirror integrations.
        /// </summary>
        bool ShouldBypassIntegrationEvents { get; set; }
        /// <summary>
        /// True if this local change has a positive id.
        /// It is saved on the server.
        /// </summary>
        bool HasPositiveId { get; }
    }
}
