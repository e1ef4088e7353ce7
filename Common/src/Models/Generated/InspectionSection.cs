/*
 * Represents a section within an inspection page. It is tied to its page by the required
 * InspectionPageId and ordered by SortOrder, and it carries ShowLabel, CollapsedByDefault and
 * CanAdd flags. InspectionQuestion rows point to a section through InspectionSectionId, and
 * section results are listed through InspectionSectionResult. Both collections and the
 * InspectionPage object are Ignore-marked, so sqlite-net stores only the scalar columns.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(InspectionSection_JsonConverter))]
    public class InspectionSection: ModelEntity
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
        [Required]
        public Boolean? CanAdd
        {
            get;
            set;
        }
        /// <summary>
        /// CollapsedByDefault is the only flag here without Required, so no attribute marks a null
        /// value as missing.
        /// </summary>
        public Boolean? CollapsedByDefault
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? InspectionPageId
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionQuestion> InspectionQuestion
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionSectionResult> InspectionSectionResult
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 NOTES_MAXLENGTH = -1;
        public String Notes
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 SECTIONLABEL_MAXLENGTH = 250;
        [Required]
        public String SectionLabel
        {
            get;
            set;
        }
        /// <summary>
        /// ShowLabel is independent of SectionLabel: the label is Required even when ShowLabel is
        /// false.
        /// </summary>
        [Required]
        public Boolean? ShowLabel
        {
            get;
            set;
        }
        [Required]
        public Int32? SortOrder
        {
            get;
            set;
        }
        [Ignore]
        public InspectionPage InspectionPage
        {
            get;
            set;
        }
    }
}
