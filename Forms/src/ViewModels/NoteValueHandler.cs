/*
 * Value handlers for a note's text and type each hold a NoteHandlerHelpers. These helpers stamp
 * the current UTC time onto an OrderNote row's MobileLastUpdatedDateTime and record a matching
 * LocalChange entry.
 */
using System;
using Common.Extensions;

namespace Forms.ViewModels
{
    public class NoteValueHandler : EntityValueHandler<string>
    {
        public NoteHandlerHelpers noteHandler = new NoteHandlerHelpers();
    }

    public class NoteTypeValueHandler : EntityPickerValueHandler<Common.Models.Generated.NoteType>
    {
        public NoteHandlerHelpers noteHandler = new NoteHandlerHelpers();
    }

    public class NoteHandlerHelpers
    {
        /// <summary>
        /// The doubled braces leave a literal {0}, which string.Format later fills with the id; Id
        /// 12 gives "WHERE Id = 12", while the timestamp stays a ? parameter.
        /// </summary>
        public string SaveEntityQueryTemplate { get { return $"UPDATE OrderNote SET MobileLastUpdatedDateTime = ? WHERE Id = {{0}}"; } }

        public void GenerateLocalChangeForMobileLastUpdatedTime(int Id)
        {
            var entityType = "OrderNote";
            var entityField = "MobileLastUpdatedDateTime";

            // The value type is looked up from the entity and field names, and the new value is
            // the current UTC time in the GetRENTADEXUpdateFormatString format.
            var localChange = new Common.Models.LocalChange()
            {
                EntityId = Id,
                EntityType = entityType,
                EntityField = entityField,
                ValueType = Common.Models.Generated.EntityHelpers.GetValueType(entityType, entityField),
                NewValue = DateTime.UtcNow.GetRENTADEXUpdateFormatString(),
            };

            Common.Database.DM.CDB.InsertAsync(localChange);
        }

        public void UpdateNoteMobileLastUpdatedTime(int Id)
        {
            var query = string.Format(SaveEntityQueryTemplate, Id);
            Common.Database.DM.CDB.ExecuteAsync(query, DateTime.UtcNow);
        }
    }
}
