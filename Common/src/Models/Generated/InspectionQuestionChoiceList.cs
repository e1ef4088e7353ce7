/*
 * Names a list of answer choices. It has a required name and VersionNumber, Active and Published
 * flags, and optional Description and Notes. InspectionQuestionChoice rows belong to a list
 * through their InspectionQuestionChoiceListId, and InspectionQuestion rows use one through their
 * key of the same name. Both collections here are Ignore-marked and stay null until other code
 * assigns them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(InspectionQuestionChoiceList_JsonConverter))]
    public class InspectionQuestionChoiceList: ModelEntity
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
        public Boolean? Active
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 1000.
        /// </summary>
        [JsonIgnore]
        public const Int32 DESCRIPTION_MAXLENGTH = 1000;
        public String Description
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
        public IEnumerable<InspectionQuestionChoice> InspectionQuestionChoice
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 36.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONQUESTIONCHOICELISTLINKID_MAXLENGTH = 36;
        /// <summary>
        /// The link id is a string-typed key stored next to the integer Id, like the link ids on
        /// Inspection, InspectionQuestion and InspectionQuestionChoice.
        /// </summary>
        [ForeignKey]
        public String InspectionQuestionChoiceListLinkId
        {
            get;
            set;
        }
        /// <summary>
        /// Max Length = 250.
        /// </summary>
        [JsonIgnore]
        public const Int32 INSPECTIONQUESTIONCHOICELISTNAME_MAXLENGTH = 250;
        [Required]
        public String InspectionQuestionChoiceListName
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
        [Required]
        public Boolean? Published
        {
            get;
            set;
        }
        /// <summary>
        /// VersionNumber is Required but nullable. This class does not compare it with other rows,
        /// so duplicate or decreasing numbers are not rejected.
        /// </summary>
        [Required]
        public Int32? VersionNumber
        {
            get;
            set;
        }
    }
}
