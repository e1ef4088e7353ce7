/*
 * Records one field change on an entity, holding the entity type, field, value type, and old and
 * new values as strings. Every constructor chains to the parameterless one, so IsReadyToSend
 * starts true, and ShouldBypassIntegrationEvents also starts true through its initializer.
 */
using Common.Models.Generated;
using SQLite;
using System;

namespace Common.Models
{
    public class LocalChange : ISQLiteModel, ViewModels.ILocalChange
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int CreatedUserId { get; set; }
        public DateTime LastUpdatedDateTime { get; set; }
        public int LastUpdatedUserId { get; set; }
        public DateTime? DeletedDateTime { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsReadyToSend { get; set; }
        public int EntityId { get; set; }
        public string EntityType { get; set; }
        public string EntityField { get; set; }
        public string ValueType { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public int LinkedEntityId { get; set; }
        public bool IsUDFChange { get; set; }

        public bool ShouldBypassIntegrationEvents { get; set; } = true;

        /// <summary>
        /// True unless EntityField ends in "Id" and NewValue parses to a negative int. For example,
        /// SiteId with "-5" gives false, SiteId with "12" or "abc" gives true, and Name with "-5"
        /// gives true.
        /// </summary>
        public bool HasPositiveId => !EntityField.EndsWith("Id") || !int.TryParse(NewValue, out int val) || val >= 0;


        public LocalChange()
        {
            IsReadyToSend = true;
        }
        public LocalChange(int entityId, string entityType, string propertyName) : this()
        {
            EntityId = entityId;
            EntityType = entityType;
            EntityField = propertyName;
            ValueType = EntityHelpers.GetValueType(entityType, propertyName);
        }
        public LocalChange(int entityId, string entityType, string propertyName, string oldValue, string newValue) : this(entityId, entityType, propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
        /// <summary>
        /// EntityType is the runtime type name of model, so a subclass instance records the name of
        /// the subclass.
        /// </summary>
        public LocalChange(ISQLiteModel model, string propertyName) : this(model.Id, model.GetType().Name, propertyName)
        {
        }
        public LocalChange(ISQLiteModel model, string propertyName, string oldValue, string newValue) : this(model.Id, model.GetType().Name, propertyName, oldValue, newValue)
        {
        }
    }
}
