/*
 * Holds one selectable answer in an InspectionQuestionChoiceList. It has a display Description, a
 * stored Value, a SortOrder and optional Comments. A choice can point at another Inspection
 * through SubInspectionId, exposed as the Ignore-marked SubInspection object.
 * InspectionQuestionChoiceResult rows are listed through an Ignore-marked collection, so no
 * navigation member here is persisted.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(InspectionQuestionChoice_JsonConverter))]
    public class InspectionQuestionChoice: ModelEntity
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
        /// Max Length = -1.
        /// </summary>
        [JsonIgnore]
        public const Int32 COMMENTS_MAXLENGTH = -1;
        public String Comments
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 1000.
        /// </summary>
        [JsonIgnore]
        public const Int32 DESCRIPTION_MAXLENGTH = 1000;
        /// <summary>
        /// Description and Value are both Required but kept apart, so a choice can show one text
        /// and store another; for example, Description "Pass" with Value "P".
        /// </summary>
        [Required]
        public String Description
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 36.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONQUESTIONCHOICELINKID_MAXLENGTH = 36;
        [ForeignKey]
        public String InspectionQuestionChoiceLinkId
        {
            get;
            set;
        }
        [Required]
        [ForeignKey]
        public Int32? InspectionQuestionChoiceListId
        {
            get;
            set;
        }
        [Ignore]
        public IEnumerable<InspectionQuestionChoiceResult> InspectionQuestionChoiceResult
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
        /// <summary>
        /// SubInspectionId pairs with SubInspection below. The id is persisted and the object is
        /// not, and setting one does not update the other.
        /// </summary>
        [ForeignKey]
        public Int32? SubInspectionId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 150.
        /// </summary>
        [JsonIgnore]
        public const Int32 VALUE_MAXLENGTH = 150;
        [Required]
        public String Value
        {
            get;
            set;
        }
        [Ignore]
        public InspectionQuestionChoiceList InspectionQuestionChoiceList
        {
            get;
            set;
        }
        [Ignore]
        public Inspection SubInspection
        {
            get;
            set;
        }
    }
}
