/*
 * Represents one page of an inspection, linked upward by the required InspectionId and ordered
 * among its sibling pages by SortOrder. Sections point down to a page through their
 * InspectionPageId, and page results reference it through InspectionPageId as well. The
 * InspectionSection and InspectionPageResult collections and the Inspection object are
 * Ignore-marked, so sqlite-net persists only the scalar columns.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(InspectionPage_JsonConverter))]
    public class InspectionPage: ModelEntity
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
        [ForeignKey]
        public Int32? InspectionId
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionPageResult> InspectionPageResult
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionSection> InspectionSection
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
        public const Int32 PAGELABEL_MAXLENGTH = 250;
        [Required]
        public String PageLabel
        {
            get;
            set;
        }
        /// <summary>
        /// Nothing in this class keeps SortOrder unique, so two pages can both carry, for example,
        /// 1. Their relative order then depends on how they are queried.
        /// </summary>
        [Required]
        public Int32? SortOrder
        {
            get;
            set;
        }
        [Ignore]
        public Inspection Inspection
        {
            get;
            set;
        }
    }
}
