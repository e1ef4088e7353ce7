/*
 * Describes how one field of an entity is presented on desktop and mobile. For each platform it
 * records whether the field is shown and editable, plus its sort order, and it holds a separate
 * Required flag. Rows are scoped by entity type, field name, screen, section and sub-type. A row
 * can be tied to an owning employee or a role through nullable foreign keys. Only OwningEmployeeId
 * has a matching object, the Ignore-marked Employee, which is not persisted. The length constants
 * are grouped ahead of the properties, but each applies to the string property of the same name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(FieldVisibilitySettings_JsonConverter))]
    public class FieldVisibilitySettings: ModelEntity
    {
        [PrimaryKey]
        public override Int32 Id
        {
            get;
            set;
        }
        public override DateTime CreatedDateTime
        {
            get;
            set;
        }
        public override Int32 CreatedUserId
        {
            get;
            set;
        }
        public override DateTime LastUpdatedDateTime
        {
            get;
            set;
        }
        public override Int32 LastUpdatedUserId
        {
            get;
            set;
        }
        public override DateTime? DeletedDateTime
        {
            get;
            set;
        }
        public override Boolean IsDeleted
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 ENTITYTYPE_MAXLENGTH = 100;
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 FIELDNAME_MAXLENGTH = 100;
        /// <summary>
        /// Max Length = 1.
        /// </summary>
        [JsonIgnore]
        public const Int32 PLATFORM_MAXLENGTH = 1;
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 SCREENNAME_MAXLENGTH = 100;
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 SECTIONNAME_MAXLENGTH = 100;
        /// <summary>
        /// Max Length = 100.
        /// </summary>
        [JsonIgnore]
        public const Int32 SUBTYPE_MAXLENGTH = 100;
        /// <summary>
        /// Desktop and mobile keep separate sort orders, so reordering on one platform leaves the
        /// other value unchanged. Both are Required but nullable.
        /// </summary>
        [Required]
        public Int32? DesktopSortOrder
        {
            get;
            set;
        }
        /// <summary>
        /// EditableOnDesktop is the only show or edit flag here without Required. ShowOnDesktop,
        /// ShowOnMobile and EditableOnMobile all carry the attribute.
        /// </summary>
        public Boolean? EditableOnDesktop
        {
            get;
            set;
        }
        [Required]
        public Boolean? EditableOnMobile
        {
            get;
            set;
        }
        [Required]
        public String EntityType
        {
            get;
            set;
        }
        [Required]
        public String FieldName
        {
            get;
            set;
        }
        [Required]
        public Int32? MobileSortOrder
        {
            get;
            set;
        }
        [ForeignKey]
        public Int32? OwningEmployeeId
        {
            get;
            set;
        }
        /// <summary>
        /// PLATFORM_MAXLENGTH is 1, so Platform holds at most one character. The auto-property
        /// itself does not reject longer text.
        /// </summary>
        public String Platform
        {
            get;
            set;
        }
        /// <summary>
        /// This Boolean? property named Required is separate from the Required attribute placed on
        /// other members. In attribute brackets, Required still resolves to the attribute type, not
        /// to this property.
        /// </summary>
        public Boolean? Required
        {
            get;
            set;
        }
        /// <summary>
        /// RoleId has no matching object reference in this class, unlike OwningEmployeeId.
        /// </summary>
        [ForeignKey]
        public Int32? RoleId
        {
            get;
            set;
        }
        public String ScreenName
        {
            get;
            set;
        }
        public String SectionName
        {
            get;
            set;
        }
        [Required]
        public Boolean? ShowOnDesktop
        {
            get;
            set;
        }
        [Required]
        public Boolean? ShowOnMobile
        {
            get;
            set;
        }
        public String SubType
        {
            get;
            set;
        }
        /// <summary>
        /// Employee pairs with OwningEmployeeId despite the different name. They are independent
        /// auto-properties, so setting one does not update the other.
        /// </summary>
        [Ignore]
        public Employee Employee
        {
            get;
            set;
        }
    }
}
